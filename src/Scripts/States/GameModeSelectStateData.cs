/// <summary>
/// Read-only carrier of the chosen mode and difficulty strings together with the game setup, set
/// once through the constructor.
/// </summary>
public class GameModeSelectStateData {
	public GameModeSelectStateData( string modeIn, string difficultyIn, GameSetupData gameSetupDataIn ) {
		mode = modeIn;
		difficulty = difficultyIn;
		gameSetupData = gameSetupDataIn;
	}

	public string mode { get; private set; }
	public string difficulty { get; private set; }
	public GameSetupData gameSetupData { get; private set; }
}
