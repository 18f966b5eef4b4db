/// <summary>
/// Base for single-player level entries. Each instance gets a sequential index and registers a
/// SinglePlayerLevelProgressModel under its id with the save manager. It reads that model back
/// through progressModel to mark the level unlocked or completed.
/// </summary>
public abstract class AbstractSinglePlayerGameModeModel : GameModeModel
{
    /// <summary>
    /// Static counter shared by all subclasses. The first instance constructed gets index 1.
    /// </summary>
    private static int _INDEX = 0;
    public int index { get; private set; }
    public int enemyWizardId;

    public SinglePlayerLevelProgressModel progressModel
    {
        get
        {
            // Looked up on every access, so it returns whatever model the save manager currently
            // holds for this id.
            return Singleton<SaveDataManager>.instance.GetSaveModel<SinglePlayerLevelProgressModel>(id);
        }
    }

    public AbstractSinglePlayerGameModeModel(string idIn, string nameIn, AbstractGameModeFactory gameModeFactoryIn, int enemyWizardIdIn = -1, string explanationIdIn = null) : base(idIn, nameIn, gameModeFactoryIn, null, null, explanationIdIn)
    {
        index = ++_INDEX;

        Singleton<SaveDataManager>.instance.RegisterSaveObject(id, new SinglePlayerLevelProgressModel());
        enemyWizardId = enemyWizardIdIn;
    }

    public virtual string ScoreToString(float score)
    {
        return score.ToString();
    }

    public void UnlockLevel()
    {
        progressModel.state.value = "UNLOCKED";
    }

    public void CompleteLevel()
    {
        // The progress state fires on every set, so this guard stops a repeat completion from
        // raising the event again.
        if (progressModel.state.value != "COMPLETED")
        {
            progressModel.state.value = "COMPLETED";
        }

        // Unlocking for the current user runs even when the level was already completed.
        Singleton<GameTypeAndModeManager>.instance.UnlockLevelsCurrentUser();
    }
}
