/*
 * Shows a 3-2-1 countdown message in the game world, ticks once per second, and completes and
 * finishes when the count reaches zero. _Start builds the message and arms the first timer. Update
 * must then be called every frame to advance that timer. Each timer completion lowers the count,
 * arms a new timer, updates both labels, plays a rising count sound and can lower the music
 * volume. UpdatePosition can change the player's rank at any time, and _UpdateStyle then restyles
 * and moves the message. The camera, layer, game world and game model must be injected before
 * _Start runs.
 */
using UnityEngine;
using TMPro;

public class CountDownEffect : AbstractEffect, ICameraInjectable, IForegroundLayerInjectable, IGameModelInjectable, IGameWorldInjectable, IInjectable, IUpdatable
{
	public CountDownEffect (IUser user = null, bool affectMusicVolume = true, bool ignoreTimeScale = false, bool instantIn = false, string targetIn = null) : base (instantIn, targetIn)
	{
		_user = user;
		_affectMusicVolume = affectMusicVolume;
		_ignoreTimeScale = ignoreTimeScale;
	}
	/// <summary>
	/// Teardown can come at any stage, so the message may not exist yet. Unhooking the timer keeps
	/// a later completion from reaching this effect.
	/// </summary>
	protected override void _Cleanup ()
	{
		if (_countDownMessage != null) {
			GameObject.Destroy (_countDownMessage);
		}

		if (_countIntervalTimer != null) {
			_countIntervalTimer.complete -= _HandleCountIntervalTimeComplete;
		}
	}
	/// <summary>
	/// The countdown timer is driven from here, so the countdown stalls unless the owner updates
	/// this effect every frame.
	/// </summary>
	public void Update ()
	{
		if (_countIntervalTimer != null) {
			_countIntervalTimer.Update ();
		}
	}
	public void UpdatePosition (int position)
	{
		// Reads as (started and completed) or unchanged rank. Before _Start the rank is only
		// stored, because _UpdateStyle returns early while no message exists.
		if (_started && _completed || _rank == position) {
			return;
		}

		_rank = position;
		_UpdateStyle();
	}
	public override AbstractEffect Clone ()
	{
		return new CountDownEffect (_user, _affectMusicVolume, _ignoreTimeScale, instant, target);
	}
	public void SetGameWorld (GameObject gameWorldContainer)
	{
		_gameWorldContainer = gameWorldContainer;
	}
	public void SetGameModel (GameModel gameData)
	{
		// HIGHEST_TOWER is read unconditionally and is used by ranks 1 and 2. CAMERA_OFFSET is
		// optional and counts as 0 when it is absent.
		_highestTower = gameData.GetDataModel<DataModelFloat>("HIGHEST_TOWER");
		if (gameData.ContainsDataModel("CAMERA_OFFSET")) {
			_cameraOffsetModel = gameData.GetDataModel<DataModelFloat>("CAMERA_OFFSET");
		}
	}
	public void SetForegroundLayer (int foregroundLayer)
	{
		_foregroundLayer = foregroundLayer;
	}
	public void SetCamera (Camera camera)
	{
		_camera = camera;
	}
	protected override void _Start ()
	{
		_countDownMessage = Singleton<ResourceManager>.instance.InstantiateByName("WIN_COUNTDOWN_RACE", Vector3.zero, _gameWorldContainer);
		// Applies the foreground layer to the message and all of its children, not only to the
		// root.
		WBTools.SetLayerRecursively (_countDownMessage, _foregroundLayer);
		
		_countTextFront = WBTools.FindChildByName(_countDownMessage, "Label").GetComponent<TextMeshPro>();
		_countTextBack = WBTools.FindChildByName(_countDownMessage, "LabelBack").GetComponent<TextMeshPro>();

		_animator = _countDownMessage.GetComponent<Animator>();
		// Keeps the animation in step with the timer, which receives the same flag, when the time
		// scale changes.
		if (_ignoreTimeScale == true) {
			_animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		}

		_count = _COUNTDOWN_START_NUMBER;
		_countIntervalTimer = new Timer(_COUNT_INTERVAL_TIME, _ignoreTimeScale);
		_countIntervalTimer.complete += _HandleCountIntervalTimeComplete;

		_countTextBack.text = _countTextFront.text = _count.ToString();
		
		_UpdateStyle();
		_PlaySound(1.0f);

		// Music is only ever lowered: to 0.6 here, then to 0.3 at count 2 and 0.05 at count 1,
		// each over 0.15 seconds. A volume already at or below the target is left alone.
		if(_affectMusicVolume == true) {
			if(AudioManager.instance.musicVolume > 0.6f) {
				AudioManager.instance.TweenMusicVolume(0.6f, 0.15f);
			}
		}

		_PlayAnimation();
	}
	private void _PlaySound (float pitch)
	{
		// Only rank 1 hears the count sound. Rank 2, the unset rank 0 and any other rank stay
		// silent.
		if (_rank == 1) {
			PS4ControllerAudioEffect audioEffect = new PS4ControllerAudioEffect ("SFX_COUNT", 1, pitch);
			audioEffect.SetUser (_user);
			audioEffect.Start ();
		}
	}
	private void _PlayAnimation ()
	{
		// With integer bounds, Random.Range excludes the maximum, so each trigger is picked with
		// equal odds.
		if (Random.Range (0, 2) == 0) {
			_animator.SetTrigger ("Update1");
		} else {
			_animator.SetTrigger ("Update2");
		}
	}
	private void _UpdateStyle ()
	{
		if (_countDownMessage == null) {
			return;
		}

		float cameraOffset = 0.0f;

		if (_cameraOffsetModel != null) {
			cameraOffset = _cameraOffsetModel.value;
		}

		Material frontMaterial, backMaterial;
		// Ranks 1 and 2 sit above the highest tower. For example, a tower of 25 and a camera
		// offset of 5 give y = 25 + 10 - 5 = 30 for rank 1 and 27 for rank 2. Any other rank is
		// centred on the camera.
		switch (_rank) {
		case 1:
			frontMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_0");
			backMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName("COUNT_MESSAGE_TEXT_BACK_MATERIAL_0");
			_countTextFront.GetComponent<FontChanger> ().UpdateFontMaterial (frontMaterial);
			_countTextBack.GetComponent<FontChanger> ().UpdateFontMaterial (backMaterial);

			_countTextFront.fontSize = _WINNING_FONT_SIZE;
			_countTextBack.fontSize = _WINNING_FONT_SIZE;
			_countDownMessage.transform.localPosition = new Vector3 (0.0f, _highestTower.value + _MESSAGE_HEIGHT_1ST - cameraOffset, 0.0f);
			break;
		case 2:
			frontMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_3");
			backMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName("COUNT_MESSAGE_TEXT_BACK_MATERIAL_3");
			_countTextFront.GetComponent<FontChanger> ().UpdateFontMaterial (frontMaterial);
			_countTextBack.GetComponent<FontChanger> ().UpdateFontMaterial (backMaterial);

			_countTextFront.fontSize = _RUNNERUP_FONT_SIZE;
			_countTextBack.fontSize = _RUNNERUP_FONT_SIZE;
			_countDownMessage.transform.localPosition = new Vector3 (0.0f, _highestTower.value + _MESSAGE_HEIGHT_2ND - cameraOffset, 0.0f);
			break;
		default:
			frontMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_0");
			backMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName("COUNT_MESSAGE_TEXT_BACK_MATERIAL_0");
			_countTextFront.GetComponent<FontChanger> ().UpdateFontMaterial (frontMaterial);
			_countTextBack.GetComponent<FontChanger> ().UpdateFontMaterial (backMaterial);

			_countTextFront.fontSize = _WINNING_FONT_SIZE;
			_countTextBack.fontSize = _WINNING_FONT_SIZE;
			// Converts the viewport centre to world space and then into the container's local
			// space. Only the y value is kept, and x and z stay at 0.
			Vector3 position = _camera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, 0));
			position = _gameWorldContainer.transform.InverseTransformPoint (position);
			_countDownMessage.transform.localPosition = new Vector3 (0.0f, position.y, 0.0f);
			break;
		}
	}
	private void _HandleCountIntervalTimeComplete (Timer obj)
	{
		// The count goes from 3 to 2 after the first second, to 1 after the second, and to 0 after
		// the third, which ends the effect.
		--_count;
		// The spent timer is unhooked, and a fresh one is created for each remaining number.
		_countIntervalTimer.complete -= _HandleCountIntervalTimeComplete;

		if (_count > 0) {
			_countIntervalTimer = new Timer (_COUNT_INTERVAL_TIME, _ignoreTimeScale);
			_countIntervalTimer.complete += _HandleCountIntervalTimeComplete;

			_countTextBack.text = _countTextFront.text = _count.ToString();
			if(_count == 2) {
				// The pitch rises with each tick: 1.0 at 3, about 1.17 at 2 and about 1.33 at 1.
				_PlaySound(1.1666666f);
				if(_affectMusicVolume == true) {
					if(AudioManager.instance.musicVolume > 0.3f) {
						AudioManager.instance.TweenMusicVolume(0.3f, 0.15f);
					}
				}
			} else if(_count == 1) {
				_PlaySound(1.3333334f);
				if(_affectMusicVolume == true) {
					if(AudioManager.instance.musicVolume > 0.05f) {
						AudioManager.instance.TweenMusicVolume(0.05f, 0.15f);
					}
				}
			}
			
			_PlayAnimation();
		} else {
			// No timer is armed at zero. The message stays until _Cleanup destroys it.
			_CompleteAndFinish ();
		}
	}
	private const float _COUNT_INTERVAL_TIME = 1.0f;
	private const float _MESSAGE_HEIGHT_1ST = 10.0f;
	private const float _MESSAGE_HEIGHT_2ND = 7.0f;
	private const int _COUNTDOWN_START_NUMBER = 3;
	private const int _WINNING_FONT_SIZE = 52;
	private const int _RUNNERUP_FONT_SIZE = 36;
	private GameObject _countDownMessage;
	private TextMeshPro _countTextFront;
	private TextMeshPro _countTextBack;
	private GameObject _gameWorldContainer;
	private Timer _countIntervalTimer;
	private int _count;
	private DataModelFloat _highestTower;
	private DataModelFloat _cameraOffsetModel;
	private Animator _animator;
	private bool _affectMusicVolume;
	/// <summary>
	/// Stays 0 until UpdatePosition is called, so the default centred style applies until then.
	/// </summary>
	private int _rank;
	private IUser _user;
	private bool _ignoreTimeScale;
	private int _foregroundLayer;
	private Camera _camera;
}
