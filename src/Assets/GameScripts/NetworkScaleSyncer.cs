/*
 * Keeps an object's local scale in step across the network. On the server, FixedUpdate marks the
 * behaviour dirty once the scale has moved at least movementTheshold from the last serialized
 * value, and OnSerialize then writes a flag plus the scale to clients. A client with local player
 * authority instead sends its scale itself, at most once per send interval, as a message of type
 * 113 that HandleScale reads on the server after checking that the sender owns the object.
 * Instances without authority keep the received scale as a target and move toward it in Update,
 * but only after Init has run.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkScaleSyncer : NetworkBehaviour 
{
	////////////////////////////////////
	// Interface
	////////////////////////////////////

	public float movementTheshold = 0.001f;

	////////////////////////////////////
	//
	////////////////////////////////////

	private const short ScaleUpdateMsgType = 113;

	/// <summary>
	/// When false, _Interpolate jumps straight to the target scale; it is changed through
	/// SetInterpolation, a command, then an RPC that the owner ignores.
	/// </summary>
	private bool _interpolate = true;
	/// <summary>
	/// Set in OnStartAuthority and never cleared here, so Update stops interpolating this instance
	/// even after it loses authority.
	/// </summary>
	public bool isLocalObject;
	private float _lastClientSendTime;

	private float _sendInterval = 0.1f;

	private Vector3 _prevScale;

	private NetworkWriter _localTransformWriter;

	private Vector3 _targetScale;
	
	private bool _initialScaleSet;
	private Vector2 _lerpedScale;

	private bool _initialized;

	private Vector3 _cachedScale;

	/// <summary>
	/// Only objects that can have local authority send through _SendTransform, so only they get a
	/// writer.
	/// </summary>
	void Awake()
	{	if (localPlayerAuthority)
			_localTransformWriter = new NetworkWriter();
	}

	public void Init()
	{
		// Later calls leave the first target in place.
		if (_initialized)
			return;

		_targetScale = transform.localScale;

		_initialized = true;
	}

	/// <summary>
	/// The message holds the netId and then the scale, and it is applied only when the sending
	/// connection owns that object.
	/// </summary>
	public static void HandleScale(NetworkMessage netMsg)
	{
		NetworkInstanceId objectId = netMsg.reader.ReadNetworkId();
		GameObject entity = NetworkServer.FindLocalObject(objectId);
		if(entity == null) 
			return;
		NetworkScaleSyncer syncer = entity.GetComponent<NetworkScaleSyncer>();
		if(syncer == null) 
			return;
		if(!syncer.localPlayerAuthority) 
			return;
		if(netMsg.conn.clientOwnedObjects == null) 
			return;
		if(netMsg.conn.clientOwnedObjects.Contains(objectId)) 
		{
			syncer._Deserialize(netMsg.reader, false);
		}
	}

	[Command]
	private void Cmd_SetInterpolation(bool value)
	{	_interpolate = value;
		Rpc_SetInterpolation(value);
	}

	[ClientRpc]
	private void Rpc_SetInterpolation(bool value)
	{	if (!hasAuthority)
			_interpolate = value;
	}

	public void SetInterpolation(bool value)
	{ 	if (hasAuthority && NetManager.instance.connected)
			Cmd_SetInterpolation(value);
	}

	void FixedUpdate()
	{
		if (isServer)
			FixedUpdateServer();
	}

	void FixedUpdateServer()
	{
		// While a change is still waiting to be sent, the dirty bit is not set again.
		if (syncVarDirtyBits != 0)
			return;

		if (!NetworkServer.active)
			return;

		var scaleMag = (transform.localScale - _prevScale).magnitude;
		if (scaleMag < movementTheshold)
			return;

		// _Serialize updates _prevScale, so the threshold is measured against the last scale that
		// was sent.
		SetDirtyBit(1);
	}

	void Update()
	{
		// Objects that are not owned only follow updates and never send.
		if (!hasAuthority && _initialized)
		{
			if (isLocalObject) // will only be here when un-suspended
				return;
			_Interpolate();
			return;
		}

		if (!localPlayerAuthority)
			return;

		// On a host the server side already syncs through OnSerialize, so only remote clients send
		// the custom message.
		if (NetworkServer.active)
			return;

		if (!ClientScene.ready)
			return;

		if (Time.time - _lastClientSendTime > GetNetworkSendInterval())
			_SendTransform();
	}

	[ClientAttribute] // VERY IMPORTANT!! might save your life
	void _SendTransform()
	{
		if (!_HasMoved())
			return;

		if(ClientScene.readyConnection == null)
			return;

		if(netId.Value == 0)
			return;

		_localTransformWriter.StartMessage(ScaleUpdateMsgType);
		_localTransformWriter.Write(netId); 
		_Serialize(_localTransformWriter);

		_prevScale = transform.localScale;

		_localTransformWriter.FinishMessage();
		ClientScene.readyConnection.SendWriter(_localTransformWriter, GetNetworkChannel());

		_lastClientSendTime = Time.time;
	}

	/// <summary>
	/// Delta updates start with a packed 0 or 1 that OnDeserialize checks before reading; the
	/// initial state has no such flag.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool initialState)
	{
		if (!initialState)
		{
			if (syncVarDirtyBits == 0)
			{
				writer.WritePackedUInt32((uint)0);
				return false;
			}

			writer.WritePackedUInt32((uint)1);
		}

		_Serialize(writer);

		return true;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		// On a host the server and its local client share this object, whose scale is already
		// current.
		if (isServer && NetworkServer.localClientActive)
			return;

		if (!initialState)
		{
			if (reader.ReadPackedUInt32() == 0)
				return;
		}

		_Deserialize(reader, initialState);
	}

	/// <summary>
	/// For example, going from (1,1,1) to (1.0005,1,1) gives 0.0005, below 0.001, so nothing is
	/// sent.
	/// </summary>
	bool _HasMoved()
	{
		var scaleMag = (transform.localScale - _prevScale).magnitude;

		return scaleMag >= movementTheshold;
	}

	public override int  GetNetworkChannel()
	{
		return 1;
	}

	public override float GetNetworkSendInterval()
	{
		return _sendInterval;
	}

	public override void OnStartAuthority()
	{
		isLocalObject = true;
	}

	public void OnSuspendAuthority()
	{
		_cachedScale = transform.localScale;
	}
	public void OnResumeAuthority()
	{
		transform.localScale = _cachedScale;
	}

	public void ForceSend()
	{
		if (hasAuthority)
			_SendTransform();
	}

	/// <summary>
	/// The owner also updates its target, so interpolation does not pull it back to an old scale if
	/// it loses authority.
	/// </summary>
	void _Serialize(NetworkWriter writer)
	{
		writer.Write(transform.localScale);

		_prevScale = transform.localScale;

		// if we're the owner, then update destination as well
		if (hasAuthority) 
			_targetScale = transform.localScale;
	}

	void _Deserialize(NetworkReader reader, bool initialState)
	{
		// if we are the owner, then just eat this
		if (hasAuthority)
		{
			// The vector is read even when it is discarded, which keeps the reader at the right
			// position.
			reader.ReadVector3();
			return;
		}

		_targetScale = reader.ReadVector3();
	}

	void _Interpolate()
	{
		// The factor is deltaTime divided by the 0.1 interval: at 60 fps that is about 0.167 of
		// the remaining gap each frame.
		_lerpedScale = Vector2.Lerp(transform.localScale, _targetScale, Time.deltaTime * 1/GetNetworkSendInterval());

		// The first call, or any call with interpolation off, jumps to the target.
		if (!_interpolate || !_initialScaleSet)
		{
			_lerpedScale = _targetScale;
		}

		transform.localScale = _lerpedScale;

		_initialScaleSet = true;
	}
}
