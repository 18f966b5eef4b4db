public class BaskStateData
{
	public float[] towerValues;
	public string[] winningControllerIds;

	public BaskStateData( float[] towerValuesIn, string[] winningControllerIdsIn )
	{
		towerValues = towerValuesIn;
		winningControllerIds = winningControllerIdsIn;
	}
}
