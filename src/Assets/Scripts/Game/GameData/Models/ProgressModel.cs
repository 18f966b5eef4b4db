/// <summary>
/// Float data model with GameData binding from its base and no behaviour of its own.
/// </summary>
public class ProgressModel:AbstractGameDataModelFloat
{
	public ProgressModel()
	{
	}
}
