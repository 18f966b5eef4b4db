using System;

/// <summary>
/// Plays the same game again (retry, rematch, next mode): the GAME state is left for this state and entered
/// again with the same GameSetupData, so the game is built anew. The screen is already black when this state
/// starts, so it goes on without a transition, on the frame after it was entered.
/// </summary>
public class ReloadLevelStateController : AbstractBricksStateController
{
    private const string _GAME_STATE = "GAME";

    private GameSetupData _gameSetup;

    public ReloadLevelStateController()
    {
        _sceneName = null;
        _autoTransitionIn = false;
    }

    public override void Enable(string prevStateName, object data = null)
    {
        if (!(data is GameSetupData))
        {
            throw new Exception("ReloadLevelStateController needs the GameSetupData of the game to reload.");
        }

        _gameSetup = (GameSetupData)data;

        base.Enable(prevStateName, data);
    }

    public override void Disable(string nextStateName)
    {
        base.Disable(nextStateName);

        _gameSetup = null;
    }

    protected override void _OnStateLoaded()
    {
        base._OnStateLoaded();

        Singleton<StateManager>.instance.ChangeState(_GAME_STATE, _gameSetup);
    }

    protected override void _HandleUserSignedInOrOut(IUser user)
    {
        // a reload only takes a frame: the game that is built next handles users
    }
}
