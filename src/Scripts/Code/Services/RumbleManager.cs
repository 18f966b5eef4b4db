/*
 * Keeps a rumble request list for each user and an id lookup. Starting or stopping a request,
 * unpausing, and a tick about every second while unpaused each recompute the user's strongest
 * big-motor and small-motor levels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RumbleManager:MonoBehaviourSingleton<RumbleManager>
{
	private int _rumbleId;
	
	private float _time;

	private Dictionary<IUser,List<RumbleStruct>> _rumblesPerUser;
	private Dictionary<int,RumbleStruct> _rumblesById;

	private bool _paused;

	private void Awake()
	{
		GameObject.DontDestroyOnLoad(gameObject); 

		_rumblesById=new Dictionary<int, RumbleManager.RumbleStruct>();
		_rumblesPerUser=new Dictionary<IUser, List<RumbleManager.RumbleStruct>>();
	}

	public override void Cleanup()
	{
		StopAllRumble();
	}

	public void StopAllRumble()
	{
		_rumblesById.Clear();

		foreach(IUser user in _rumblesPerUser.Keys)
		{
			_rumblesPerUser[user].Clear();

			_UpdateRumble(user);
		}
	}

	public int StartRumble(IUser user, int bigMotor, int smallMotor)
	{
		if (user == null) {
			Debug.LogWarning("No user passed. Can't rumble...");
			return 0;
		}

		// Pre-increment makes the first id 1, so the 0 returned for a null user never matches a
		// real rumble.
		int id=++_rumbleId;

		if(!_rumblesPerUser.ContainsKey(user))
		{
			_rumblesPerUser.Add(user,new List<RumbleStruct>());
		}

		RumbleStruct rumbleStruct=new RumbleStruct(user,bigMotor, smallMotor);
		
		_rumblesById.Add(id,rumbleStruct);
		_rumblesPerUser[user].Add(rumbleStruct);

		_UpdateRumble(user);

		return id;
	}

	public void StopRumble(int id)
	{
		if(_rumblesById.ContainsKey(id))
		{
			RumbleStruct rumbleStruct=_rumblesById[id];

			_rumblesById.Remove(id);
			
			// RumbleStruct is a class, so Remove matches by reference: two requests with equal
			// values stay separate.
			if(_rumblesPerUser[rumbleStruct.user].Contains(rumbleStruct))
			{
				_rumblesPerUser[rumbleStruct.user].Remove(rumbleStruct);
			}

			_UpdateRumble(rumbleStruct.user);
		}
	}

	//Handles pausing/unpausing
	public void Pause()
	{
		_paused=true;
	}

	public void UnPause()
	{
		_paused=false;

		foreach(IUser user in _rumblesPerUser.Keys)
		{
			_UpdateRumble(user);
		}
	}

	private void Update()
	{
		_time+=Time.deltaTime;

		// The one-second timer keeps running while paused. The first frame after UnPause can
		// refresh straight away, because UnPause already refreshed every user.
		if(_time>1f && !_paused)
		{
			_time=0;

			foreach(IUser user in _rumblesPerUser.Keys)
			{
				_UpdateRumble(user);
			}
		}
	}

	private void _UpdateRumble(IUser user)
	{
		int bigMotor=0;
		int smallMotor=0;

		// Takes the largest value for each motor across all active requests. For example, requests
		// (3,1) and (2,5) give big 3 and small 5; an empty list gives 0 and 0.
		foreach(RumbleStruct rumbleStruct in _rumblesPerUser[user])
		{
			bigMotor=Mathf.Max(bigMotor,rumbleStruct.bigMotor);
			smallMotor=Mathf.Max(smallMotor,rumbleStruct.smallMotor);
		}

	}

	private class RumbleStruct
	{
		public IUser user;
		public int bigMotor;
		public int smallMotor;

		public RumbleStruct(IUser userIn,int bigMotorIn,int smallMotorIn)
		{
			user=userIn;
			bigMotor=bigMotorIn;
			smallMotor=smallMotorIn;
		}
	}
}
