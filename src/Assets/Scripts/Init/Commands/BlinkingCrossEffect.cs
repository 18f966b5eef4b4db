using UnityEngine;

/// <summary>
/// Blinks a large cross over the player's part of the HUD for the given time (a life is lost), then removes it.
/// The effect completes at once so that the effects after it go on while the cross blinks.
/// </summary>
public class BlinkingCrossEffect : AbstractEffect, IHUDInjectable, IInjectable, IUpdatable
{
	private const float _BLINK_INTERVAL = 0.1f;

	private float _duration;

	private AbstractHUD _hud;

	private GameObject _cross;

	private float _time;

	private float _blinkTime;

	public BlinkingCrossEffect(float duration, bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
	{
		this._duration = duration;
	}

	protected override void _Cleanup()
	{
		this._RemoveCross();
	}

	public void SetHud(AbstractHUD hud)
	{
		this._hud = hud;
	}

	public override AbstractEffect Clone()
	{
		return new BlinkingCrossEffect(this._duration, this.instant, this.target);
	}

	public void Update()
	{
		if (!this._started || this._finished || this._cross == null)
		{
			return;
		}

		this._time += Time.deltaTime;
		this._blinkTime += Time.deltaTime;

		if (this._time >= this._duration)
		{
			this._RemoveCross();
			this._OnFinish();
			return;
		}

		if (this._blinkTime >= _BLINK_INTERVAL)
		{
			this._blinkTime -= _BLINK_INTERVAL;
			this._cross.SetActive(!this._cross.activeSelf);
		}
	}

	protected override void _Start()
	{
		if (this._hud == null || this._hud.skin == null || this._duration <= 0f)
		{
			this._CompleteAndFinish();
			return;
		}

		this._cross = Singleton<ResourceManager>.instance.InstantiateByName("BLINKING_CROSS", Vector3.zero, this._hud.skin);
		this._time = 0f;
		this._blinkTime = 0f;

		this._OnComplete();
	}

	private void _RemoveCross()
	{
		if (this._cross != null)
		{
			Object.Destroy(this._cross);
			this._cross = null;
		}
	}
}
