/// <summary>
/// FINISH state of a player who plays in another game of an online match. It finishes the player's tower and
/// wizard like a local player's; a player who has left the match gets the finish message shown as well.
/// </summary>
public class RemoteGameFinishController : GameFinishController, INetPlayerInjectable
{
	private NetPlayer _netPlayer;

	public RemoteGameFinishController(bool hideHudOnFinishIn = true) : base(true, true, hideHudOnFinishIn)
	{
	}

	public override void Enable(string prevStateName, object data = null)
	{
		_forceFinishMessage = _netPlayer == null || _netPlayer.destroying;

		base.Enable(prevStateName, data);
	}

	public void SetNetPlayer(NetPlayer netPlayer)
	{
		_netPlayer = netPlayer;
	}
}
