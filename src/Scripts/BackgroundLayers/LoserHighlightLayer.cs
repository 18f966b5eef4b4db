/*
 * Collects cameras and wizards through injection calls, pairing them by the order they arrive. On
 * the first ShowWinner call it counts the winners and spawns highlight sprites named by the world
 * id. Each sprite starts transparent and fades to alpha 0.1 over one second. The fade tweens are
 * kept so that Cleanup can kill any that are still active.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
/// <summary>
/// Loser highlight layer.
/// </summary>
/// <description> 
/// This layer fades in a highlight when the round is won. If an enemy wizard
/// wins, the middle of the screen is highlighted. If exactly one other wizard
/// wins, the area on both sides of that wizard's window is highlighted.
/// </description>
public class LoserHighlightLayer : BackgroundLayer, ICameraInjectable, IWizardInjectable, IWorldIdInjectable {
	/// <summary>
	/// Target alpha of the middle highlight. The side highlights use the same 0.1 as a literal.
	/// </summary>
	private const float _ALPHA = 0.1f;

	private List<Camera> _gameCameras;
	private List<AbstractWizard> _wizards;
	private List<Tweener> _fadeTweens = new List<Tweener>();
	private Camera _backgroundCamera;
	private int _worldID;
	/// <summary>
	/// Set on the first ShowWinner call and never cleared, so highlights are created at most once
	/// per layer.
	/// </summary>
	private bool _showing;

	public LoserHighlightLayer(Camera backgroundCamera, string sortingLayerIn, float parallaxMultiplierIn = 1) : base(sortingLayerIn, parallaxMultiplierIn) {
		_backgroundCamera = backgroundCamera;
		_gameCameras = new List<Camera>();
		_wizards = new List<AbstractWizard>();
	}

	override public void Cleanup() {

		if (_fadeTweens != null) {
			foreach (Tweener tweener in _fadeTweens) {
				if (tweener != null && tweener.IsActive()) {
					tweener.Kill();
				}
			}
			_fadeTweens.Clear();
			_fadeTweens = null;
		}

		base.Cleanup();
	}

	/// <summary>
	/// Cameras are appended in call order. ShowWinner indexes this list with a wizard's position in
	/// _wizards, so both must be injected in the same order.
	/// </summary>
	public void SetCamera(Camera camera) {
		_gameCameras.Add(camera);
	}

	public void SetWizard(AbstractWizard wizard) {
		_wizards.Add(wizard);
	}

	public void SetWorldId(int worldID) {
		_worldID = worldID;
	}

	public void ShowWinner() {

		// bail early if we're already showing
		if (_showing) {
			return;
		}

		_showing = true;

		int winners = 0;
		int enemyWinners = 0;
		
		// Holds the index of the last non-enemy winner. It is only used when exactly one such
		// winner exists.
		int wizardWinnerIndex = -1;

		for (int i=0; i<_wizards.Count; i++) {
			AbstractWizard wizard = _wizards[i];
			if (wizard.winner) {
				if (wizard is EnemyWizard) {
					enemyWinners++;
				} else {
					wizardWinnerIndex = i;
					winners++;
				}
			}
		}
		
		// an enemy won, highlight the middle of the screen
		if (enemyWinners > 0) {
			// Enemy wins take priority: any enemy winner shows the middle highlight, even if other
			// wizards also won.
			Vector3 bottomMid = _backgroundCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));

			GameObject middle = Singleton<ResourceManager>.instance.InstantiateByName("LOSER_HIGHLIGHT_" + _worldID);
			AddGameObject(middle);
			middle.transform.position = bottomMid;
			
			// The local position is then replaced with x 60, y 0, z 0. The world point set just
			// above is overwritten, so the parent's transform decides where the sprite ends up.
			Vector3 position = middle.transform.localPosition;
			position.x = 60f;
			position.y = 0;
			position.z = 0;
			
			// Height is twice orthographicSize, which is the background camera's full visible
			// height.
			middle.transform.localScale = new Vector3(10f, _backgroundCamera.orthographicSize * 2);
			middle.transform.localPosition = position;
			
			SpriteRenderer sprite = middle.GetComponent<SpriteRenderer>();
			sprite.color = new Color(1, 1, 1, 0);
			_fadeTweens.Add(sprite.DOFade(_ALPHA, 1));
			
		} else if (winners == 1 && wizardWinnerIndex != -1) {
			// exactly one wizard won, highlight both sides of its window
			Vector3 wizardPositionInGameCamera = _gameCameras[wizardWinnerIndex].ViewportToScreenPoint(new Vector3(0.5f, 0f));
			// Maps the winner's bottom centre from its own game camera through screen space into
			// the background camera's world, so the highlights line up with that wizard's window.
			Vector3 wizardPositionInParalaxCamera = _backgroundCamera.ScreenToWorldPoint(wizardPositionInGameCamera);

			// left
			GameObject left = Singleton<ResourceManager>.instance.InstantiateByName("LOSER_HIGHLIGHT_" + _worldID);
			AddGameObject(left);
			left.transform.position = wizardPositionInParalaxCamera;
			
			// Each side keeps the wizard's local x, shifted 8 units outward, and zeroes y and z.
			Vector3 leftPosition = left.transform.localPosition;
			leftPosition.x += -8f;
			leftPosition.y = 0;
			leftPosition.z = 0;
			
			left.transform.localScale = new Vector3(5f, _backgroundCamera.orthographicSize * 2);
			left.transform.localPosition = leftPosition;
			
			SpriteRenderer leftSprite = left.GetComponent<SpriteRenderer>();
			leftSprite.color = new Color(1, 1, 1, 0);
			_fadeTweens.Add(leftSprite.DOFade(0.1f, 1));

			// right
			GameObject right = Singleton<ResourceManager>.instance.InstantiateByName("LOSER_HIGHLIGHT_" + _worldID);
			AddGameObject(right);
			right.transform.position = wizardPositionInParalaxCamera;
			
			Vector3 rightPosition = right.transform.localPosition;
			rightPosition.x += 8f;
			rightPosition.y = 0;
			rightPosition.z = 0;
			
			// The negative x scale mirrors the right sprite relative to the left one.
			right.transform.localScale = new Vector3(-5f, _backgroundCamera.orthographicSize * 2);
			right.transform.localPosition = rightPosition;
			
			SpriteRenderer rightSprite = right.GetComponent<SpriteRenderer>();
			rightSprite.color = new Color(1, 1, 1, 0);
			_fadeTweens.Add(rightSprite.DOFade(0.1f, 1));
		}
	}
}
