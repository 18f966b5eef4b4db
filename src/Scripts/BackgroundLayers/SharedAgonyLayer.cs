using DG.Tweening;
using TMPro;
using UnityEngine;

/* SharedAgonyLayer - announces each wave of the shared agony curse with a big wave number. */
public class SharedAgonyLayer : BackgroundLayer {

	private const float _MESSAGE_Y = 10.0f;
	private const float _SCALE_TIME = 0.3f;
	private const float _SHOW_TIME = 1.5f;

	private GameObject _message;

	public SharedAgonyLayer(string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier) {
	}

	override public void Cleanup() {
		_RemoveMessage();
		base.Cleanup();
	}

	public void WaveActivated(int waveNumber) {
		_RemoveMessage();

		_message = Singleton<ResourceManager>.instance.InstantiateByName(ResourceName.WAVE_MESSAGE, new Vector3(0.0f, _MESSAGE_Y, 0.0f), _layerContainer);
		WBTools.SetLayerRecursively(_message, _layerContainer.layer, WBTools.LayerType.ANY);

		GameObject numberLabel = _message.FindChildByName("Number");
		TextMeshPro[] labels = numberLabel != null ? numberLabel.GetComponentsInChildren<TextMeshPro>() : _message.GetComponentsInChildren<TextMeshPro>();
		foreach (TextMeshPro label in labels) {
			label.text = waveNumber.ToString();
		}

		GameObject message = _message;
		message.transform.localScale = Vector3.zero;
		DoTweenUtil.AddTween(this, message.transform.DOScale(1.0f, _SCALE_TIME).SetEase(Ease.OutBack));
		DoTweenUtil.AddTween(this, message.transform.DOScale(0.0f, _SCALE_TIME).SetDelay(_SCALE_TIME + _SHOW_TIME).OnComplete(() => {
			if (_message == message) {
				_RemoveMessage();
			}
		}));
	}

	private void _RemoveMessage() {
		DoTweenUtil.CleanupTweens(this);

		if (_message != null) {
			GameObject.Destroy(_message);
			_message = null;
		}
	}
}
