using UnityEngine;
using UnityEngine.Networking;

public class NetworkObject : NetworkBehaviour, ICleanup 
{	// Holds the name of the Resource this object was created from.
	[SyncVar] public string resourceName;
	// Keeps track of which player instantiated this instance of the object.
	[SyncVar] public uint originatingPlayerNetId;    

	[HideInInspector]
	[SyncVar]public int layer = -1;
	[SyncVar][HideInInspector]public int colliderLayer = -1;

	private void Start() 
	{	// Sets the layer in child objects if set in this object.
		// A value of -1 means unset, so the hierarchy keeps the layers it already has.
		if (layer != -1)
			WBTools.SetLayerRecursively(gameObject, layer, WBTools.LayerType.NON_COLLIDER);
		if (colliderLayer != -1)
			WBTools.SetLayerRecursively(gameObject, colliderLayer, WBTools.LayerType.COLLIDER);

		// If an originating player is sent in...
		if (originatingPlayerNetId > 0) 
		{	// Let it know we were spawned.
			NetPlayer player = NetPlayer.GetPlayerByNetId(originatingPlayerNetId);
			player.ObjectSpawned(gameObject, resourceName);
		}
	}
	
	/// <summary>
	/// Called from OnDestroy.
	/// Here we cleanup references that would otherwise not be taken care of
	/// during OnDestroy.
	/// </summary>
	public virtual void Cleanup()
	{
	}

	/// <summary>
	/// Overrides NetworkBehaviours default send interval of 0.1
	/// </summary>
	public override float 	GetNetworkSendInterval()
	{
		return 1;
	}

	/// <summary>
	/// Destroys this object, through the server when this client has authority
	/// and is connected, locally otherwise.
	/// </summary>
	public void Destroy()
	{	// If authority...
		// A zero netId means the object is not spawned on the network yet, so no command can reach
		// the server. In that case, or without authority or a connection, it is destroyed only
		// locally.
		if (hasAuthority && MonoBehaviourSingleton<NetManager>.exists && MonoBehaviourSingleton<NetManager>.instance.connected && netId.Value > 0)
		{   // Tell the server to remove it.
			Cmd_Destroy();
		}
		else
		{	Destroy(gameObject);
		}
	}

	public virtual void OnSuspendAuthority()
	{
	}

	public virtual void OnResumeAuthority()
	{
	}

	/// <summary>
	/// OnDestroy tells the server to destroy this object when it is destroyed
	/// on the client that has authority over it.
	/// </summary>
	void OnDestroy()
	{
		// Cmd_Destroy is not sent again here if the object is already gone on the server, because
		// then netId is zero.
		if (hasAuthority && MonoBehaviourSingleton<NetManager>.exists && MonoBehaviourSingleton<NetManager>.instance.connected) 
		{	if (netId.Value > 0)
				Cmd_Destroy();
		}

		// Cleanup runs on every destroy, whether or not a command was sent.
		Cleanup();
	}

	/// <summary>
	/// Calls Destroy on this object for all clients.
	/// </summary>
	[Command]
	private void Cmd_Destroy()
	{	Rpc_Destroy();
		Destroy(gameObject);
	}

	/// <summary>
	/// Calls Destroy on this object for all clients.
	/// </summary>
	[ClientRpc] 
	private void Rpc_Destroy()
	{	Destroy(gameObject);
	}
}
