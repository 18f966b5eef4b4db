public interface IInjector
{
	void Inject(IInjectable injectable);
}
