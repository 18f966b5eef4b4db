/*
 * Replicates a string data model from the local player to that player's other copies. For the
 * local player, valueChanged triggers _Send, which wraps the player, the type index and the
 * current value in a message sent through one static helper shared by every string syncer. For the
 * other copies, that helper's receive event carries incoming messages to a handler that filters
 * them and then assigns the value. A static count of syncers ensures the helper is torn down only
 * when the last syncer is cleaned up.
 */
using UnityEngine.Networking;


// Syncs a string state instance between all clients of a particular player

public class NetworkGameDataModelStringSyncer : AbstractNetworkGameDataModelSyncer
{
	// Statics
	private static NetworkMessageHelper<PlayerDataModelStringMessage> _internalMessageHelper;
	/// <summary>
	/// Counts every syncer built, whatever its side; Cleanup decrements it, and at zero it disposes
	/// of the shared helper.
	/// </summary>
	private static int _syncerCount;
	protected static NetworkMessageHelper<PlayerDataModelStringMessage> _messageHelper { get { return _GetMessageHelper(); } }
	
	// Private Variables
	private DataModelString _dataModelString { get { return (DataModelString)_dataModel; } }
	
	// Constructor
	public NetworkGameDataModelStringSyncer(NetPlayer player, string dataModelType, DataModelString dataModel) : base(player, dataModelType, dataModel)
	{
		_syncerCount++;
		if (player.isLocalPlayer) {
			_dataModelString.valueChanged += _HandleValueChanged;
		} else {
			_messageHelper.receiveMessage += _HandleReceiveMessage;
		}
	}
	
	public override void Cleanup()
	{
		if (_dataModelString != null) {
			_dataModelString.valueChanged -= _HandleValueChanged;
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
		PlayerDataModelStringMessage msg = new PlayerDataModelStringMessage(_player, _dataModelType, _dataModelString.value);
		_messageHelper.Send(msg);
	}
	
	private void _HandleValueChanged(string newValue, string prevValue)
	{
		_Send();
	}
	
	private void _HandleReceiveMessage(MessageBase msg)
	{
		PlayerDataModelStringMessage playerMsg = (PlayerDataModelStringMessage)msg;
		// A message for another player or another string model type is ignored here, since every
		// remote string syncer receives it.
		if (playerMsg.player == _player && playerMsg.type == _dataModelType) {
			_dataModelString.value = playerMsg.value;
		}
	}
	
	private static NetworkMessageHelper<PlayerDataModelStringMessage> _GetMessageHelper()
	{
		if (_internalMessageHelper == null) {
			// We currently create these as authoritative meaning that the server will properly resend
			// state data upon new client connects.
			_internalMessageHelper = new NetworkMessageHelper<PlayerDataModelStringMessage>(106, true);
		}
		
		return _internalMessageHelper;
	}
}
