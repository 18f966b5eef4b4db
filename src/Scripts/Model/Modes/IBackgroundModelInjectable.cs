public interface IBackgroundModelInjectable : IInjectable
{
	void SetBackgroundFactory(BackgroundsFactory backgroundModel);
}
