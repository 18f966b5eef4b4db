/// <summary>
/// Serves as the base for multiplayer modes. _Init sets a default spell caster without calling the
/// base _Init. _InitStateControllers registers explanation (continuing to COUNTDOWN), play and end
/// controllers. Every player's game model gains empty spell strings and the shared highest and
/// lowest tower models, and SPELL must exist before a subclass sets its value. The countdown
/// handlers stop brick spawning when a countdown starts and restart it when one is aborted.
/// </summary>
public abstract class AbstractMultiPlayerGameMode : AbstractGameMode
{
	protected AbstractCompoundCondition _endCondition;
	protected override void _Init()
	{
		this._spellCaster = new DefaultSpellCaster();
	}
	protected override void _InitStateControllers()
	{
		this._showControls = Singleton<ExplanationManager>.instance.GetShowMultiplayerControls();
		this.AddStateController("EXPLANATION", new GameModeExplanationController(this._explanationId, this._showControls, "COUNTDOWN", this.skipExplanation));
		this.AddStateController("PLAY", new MultiPlayerGameModePlayController(this._highestTowerModel, this._lowestTowerModel, this._dropSpeedController));
		this.AddStateController("END", new MultiPlayerGameModeEndController(this._highestTowerModel, this._lowestTowerModel));
	}
	protected override void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		base._FillGameModel(gameModel, gameController);
		IDataModel dataModel = new DataModelString(false);
		gameModel.AddDataModel("SPELL", dataModel);
		gameModel.AddDataModel("SPELL_DARK", new DataModelString(false));
		gameModel.AddDataModel("SPELL_DARK_PREVIEW", new DataModelString(false));
		gameModel.AddDataModel("HIGHEST_TOWER", this._highestTowerModel);
		gameModel.AddDataModel("LOWEST_TOWER", this._lowestTowerModel);
	}
	protected virtual void _HandleCountDownAborted(AbstractGameController gameController)
	{
		gameController.brickSpawningActive = true;
	}
	protected virtual void _HandleCountDownStarted(AbstractGameController gameController)
	{
		gameController.brickSpawningActive = false;
	}
}
