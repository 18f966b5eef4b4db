/// <summary>
/// A data model that computes its value from a game controller's GameData, which is handed to it by the controller.
/// </summary>
public interface IGameDataModel
{
	void SetGameData(GameData gameData);
}
