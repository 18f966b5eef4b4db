/*
 * Mirrors the int value of one player's data model to that player's other copies. The local copy
 * sends the current value on each change through a static message helper shared by all int
 * syncers. Remote copies listen on that helper and overwrite their model when a message matches
 * their player and type index. Cleanup unsubscribes and lowers a shared counter, and the last one
 * cleans up the helper.
 */
using UnityEngine.Networking;


// Syncs an int data model instance between all clients of a particular player

public class NetworkGameDataModelIntSyncer : AbstractNetworkGameDataModelSyncer
{
	// Statics
	private static NetworkMessageHelper<PlayerDataModelIntMessage> _internalMessageHelper;
	/// <summary>
	/// Shared by all int syncers; once Cleanup brings it to zero or below, it is reset to zero and
	/// the helper is nulled, so a later syncer recreates it.
	/// </summary>
	private static int _syncerCount;
	protected static NetworkMessageHelper<PlayerDataModelIntMessage> _messageHelper { get { return _GetMessageHelper(); } }
	
	// Private Variables
	private DataModelInt _dataModelInt { get { return (DataModelInt)_dataModel; } }
	
	// Constructor
	public NetworkGameDataModelIntSyncer(NetPlayer player, string dataModelType, DataModelInt dataModel) : base(player, dataModelType, dataModel)
	{
		_syncerCount++;
		if (player.isLocalPlayer) {
			_dataModelInt.valueChanged += _HandleValueChanged;
		} else {
			_messageHelper.receiveMessage += _HandleReceiveMessage;
		}
	}
	
	public override void Cleanup()
	{
		if (_dataModelInt != null) {
			_dataModelInt.valueChanged -= _HandleValueChanged;
		}
		
		if (_messageHelper != null) {
			_messageHelper.receiveMessage -= _HandleReceiveMessage;
			if (--_syncerCount <= 0) {
				_syncerCount = 0;
				_messageHelper.Cleanup();
				_internalMessageHelper = null;
			}
		}
		
		base.Cleanup();
	}
	
	protected override void _Send()
	{
		PlayerDataModelIntMessage msg = new PlayerDataModelIntMessage(_player, _dataModelType, _dataModelInt.value);
		_messageHelper.Send(msg);
	}
	
	private void _HandleValueChanged(int newValue, int prevValue)
	{
		_Send();
	}
	
	private void _HandleReceiveMessage(MessageBase msg)
	{
		PlayerDataModelIntMessage playerMsg = (PlayerDataModelIntMessage)msg;
		// Both checks are needed because one helper delivers messages for all players and all int
		// model types.
		if (playerMsg.player == _player && playerMsg.type == _dataModelType) {
			_dataModelInt.value = playerMsg.value;
		}
	}
	
	private static NetworkMessageHelper<PlayerDataModelIntMessage> _GetMessageHelper()
	{
		if (_internalMessageHelper == null) {
			// We currently create these as authoritative meaning that the server will properly resend
			// state data upon new client connects.
			_internalMessageHelper = new NetworkMessageHelper<PlayerDataModelIntMessage>(105, true);
		}
		
		return _internalMessageHelper;
	}
}
