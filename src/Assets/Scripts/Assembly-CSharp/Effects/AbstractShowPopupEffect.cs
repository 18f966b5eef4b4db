/// <summary>
/// Opens a popup and completes once the popup is closed (for example the controls and explanation popups before a game).
/// Subclasses make the popup.
/// </summary>
public abstract class AbstractShowPopupEffect : AbstractEffect
{
	private BasePopup _popup;

	public AbstractShowPopupEffect () : base (false, null)
	{
	}

	protected override void _Cleanup ()
	{
		_CleanupPopup ();
	}

	public abstract override AbstractEffect Clone ();

	protected abstract BasePopup _CreatePopup ();

	protected override void _Start ()
	{
		_popup = _CreatePopup ();

		if (_popup == null) {
			_CompleteAndFinish ();
			return;
		}

		_popup.close += _HandlePopupClosed;
		_popup.Open ();
	}

	private void _CleanupPopup ()
	{
		if (_popup != null) {
			_popup.close -= _HandlePopupClosed;
			_popup.Cleanup ();
			_popup = null;
		}
	}

	private void _HandlePopupClosed (BasePopup popup)
	{
		_CleanupPopup ();
		_CompleteAndFinish ();
	}
}
