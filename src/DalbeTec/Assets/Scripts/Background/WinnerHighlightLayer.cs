/*
 * Draws a fading highlight strip behind the game view of each winning non-enemy wizard. The
 * injection calls collect cameras and wizards. ShowWinner starts a half-second timer that Update
 * advances. When the timer completes, a highlight prefab for the current world id is placed under
 * each winner's camera and faded in. Cleanup kills the fade and detaches the timer.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WinnerHighlightLayer : BackgroundLayer, ICameraInjectable, IInjectable, IWizardInjectable, IWorldIdInjectable
{
	// Constants.
	private const float _WINNER_HIGHLIGHT_DELAY = 0.5f;

	// Member.
	private Timer _timer = null;
	/// <summary>
	/// Paired with _wizards by index, so SetCamera and SetWizard must be called in matching order.
	/// </summary>
	private List<Camera> _gameCameras = null;
	private List<AbstractWizard> _wizards = null;
	private Camera _backgroundCamera = null;
	private int _worldID = 0;
	/// <summary>
	/// Makes ShowWinner take effect only once per instance.
	/// </summary>
	private bool _showing = false;
	private Tweener _fadeTween = null;


	public WinnerHighlightLayer(Camera backgroundCamera, string sortingLayerIn, float parallaxMultiplierIn = 1.0f) : base(sortingLayerIn, parallaxMultiplierIn)
	{
		_backgroundCamera = backgroundCamera;

		_gameCameras = new List<Camera>();
		_wizards = new List<AbstractWizard>();
	}

	public override void Cleanup()
	{
		// Kill tween.
		if (_fadeTween != null && _fadeTween.IsActive() == true)
		{
			_fadeTween.Kill(false);
		}
		_fadeTween = null;

		// Kill timer.
		if (_timer != null)
		{
			_timer.complete -= _HandleTimerComplete;
			_timer = null;
		}

		// Call base.
		base.Cleanup();
	}

	public void SetCamera(Camera camera)
	{
		_gameCameras.Add(camera);
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_wizards.Add(wizard);
	}

	public void SetWorldId(int worldID)
	{
		_worldID = worldID;
	}

	public override void Update()
	{
		// Call base.
		base.Update();

		// Update timer.
		if (_timer != null)
		{
			// The timer advances only here, so the highlights depend on Update running.
			_timer.Update();
		}
	}

	public void ShowWinner()
	{
		if (_showing == true)
		{
			return;
		}
		_showing = true;

		_timer = new Timer(_WINNER_HIGHLIGHT_DELAY, false);
		_timer.complete += _HandleTimerComplete;

		return;
	}

	private void _HandleTimerComplete(Timer obj)
	{
		// Detaches before doing anything else, so the handler runs once and Cleanup finds no timer
		// to unsubscribe.
		_timer.complete -= _HandleTimerComplete;
		_timer = null;

		// Get winning wizards.
		List<int> winningGameCameraIndexes = new List<int>();
		for (int i = 0; i < _wizards.Count; i++)
		{
			AbstractWizard wizard = _wizards[i];

			if (wizard.winner == true && (wizard is EnemyWizard) == false)
			{
				winningGameCameraIndexes.Add(i);
			}
		}

		// Set highlights based on winning wizards.
		for (int i = 0; i < winningGameCameraIndexes.Count; i++)
		{
			// Bottom centre of the winner's game viewport, mapped through screen space into the
			// background camera's world space.
			Vector3 screenPoint = _gameCameras[winningGameCameraIndexes[i]].ViewportToScreenPoint(new Vector3(0.5f, 0.0f));
			Vector3 worldPoint = _backgroundCamera.ScreenToWorldPoint(screenPoint);

			GameObject highlight = Singleton<ResourceManager>.instance.InstantiateByName("WINNER_HIGHLIGHT_" + _worldID);
			AddGameObject(highlight);

			// The y scale is twice the background camera's orthographic size, e.g. size 5 gives
			// 10.
			highlight.transform.localScale = new Vector3(1.5f, _backgroundCamera.orthographicSize * 2.0f);
			highlight.transform.position = worldPoint;

			SpriteRenderer highlightRenderer = highlight.GetComponent<SpriteRenderer>();
			// Starts fully transparent. The fade below reaches an alpha chosen by world id over
			// one second, and _fadeTween keeps only the most recently started fade.
			highlightRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			if (_worldID == 0) // Classic
			{
				_fadeTween = highlightRenderer.DOFade(151.0f / 255.0f, 1.0f);
			}
			else if (_worldID == 1) // Survival
			{
				_fadeTween = highlightRenderer.DOFade(130.0f / 255.0f, 1.0f);
			}
			else // Race
			{
				_fadeTween = highlightRenderer.DOFade(1.0f, 1.0f);
			}

			// Keeps x from the camera mapping but resets local y and z to 0.
			Vector3 localPosition = highlight.transform.localPosition;
			localPosition.y = 0.0f;
			localPosition.z = 0.0f;
			highlight.transform.localPosition = localPosition;
		}

		return;
	}
}
