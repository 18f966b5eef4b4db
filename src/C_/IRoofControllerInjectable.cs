public interface IRoofControllerInjectable : IInjectable
{
	void SetRoofController(AbstractRoofController roofController);
}
