using System;
using UnityEngine.Networking;


// Syncs a float data model instance between all clients of a particular player

public class NetworkGameDataModelFloatSyncer : AbstractNetworkGameDataModelSyncer
{
	// Statics
	private static NetworkMessageHelper<PlayerDataModelFloatMessage> _internalMessageHelper;
	private static int _syncerCount;
	protected static NetworkMessageHelper<PlayerDataModelFloatMessage> _messageHelper { get { return _GetMessageHelper(); } }
	
	// Private Variables
	private DataModelFloat _dataModelFloat { get { return (DataModelFloat)_dataModel; } }
	private float _sendThreshold;	// If less than zero, we send all values regardless.
	/// <summary>
	/// Starts at 0, so the first change is measured against 0. Sends made through Sync() do not
	/// update it.
	/// </summary>
	private float _prevSentValue;
	
	// Constructor
	public NetworkGameDataModelFloatSyncer(NetPlayer player, string dataModelType, DataModelFloat dataModel, float sendThreshold = -1) : base(player, dataModelType, dataModel)
	{
		// Counts live float syncers sharing the static helper.
		_syncerCount++;
		if (player.isLocalPlayer) {
			_dataModelFloat.valueChanged += _HandleValueChanged;
			_sendThreshold = sendThreshold;
		} else {
			_messageHelper.receiveMessage += _HandleReceiveMessage;
		}
	}
	
	public override void Cleanup()
	{
		if (_dataModelFloat != null) {
			_dataModelFloat.valueChanged -= _HandleValueChanged;
		}
		
		if (_messageHelper != null) {
			_messageHelper.receiveMessage -= _HandleReceiveMessage;
			// The last syncer releases the shared helper; the getter builds a new one on next use.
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
		PlayerDataModelFloatMessage msg = new PlayerDataModelFloatMessage(_player, _dataModelType, _dataModelFloat.value);
		_messageHelper.Send(msg);
	}
	
	private void _HandleValueChanged(float newValue, float prevValue)
	{
		// Only send the latest value if it's outside the threshold value
		if ((_sendThreshold < 0f) || (Math.Abs(newValue - _prevSentValue) >= _sendThreshold)) {
			_prevSentValue = newValue;
			_Send();
		}
	}
	
	private void _HandleReceiveMessage(MessageBase msg)
	{
		PlayerDataModelFloatMessage playerMsg = (PlayerDataModelFloatMessage)msg;
		// One helper serves every float syncer, so filter by player and type index.
		if (playerMsg.player == _player && playerMsg.type == _dataModelType) {
			_dataModelFloat.value = playerMsg.value;
		}
	}
	
	private static NetworkMessageHelper<PlayerDataModelFloatMessage> _GetMessageHelper()
	{
		if (_internalMessageHelper == null) {
			// We currently create these as authoritative meaning that the server will properly resend
			// state data upon new client connects.
			_internalMessageHelper = new NetworkMessageHelper<PlayerDataModelFloatMessage>(107, true);
		}
		
		return _internalMessageHelper;
	}
}
