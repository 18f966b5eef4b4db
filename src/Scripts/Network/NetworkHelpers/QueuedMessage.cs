using UnityEngine.Networking;

// A message a QueuedNetworkMessageHelper has sent, kept to be sent again to clients that connect later.
public class QueuedMessage
{
	public MessageBase message;

	// Sent with the server's authorization (forced), so it is resent even when the helper is authoritative.
	public bool authorized;
}
