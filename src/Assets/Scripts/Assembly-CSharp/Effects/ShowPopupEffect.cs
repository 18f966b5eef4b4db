/*
 * A popup effect that builds any BasePopup type by reflection.
 */
using System;

public class ShowPopupEffect : AbstractShowPopupEffect
{
	public ShowPopupEffect (Type popupType, params object[] args)
	{
		_popupType = popupType;
		_args = args;
	}
	public override AbstractEffect Clone()
	{
		return new ShowPopupEffect (_popupType, _args);
	}
	protected override BasePopup _CreatePopup()
	{
		// Activator picks the constructor that matches _args, and throws if none matches. The cast
		// throws if the type is not a BasePopup.
		return (BasePopup)Activator.CreateInstance (_popupType, _args);
	}
	private Type _popupType;
	private object[] _args;
}
