/*
 * Keeps the x/y position and z rotation of an object in step across the network. The server marks
 * the behaviour dirty when position or rotation changes, and a client with local authority sends
 * its own updates as a type 110 message, which HandleTransform accepts only from the owning
 * connection. Each update packs a timestamp, x, y and z angle into one 64-bit value. Receivers add
 * every update to a list of snapshots kept sorted by timestamp, and Update replays that list
 * _syncDelay seconds behind, blending between the two snapshots on either side of the playback
 * time. Init has to run first: it adds the starting snapshot and turns playback on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkTransformSyncer : NetworkBehaviour 
{
	////////////////////////////////////
	// Interface
	////////////////////////////////////

	public float movementTheshold = 0.001f;

	public float positionLerpRate = 15f;

	/// <summary>
	/// When the current position is farther than this from the newer snapshot, x and y take the
	/// older snapshot's values instead of blending.
	/// </summary>
	public float snapThreshold = 5;

	[SyncVar] 
	public bool syncRotation = true;

	public float rotationLerpRate = 15f;

	/// <summary>
	/// These flags let each axis and the rotation jump to the older snapshot instead of blending
	/// between snapshots.
	/// </summary>
	public bool interpolateHorizontal = true;
	public bool interpolateVertical = true;
	public bool interpolateRotation = true;

	////////////////////////////////////
	//
	////////////////////////////////////

	private const short TransformUpdateMsgType = 110;

	public bool isLocalObject;
	private float _lastClientSendTime;

	private float _sendInterval = 0.1f;

	private Vector3 _prevPosition;
	private Quaternion _prevRotation;

	private NetworkWriter _localTransformWriter;

	private Quaternion _targetRotation;
	private Vector3 _targetPosition;
	
	private bool _initialPositionSet;
	private bool _initialRotationSet;
	private Vector2 _lerpedPosition;

	private bool _initialized;
	private float _startTime;

	// Interpolation Stuff
	private List<TransformStruct> _transformStructs = new List<TransformStruct>();
	
	/// <summary>
	/// Playback runs 0.2 s behind, two send intervals, so a newer snapshot has usually arrived
	/// before it is needed.
	/// </summary>
	private float _syncDelay = 0.2f;

	// Network traffic minimizing variables
	FloatBitConverter			_timeStampConverter	= new FloatBitConverter(10, 10, 0.0f);
	FloatBitConverter			_xPosConverter			= new FloatBitConverter( 7, 9, -40);
	FloatBitConverter			_yPosConverter			= new FloatBitConverter(10, 9, -20);
	IntBitConverter					_rotationConverter	= new IntBitConverter(9, 0);
	/// <summary>
	/// Computed in Awake; decoding starts reading from this bit count.
	/// </summary>
	int									_totalBitSize;

	public float time
	{
		get{return Time.time - _startTime;}
	}

	/// <summary>
	/// For example, Time.time 10.5 with _startTime 10 gives 0.3, the point in time that received
	/// snapshots are compared with.
	/// </summary>
	public float interpolateTime
	{
		get{ return Time.time - _startTime - _syncDelay;}
	}

	Vector3 _cachedPosition;
	Quaternion _cachedRotation;

	private class TransformStruct
	{
		public Vector3 position;
		public Quaternion rotation;
		public float timeStamp;
	}

	void Awake()
	{	if (localPlayerAuthority)
			_localTransformWriter = new NetworkWriter();

		_totalBitSize = _timeStampConverter.bitSize + _xPosConverter.bitSize + _yPosConverter.bitSize + _rotationConverter.bitSize;
		// Init sets this again, so timestamps count from the later of the two calls.
		_startTime = Time.time;
	}

	public void Init()
	{
		if (_initialized)
			return;

		_targetPosition = transform.position;
		_targetRotation = transform.localRotation;

		_initialized = true;

		_startTime = Time.time;

		// Add initial TransformStruct
		TransformStruct trans = new TransformStruct();
		trans.position = transform.position;
		trans.rotation = transform.localRotation;
		// A snapshot at time 0 gives playback a starting point before any update arrives.
		trans.timeStamp = 0;
		_transformStructs.Add(trans);
		
		_transformStructs.Sort(_SortTransformStruct);
	}

	public static void HandleTransform(NetworkMessage netMsg)
	{
		NetworkInstanceId objectId = netMsg.reader.ReadNetworkId();
		GameObject entity = NetworkServer.FindLocalObject(objectId);
		if(entity == null) 
			return;
		NetworkTransformSyncer syncer = entity.GetComponent<NetworkTransformSyncer>();
		if(syncer == null) 
			return;
		if(!syncer.localPlayerAuthority) 
			return;
		if(netMsg.conn.clientOwnedObjects == null) 
			return;
		if(netMsg.conn.clientOwnedObjects.Contains(objectId)) 
			syncer._Deserialize(netMsg.reader, false);
	}
	
	void FixedUpdate()
	{
		if (isServer)
			FixedUpdateServer();
	}

	void FixedUpdateServer()
	{
		if (syncVarDirtyBits != 0)
			return;

		if (!NetworkServer.active)
			return;

		float posMag = (transform.position - _prevPosition).magnitude;
		if (posMag < movementTheshold)
		{	float rotMag = Quaternion.Angle(_prevRotation, transform.rotation);
			if (!syncRotation || rotMag < movementTheshold)
				return;
		}

		SetDirtyBit(1);
	}

	void Update()
	{
		if (!hasAuthority && _initialized)
		{
			if (isLocalObject) // will only be here when un-suspended
				return;
			_InterpolateTransform();
			return;
		}

		if (!localPlayerAuthority)
			return;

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

		_localTransformWriter.StartMessage(TransformUpdateMsgType);
		_localTransformWriter.Write(netId); 
		_Serialize(_localTransformWriter);

		_prevPosition = transform.position;
		_prevRotation = transform.rotation;

		_localTransformWriter.FinishMessage();
		ClientScene.readyConnection.SendWriter(_localTransformWriter, GetNetworkChannel());

		_lastClientSendTime = Time.time;
	}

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
		if (isServer && NetworkServer.localClientActive)
			return;

		if (!initialState)
		{
			if (reader.ReadPackedUInt32() == 0)
				return;
		}

		_Deserialize(reader, initialState);
	}

	bool _HasMoved()
	{
		float posMag = (transform.position - _prevPosition).magnitude;
		// This check uses a fixed tolerance of 0.00001 rather than movementTheshold.
		if (posMag > 0.00001f)
			return true;

		if (syncRotation)
		{
			posMag = Quaternion.Angle(transform.rotation, _prevRotation);
			if (posMag > 0.00001f)
				return true;
		}

		return posMag > 0.00001f;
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
		_cachedPosition = transform.position;
		_cachedRotation = transform.rotation;
	}
	public void OnResumeAuthority()
	{
		transform.position = _cachedPosition;
		transform.rotation = _cachedRotation;
	}

	public void ForceSend()
	{
		if (hasAuthority)
			_SendTransform();
	}

	void _Serialize(NetworkWriter writer)
	{
		float timeStamp = Time.time - _startTime;
		float xPos = transform.position.x;
		float yPos = transform.position.y;
		// Only the z angle is sent, cut to whole degrees, so 45.7 becomes 45.
		int zRot = (int)transform.rotation.eulerAngles.z;
		
		ulong packedValue = 0;
		// Each converter writes at currentBit and passes back the next free bit position.
		int currentBit = 0;
		
		_timeStampConverter.ConvertToBits(timeStamp, packedValue, out packedValue, currentBit, out currentBit);
		_xPosConverter.ConvertToBits(xPos, packedValue, out packedValue, currentBit, out currentBit);
		_yPosConverter.ConvertToBits(yPos, packedValue, out packedValue, currentBit, out currentBit);
		_rotationConverter.ConvertToBits(zRot, packedValue, out packedValue, currentBit, out currentBit);
		
		// The value is written packed, so smaller numbers take fewer bytes.
		writer.WritePackedUInt64(packedValue);

		_prevPosition = transform.position;
		_prevRotation = transform.rotation;
	}

	void _Deserialize(NetworkReader reader, bool initialState)
	{
		// if we are the owner, then just eat this
		if (hasAuthority)
		{	reader.ReadPackedUInt64();
			return;
		}

		ulong packedValue = reader.ReadPackedUInt64();
		
		// The values are read back in reverse order, starting from the top of the packed bits.
		int currentBit = _totalBitSize;
		int zRot = _rotationConverter.ConvertToInt(packedValue, out packedValue, currentBit, out currentBit);
		float yPos = _yPosConverter.ConvertToFloat(packedValue, out packedValue, currentBit, out currentBit);
		float xPos = _xPosConverter.ConvertToFloat(packedValue, out packedValue, currentBit, out currentBit);
		float timeStamp = _timeStampConverter.ConvertToFloat(packedValue, out packedValue, currentBit, out currentBit);

		// z is always 0: only the x/y plane is synced.
		_targetPosition = new Vector3(xPos, yPos, 0);
		_targetRotation = Quaternion.Euler(new Vector3(0, 0, zRot));

		TransformStruct trans = new TransformStruct();
		trans.position = _targetPosition;
		trans.rotation = _targetRotation;
		trans.timeStamp = timeStamp;
		_transformStructs.Add(trans);

		// Sorting keeps the snapshots in timestamp order even when updates arrive out of order.
		_transformStructs.Sort(_SortTransformStruct);
	}

	void _InterpolateTransform()
	{
		float listenerOffset = interpolateTime;

		// get the next transform in older and rightmost transform
		TransformStruct older = null;
		int cnt = _transformStructs.Count;
		int currentIndex = 0;
		// Searches from the newest entry for the last snapshot before the playback time. With
		// timestamps 0, 0.1, 0.2 and 0.3 and a playback time of 0.25, older is at index 2 and
		// newer is the one at 0.3.
		for (int i = cnt - 1; i >= 0; i--)
		{
			if (_transformStructs[i].timeStamp < listenerOffset)
			{
				older = _transformStructs[i];

				currentIndex = i;

				break;
			}
		}
		
		TransformStruct newer = null;
		for (int i = currentIndex; i < cnt; i++)
		{
			if (_transformStructs[i].timeStamp >= listenerOffset)
			{
				newer = _transformStructs[i];
				
				break;
			}
		}
		
		// remove structs that we no longer need
		for (int i = 0; i < currentIndex - 1; i ++)
		{
			// This runs currentIndex - 1 times, dropping the oldest entries but keeping one entry
			// before older; with older at index 2, one entry is removed.
			_transformStructs.RemoveAt(0);
		}

		// Interpolate between the two transform structs
		if (older != null && newer != null)
		{
			
			// interpolation factor
			float lerpArea = (float)(newer.timeStamp - older.timeStamp);
			float actualTime = (float)(listenerOffset - older.timeStamp);
			// In the example above, (0.25 - 0.2) / (0.3 - 0.2) gives 0.5, halfway between the two
			// snapshots.
			float lerpRate = actualTime / lerpArea;
			// Distance from where the object is now to the newer snapshot, compared with
			// snapThreshold.
			float magnitude = (transform.position - newer.position).magnitude;
			
			_lerpedPosition = Vector3.Lerp(older.position, newer.position, lerpRate);

			if (!interpolateHorizontal || !_initialPositionSet || magnitude > snapThreshold)
				_lerpedPosition.x = older.position.x;
			if (!interpolateVertical || !_initialPositionSet || magnitude > snapThreshold)
				_lerpedPosition.y = older.position.y;
			
			transform.position = _lerpedPosition;
			
			_initialPositionSet = true;
			
			if (syncRotation)
			{
				if (interpolateRotation && _initialRotationSet)
				{
					// LerpAngle takes the shorter way round, so 350 to 10 at 0.5 gives 360, which
					// is 0.
					float lerpedRotation = Mathf.LerpAngle(older.rotation.eulerAngles.z, newer.rotation.eulerAngles.z, lerpRate);
					transform.rotation = Quaternion.Euler(0, 0, lerpedRotation);
				}
				else
				{	transform.rotation = older.rotation;
				}
				_initialRotationSet = true;
			}
		}

		// No newer snapshot, snap to latest snapshot still
		else
		if (older != null)
		{
			// With no newer snapshot the object holds at the latest one; if no snapshot is older
			// than the playback time, the transform is left unchanged.
			transform.position = older.position;
			transform.rotation = older.rotation;
		}
	}

	/// <summary>
	/// Sorts in ascending timestamp order, which the searches in _InterpolateTransform depend on.
	/// </summary>
	int _SortTransformStruct(TransformStruct a, TransformStruct b)
	{
		return a.timeStamp.CompareTo(b.timeStamp);
	}
}
