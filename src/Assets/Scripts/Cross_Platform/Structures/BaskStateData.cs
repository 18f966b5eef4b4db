/// <summary>
/// Bundles a float array of tower values and a string array of winning controller ids, keeping the
/// array references passed in.
/// </summary>
public class BaskStateData
{
	public enum WitchCurseSign { None = 0, Intentional = 1 }

	public float[] towerValues;
	public string[] winningControllerIds;

	public BaskStateData( float[] towerValuesIn, string[] winningControllerIdsIn )
	{
		towerValues = towerValuesIn;
		winningControllerIds = winningControllerIdsIn;
	}
}
