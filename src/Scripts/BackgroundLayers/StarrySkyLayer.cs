using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/* StarrySkyLayer - the night sky of survival. Stars (and at last the moon) drop from it as rewards for big bricks. */
public class StarrySkyLayer : BackgroundLayer {

	private const float _DROP_TIME = 1.5f;

	private GameObject _sky;
	private GameObject _moon;
	private List<GameObject> _stars = new List<GameObject>();
	private float _dropDistance;
	private bool _moonDropped;

	public StarrySkyLayer(Camera camera, string sortingLayer, float parallaxMultiplier = 0.0f) : base(sortingLayer, parallaxMultiplier) {
		Vector3 bottom = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, 0.0f));
		Vector3 top = camera.ViewportToWorldPoint(new Vector3(0.5f, 1.0f, 0.0f));
		_dropDistance = top.y - bottom.y;

		_sky = Singleton<ResourceManager>.instance.InstantiateByName(ResourceName.STARRY_SKY, new Vector3(0.0f, top.y, 0.0f), null);
		AddGameObject(_sky);

		_moon = _sky.FindChildByName("Moon");

		GameObject starContainer = _sky.FindChildByName("Stars");
		if (starContainer != null) {
			foreach (Transform star in starContainer.transform) {
				_stars.Add(star.gameObject);
			}
		}
	}

	override public void Cleanup() {
		DoTweenUtil.CleanupTweens(this);
		base.Cleanup();
	}

	public void DropStar() {
		if (_stars.Count == 0) {
			return;
		}

		GameObject star = _stars[Random.Range(0, _stars.Count)];
		_stars.Remove(star);
		_Drop(star);
	}

	public void DropMoon() {
		if (_moonDropped || _moon == null) {
			return;
		}

		_moonDropped = true;
		_Drop(_moon);
	}

	private void _Drop(GameObject skyObject) {
		float targetY = skyObject.transform.localPosition.y - _dropDistance;
		DoTweenUtil.AddTween(this, skyObject.transform.DOLocalMoveY(targetY, _DROP_TIME).SetEase(Ease.InQuad).OnComplete(() => skyObject.SetActive(false)));
	}
}
