/// <summary>
/// Shows the injected HUD. It either completes at once or, when waitUntilComplete is set, stays
/// running until the HUD raises showComplete, which _Cleanup unhooks. If no HUD was injected, it
/// completes immediately.
/// </summary>
public class HudShowEffect : AbstractEffect, IHUDInjectable, IInjectable
{
	public HudShowEffect (bool waitUntilComplete = false) : base (false, null)
	{
		_waitUntilComplete = waitUntilComplete;
	}
	protected override void _Cleanup ()
	{
		if (_hud != null) {
			_hud.showComplete -= _HandleShowComplete;
		}
	}
	public void SetHud (AbstractHUD hud)
	{
		_hud = hud;
	}
	public override AbstractEffect Clone()
	{
		return new HudShowEffect (_waitUntilComplete);
	}
	protected override void _Start()
	{
		if (_hud != null) {
			_hud.Show ();
			if (_waitUntilComplete) {
				_hud.showComplete += _HandleShowComplete;
			} else {
				_CompleteAndFinish ();
			}
		} else {
			_CompleteAndFinish();
		}
	}
	private void _HandleShowComplete ()
	{
		_CompleteAndFinish ();
	}
	private AbstractHUD _hud;
	private bool _waitUntilComplete;
}
