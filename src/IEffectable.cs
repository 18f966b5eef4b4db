public interface IEffectable
{
	void AddEffect(AbstractEffect effect);
}
