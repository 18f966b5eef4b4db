/*
 * Base for users. It exposes the id, username and save key through virtual hooks that subclasses
 * override, and it saves and loads data in PlayerPrefs under that key. Save and Load each try up
 * to three times. When every attempt fails, they open a localized error popup instead of letting
 * the exception escape. The popup removes its own handler and is cleaned up when closed.
 */
using System;
using UnityEngine;
using Utils;

public class BaseUser : IUser
{
	private const int _MAX_SAVE_DATA_TRIES = 3;

	public event Action<IUser> change;

	protected MessagePopup _errorPopup;

	/// <summary>
	/// Nothing shown here assigns _name, so name returns whatever a subclass sets.
	/// </summary>
	protected string _name;

	public string id
	{
		get
		{
			return _GetId();
		}
	}

	public string name
	{
		get
		{
			return _name;
		}
	}

	public string username
	{
		get
		{
			return _GetUsername();
		}
	}

	public GameStats gameStats
	{
		get;
		set;
	}

	public BaseUser()
	{
		gameStats = new GameStats();
	}

	protected void _CleanupErrorPopup()
	{
		if( _errorPopup != null )
		{
			_errorPopup.close -= _HandleErrorPopupClosed;
			_errorPopup.Cleanup();
			_errorPopup = null;
		}
	}

    public virtual void Save( object saveData )
    {
		int i = 0;
		try
		{
			while( true )
			{
				try
				{
					// The counter goes up before each try, so the third failure sees i equal to 3.
					i++;
					
        			SaveDataUtil.SaveToPlayerPrefs( _GetUniqueSaveID(), saveData );
					
					break;
				}
				catch( Exception e )
				{
					// Failures before the limit are swallowed and the loop retries straight away.
					// The exception thrown at the limit leaves the loop through the outer catch.
					if( i == _MAX_SAVE_DATA_TRIES )
					{
						throw( new Exception( "Max tries for loading reached" ) );
					}
				}
			}
		}
		catch( Exception e )
		{
			_errorPopup = new MessagePopup( LanguageManager.Gets( "POPUP_ERROR_SAVE_GAME_TITLE" ), LanguageManager.Gets( "POPUP_ERROR_SAVE_GAME_MESSAGE" ) );
			_errorPopup.close += _HandleErrorPopupClosed;
			_errorPopup.Open();
			Debug.LogWarning( "Something went wrong saving data" );
		}
    }

    public virtual object Load()
    {
        object data = null;
		
		int i = 0;
		try
		{
			while( true )
			{
				try
				{
					i++;
					
					data = SaveDataUtil.LoadFromPlayerPrefs( _GetUniqueSaveID() );
					
					break;
				}
				catch( Exception e )
				{
					if( i == _MAX_SAVE_DATA_TRIES )
					{
						// On the last failed load the stored prefs for this key are reset before
						// giving up. data is still null here.
						SaveDataUtil.ResetPlayerPrefs( _GetUniqueSaveID() );
						throw( new Exception( "Max tries for loading reached" ) );
					}
				}
			}
		}
		catch( Exception e )
		{
			_errorPopup = new MessagePopup( LanguageManager.Gets( "POPUP_ERROR_LOAD_GAME_TITLE" ), LanguageManager.Gets( "POPUP_ERROR_LOAD_GAME_MESSAGE" ) );
			_errorPopup.close += _HandleErrorPopupClosed;
			_errorPopup.Open();
			Debug.LogWarning( "Something went wrong loading data" );
		}

        // This is null when every load attempt failed.
        return( data );
    }

	protected void _OnChange()
	{
		if( change != null )
		{
			change( this );
		}
	}

	/// <summary>
	/// The base key is empty; PCSteamUser and PCSteamDummyUser override it with the Steam id.
	/// </summary>
	protected virtual string _GetUniqueSaveID()
    {
		return( string.Empty );
    }

	/// <summary>
	/// Closing the popup detaches this handler, calls the popup's Cleanup and clears the field.
	/// </summary>
	protected void _HandleErrorPopupClosed( BasePopup obj )
	{
		_CleanupErrorPopup();
	}

	protected virtual string _GetId()
    {
		return( null );
    }

    protected virtual string _GetUsername()
    {
		return( null );
    }
}
