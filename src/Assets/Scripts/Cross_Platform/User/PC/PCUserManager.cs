/*
 * Manages users on PC around one Steam-backed main user. Init creates that user and an id model
 * holding its id, then fills four slots: slot 0 holds the main user and slots 1 to 3 hold copies
 * of it. It raises userAdded for each slot in order and then raises initialize. Controller lookups
 * map a controller's position in the ControllerManager's used list to a slot. Most other queries
 * return fixed answers, treating every controller as connected and every user as online.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class PCUserManager : IUserManager, ICleanup
{
    public event Action initialize;
	public event Action< IUser > userAdded;
	public event Action< IUser > userRemoved;
    public event Action controllerDisconnect;
    public event Action returnToOS;

	private IUser _currentUser;
    private DataModelString _currentUserIdModel;

	private IUser[] _users;

    #region Getters

    public IUser currentUser
    {
        get
        {
            return _currentUser;
        }
    }

    public DataModelString currentUserIdModel
    {
        get
        {
            return _currentUserIdModel;
        }
    }

    public bool isSignedIn
    {
        get
        {
            // Sign-in is asked of Steam directly on each read, not taken from the stored users.
            return Steamworks.SteamUser.BLoggedOn();
        }
    }

    public bool isOnline
    {
        get
        {
            // @NOTE
            // Assume there is always an internet connection on PC
            return true;
        }
    }

    #endregion

    public void Init()
    {
		_currentUser = new PCSteamUser();
        _currentUserIdModel = new DataModelString();
        _currentUserIdModel.value = _currentUser.id;

		// The array length bounds GetUserByControllerId: a controller at list index 4 or higher
		// gets null. _users stays null until Init runs, so the lookup needs Init first.
		_users = new IUser[ 4 ];
		_users[ 0 ] = _currentUser;
		_OnUserAdded( _currentUser );

		for( int i = 1; i < _users.Length; i++ )
		{
			// Each copy shares the main user's id, username and save key.
			_users[ i ] = new PCSteamDummyUser( _currentUser as PCSteamUser );
			_OnUserAdded( _users[ i ] );
		}

        _OnInitialize();
    }

    public void Cleanup()
    {
    }

    public bool IsControllerConnected( string controllerId )
    {
        return true;
    }

	public IUser GetUserByControllerId( string controllerId )
    {
		List< string > controllerIds = MonoBehaviourSingleton<ControllerManager>.instance.usedControllers;
		if( controllerIds == null )
		{
			// Without a controller list, every controller id maps to the main user.
			return _currentUser;
		}

		// Example: with the used list [A, B], controller B gives slot 1, the first copy. An id not
		// in the list gives -1 and so returns null.
		int controllerSlot = controllerIds.IndexOf( controllerId );

		if( controllerSlot >= 0 && controllerSlot < _users.Length )
		{
            return _users[ controllerSlot ];
        }

		return( null );
    }

	public int GetControllerSlotByUser( IUser user )
    {
		// Every user reports slot 0, whichever slot actually holds it.
		return 0;
    }

    public IUser GetUserByUserID( string id )
    {
        // The id is ignored and the main user is always returned.
        return _currentUser;
    }

    public void Update()
    {
    }

    public bool HaveInternetConnection()
    {
        return true;
    }

    /// <returns>If online.</returns>
    public bool CheckUserOnline( IUser user )
    {
		return true;
    }

    /// <returns>If online.</returns>
    public bool CheckAllUsersOnline()
    {
		return true;
    }

    private void _OnInitialize()
    {
        if ( initialize != null )
        {
            initialize();
        }
    }

	private void _OnUserAdded( IUser user )
	{
		if( userAdded != null )
		{
			userAdded( user );
		}
	}

    private void _OnUserRemoved( IUser user )
    {
        if( userRemoved != null )
        {
            userRemoved( user );
        }
    }
}
