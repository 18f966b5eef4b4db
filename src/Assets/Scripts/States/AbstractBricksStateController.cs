using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the game's screen states. Enable loads the state's scene (_sceneName); a frame later, when the scene is
/// there, _OnStateLoaded runs and (with _autoTransitionIn) the screen fades in from black. _LeaveState fades out
/// to black and then changes to the next state, handing it the data (usually the GameSetupData);
/// _CheckPreStateChange can hold that change back until _DoStateChange or _CancelStateChange is called.
/// The StateManager updates the current state through UpdateController: subclasses that override it call base.
/// </summary>
public abstract class AbstractBricksStateController : AbstractStateController
{
    protected const string _CONTINUE = "CONTINUE";
    protected const string _BACK = "BACK";

    protected string _sceneName;
    protected bool _autoTransitionIn = true;

    protected bool _transitionInStarted;
    protected bool _transitionOutStarted;
    protected bool _transitionOutCompleted;

    private bool _enabled;
    private bool _stateLoaded;
    private int _loadFrame;

    private TransitionEffect _transitionInEffect;
    private TransitionEffect _transitionOutEffect;

    private string _nextState;
    private object _nextStateData;

    public static void PlayMenuSelectSound()
    {
        new RandomAudioEffect(new string[] { AudioName.MENU_SELECT_01, AudioName.MENU_SELECT_02, AudioName.MENU_SELECT_03, AudioName.MENU_SELECT_04 }).Start();
    }

    //=========== Lifecycle methods -START

    public override void Enable(string prevStateName, object data = null)
    {
        base.Enable(prevStateName, data);

        _enabled = true;
        _stateLoaded = false;
        _transitionInStarted = false;
        _transitionOutStarted = false;
        _transitionOutCompleted = false;
        _nextState = null;
        _nextStateData = null;

        if (MonoBehaviourSingleton<UserManager>.exists)
        {
            MonoBehaviourSingleton<UserManager>.instance.userAdded += _HandleUserSignedInOrOut;
            MonoBehaviourSingleton<UserManager>.instance.userRemoved += _HandleUserSignedInOrOut;
        }

        if (!string.IsNullOrEmpty(_sceneName))
        {
            SceneManager.LoadScene(_sceneName);
        }

        // the scene is there from the next frame on
        _loadFrame = Time.frameCount;
    }

    public override void Disable(string nextStateName)
    {
        _enabled = false;

        if (MonoBehaviourSingleton<UserManager>.exists)
        {
            MonoBehaviourSingleton<UserManager>.instance.userAdded -= _HandleUserSignedInOrOut;
            MonoBehaviourSingleton<UserManager>.instance.userRemoved -= _HandleUserSignedInOrOut;
        }

        _CleanupTransitions();

        base.Disable(nextStateName);
    }

    public override void Cleanup()
    {
        _CleanupTransitions();

        base.Cleanup();
    }

    public override void UpdateController()
    {
        base.UpdateController();

        if (_enabled && !_stateLoaded && Time.frameCount > _loadFrame)
        {
            _stateLoaded = true;
            _OnStateLoaded();
        }

        if (_transitionInEffect != null)
        {
            _transitionInEffect.Update();
        }

        if (_transitionOutEffect != null)
        {
            _transitionOutEffect.Update();
        }
    }

    protected virtual void _OnStateLoaded()
    {
        if (_autoTransitionIn)
        {
            _StartTransitionIn();
        }
    }

    //=========== Lifecycle methods -END

    //=========== Transitions -START

    protected void _StartTransitionIn(float delay = 0.1f)
    {
        _transitionInStarted = true;

        _CleanupTransitionIn();

        _transitionInEffect = new TransitionEffect(true);
        _transitionInEffect.delay = delay;
        _transitionInEffect.finish += _HandleTransitionInFinish;
        _transitionInEffect.Start();
    }

    protected virtual void _TransitionInFinished()
    {
    }

    protected void _LeaveState(string nextState, object data = null)
    {
        if (!_enabled || _transitionOutStarted)
        {
            return;
        }

        _nextState = nextState;
        _nextStateData = data;
        _transitionOutStarted = true;
        _transitionOutCompleted = false;

        _CleanupTransitionIn();

        _transitionOutEffect = new TransitionEffect(false);
        _transitionOutEffect.finish += _HandleTransitionOutFinish;
        _transitionOutEffect.Start();
    }

    /// <summary>
    /// Asked once the screen is black, before the state changes; a subclass returns false to wait (then calls
    /// _DoStateChange or _CancelStateChange itself).
    /// </summary>
    protected virtual bool _CheckPreStateChange()
    {
        return true;
    }

    protected void _DoStateChange()
    {
        string nextState = _nextState;
        object data = _nextStateData;

        Singleton<StateManager>.instance.ChangeState(nextState, data);
    }

    protected void _CancelStateChange()
    {
        _nextState = null;
        _nextStateData = null;
        _transitionOutStarted = false;
        _transitionOutCompleted = false;

        _CleanupTransitionOut();

        _StartTransitionIn(0f);
    }

    private void _CleanupTransitions()
    {
        _CleanupTransitionIn();
        _CleanupTransitionOut();
    }

    private void _CleanupTransitionIn()
    {
        if (_transitionInEffect != null)
        {
            _transitionInEffect.finish -= _HandleTransitionInFinish;
            _transitionInEffect.Cleanup();
            _transitionInEffect = null;
        }
    }

    private void _CleanupTransitionOut()
    {
        if (_transitionOutEffect != null)
        {
            _transitionOutEffect.finish -= _HandleTransitionOutFinish;
            _transitionOutEffect.Cleanup();
            _transitionOutEffect = null;
        }
    }

    //=========== Transitions -END

    //=========== Event handlers - START

    private void _HandleTransitionInFinish(AbstractEffect effect)
    {
        _TransitionInFinished();
    }

    private void _HandleTransitionOutFinish(AbstractEffect effect)
    {
        _transitionOutCompleted = true;

        if (_CheckPreStateChange())
        {
            _DoStateChange();
        }
    }

    /// <summary>
    /// A user signed in or out while this state is shown: by default back to the title screen.
    /// </summary>
    protected virtual void _HandleUserSignedInOrOut(IUser user)
    {
        _LeaveState("START");
    }

    //=========== Event handlers - END
}
