/*
 * Keeps one bool data model in step across a player's clients. On the local player's side, each
 * valueChanged event sends the current value. On the other copies, a handler on the shared static
 * message helper writes matching incoming values into the model. All bool syncers use that one
 * helper, and a static count of syncers decides when Cleanup disposes of it.
 */
using UnityEngine.Networking;


// Syncs a bool data model instance between all clients of a particular player

public class NetworkGameDataModelBoolSyncer : AbstractNetworkGameDataModelSyncer
{
	// Statics
	private static NetworkMessageHelper<PlayerDataModelBoolMessage> _internalMessageHelper;
	/// <summary>
	/// Raised by every constructor, local or remote, and lowered once per Cleanup; when it drops to
	/// zero the helper is cleaned up and cleared, so the next access builds a new one.
	/// </summary>
	private static int _syncerCount;
	protected static NetworkMessageHelper<PlayerDataModelBoolMessage> _messageHelper { get { return _GetMessageHelper(); } }
	
	// Private Variables
	private DataModelBool _dataModelBool { get { return (DataModelBool)_dataModel; } }
	
	// Constructor
	public NetworkGameDataModelBoolSyncer(NetPlayer player, string dataModelType, DataModelBool dataModel) : base(player, dataModelType, dataModel)
	{
		_syncerCount++;
		if (player.isLocalPlayer) {
			_dataModelBool.valueChanged += _HandleValueChanged;
		} else {
			_messageHelper.receiveMessage += _HandleReceiveMessage;
		}
	}
	
	public override void Cleanup()
	{
		if (_dataModelBool != null) {
			_dataModelBool.valueChanged -= _HandleValueChanged;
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
		PlayerDataModelBoolMessage msg = new PlayerDataModelBoolMessage(_player, _dataModelType, _dataModelBool.value);
		_messageHelper.Send(msg);
	}
	
	private void _HandleValueChanged(bool newValue, bool prevValue)
	{
		_Send();
	}
	
	private void _HandleReceiveMessage(MessageBase msg)
	{
		PlayerDataModelBoolMessage playerMsg = (PlayerDataModelBoolMessage)msg;
		// Every remote bool syncer hears every bool message, so only the syncer whose player and
		// type index both match applies the value.
		if (playerMsg.player == _player && playerMsg.type == _dataModelType) {
			_dataModelBool.value = playerMsg.value;
		}
	}
	
	private static NetworkMessageHelper<PlayerDataModelBoolMessage> _GetMessageHelper()
	{
		if (_internalMessageHelper == null) {
			// We currently create these as authoritative meaning that the server will properly resend
			// state data upon new client connects.
			_internalMessageHelper = new NetworkMessageHelper<PlayerDataModelBoolMessage>(108, true);
		}
		
		return _internalMessageHelper;
	}
}
