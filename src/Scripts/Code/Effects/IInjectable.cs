public interface IInjectable
{
}
