/*
 * Instantiates the aspect-ratio overlay and completes the command only when the overlay raises
 * moveInComplete.
 */
using UnityEngine;

public class InitAspectRatioOverlay : AbstractCommand
{
	private AspectRatioOverlay _overlay;

	public InitAspectRatioOverlay() : base( null, null )
	{}

	public override void Execute()
	{
		GameObject go = Singleton<ResourceManager>.instance.InstantiateByName( "ASPECT_RATIO_OVERLAY" );

		_overlay = go.GetComponent<AspectRatioOverlay>();
		// Unity calls the overlay's Start, which raises the event, after instantiation returns, so
		// this subscription is always in place first.
		_overlay.moveInComplete += _HandleMoveInComplete;
	}

	private void _HandleMoveInComplete()
	{
		_overlay.moveInComplete -= _HandleMoveInComplete;

		_CommandDone( SUCCESS, null );
	}
}
