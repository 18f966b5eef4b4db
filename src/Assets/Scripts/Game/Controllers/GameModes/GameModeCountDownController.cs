/*
 * Shows a countdown before play. Enable instantiates the countdown message under the HUD
 * container, hidden and with its animator stopped, then queues effects. They show it, run an
 * AnimationEffect with "Countdown" and "race", and switch the state machine to PLAY. Animation
 * events "one", "two" and "three" set both labels to 3, 2 and 1, each with a count sound at a
 * rising pitch. Disable removes the event handler and destroys the message if it still exists.
 */
using UnityEngine;


using DG.Tweening;
using TMPro;

public class GameModeCountDownController : AbstractGameModeController
{
	protected GameObject _message;
	private Animator _messageAnimator;
	private AnimationEventHandler _messageAnimatorEventHandler;

	/// <summary>
	/// Owned by this controller; it holds the countdown effect sequence.
	/// </summary>
	protected EffectRunner _effectRunner;
	protected string _messageResourceId;
	
	protected TextMeshProUGUI _label;
	protected TextMeshProUGUI _labelBack;

	public GameModeCountDownController()
	{
		_effectRunner = new EffectRunner();
		_messageResourceId = "COUNTDOWN_MESSAGE";
	}

	public override void Enable(string prevStateName, object data = null)
	{
		Animator messageAnimator = _CreateMessage();
		
		_SetupEffects(_message, messageAnimator);
	}

	public override void Disable(string nextStateName)
	{
		base.Disable(nextStateName);
		
		if(_messageAnimatorEventHandler != null)
		{
			_messageAnimatorEventHandler.animationEvent -= _HandleAnimationEvent;
		}
		
		if(_message != null)
		{
			_DestroyMessage();
		}
	}

	private Animator _CreateMessage()
	{
		// Requires a "UI HUD/Container" object and a prefab with Label and LabelBack children, an
		// Animator and an AnimationEventHandler.
		_message = Singleton<ResourceManager>.instance.InstantiateByName(_messageResourceId, new Vector3(0, 100, 0), GameObject.Find("UI HUD/Container"));
		_label = WBTools.FindChildByName(_message, "Label").GetComponent<TextMeshProUGUI>();
		_labelBack = WBTools.FindChildByName(_message, "LabelBack").GetComponent<TextMeshProUGUI>();
		// Stays hidden until the first queued effect activates it.
		_message.SetActive(false);
		
		Animator messageAnimator = _message.GetComponent<Animator>();
		messageAnimator.Stop();
		_messageAnimatorEventHandler = messageAnimator.gameObject.GetComponent<AnimationEventHandler>();
		_messageAnimatorEventHandler.animationEvent += _HandleAnimationEvent;
		
		return messageAnimator;
	}

	protected virtual void _SetupEffects(GameObject message, Animator animator)
	{
		_effectRunner.AddEffect(new SetGameObjectActiveEffect(message, true));
		_effectRunner.AddEffect(new AnimationEffect(animator, "Countdown", "race"));
		// Runs last, so the state changes only after the animation effect.
		_effectRunner.AddEffect(new DelegateEffect(_GotoPlayState));
	}
	
	/// <summary>
	/// Requires _stateFlowController to be a StateMachineFlowController.
	/// </summary>
	protected virtual void _GotoPlayState()
	{
		_DestroyMessage();
		((StateMachineFlowController) _stateFlowController).stateMachine.ChangeState("PLAY");
	}

	protected virtual void _DestroyMessage()
	{
		GameObject.Destroy(_message);
	}

	protected virtual void _HandleAnimationEvent(string eventName)
	{
		if(eventName == "one") 
		{
			new LocalAudioEffect("SFX_COUNT").Start();
			// The front and back labels always show the same digit.
			_labelBack.text = _label.text = "3";
		}
		
		if(eventName == "two")
		{
			new LocalAudioEffect("SFX_COUNT", pitch:1.1666666f).Start();
			_labelBack.text = _label.text = "2";
		}
		
		if(eventName == "three")
		{
			new LocalAudioEffect("SFX_COUNT", pitch:1.3333334f).Start();
			_labelBack.text = _label.text = "1";
		}
	}
}
