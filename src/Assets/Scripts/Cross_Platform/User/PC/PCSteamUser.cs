/*
 * Builds the local Steam user. When Steam is initialized, the constructor reads the Steam id,
 * stores its numeric value as text for the id, reads the persona name and then requests the
 * current stats. If that request fails, it logs a warning and opens a localized offline popup;
 * BaseUser's close handler cleans that popup up. Without Steam all three fields keep their default
 * values.
 */
using Steamworks;
using UnityEngine;
using Utils;

public class PCSteamUser : BaseUser
{
	private const string NOT_FOUND = "NOT_FOUND";


	private string _id;
	private string _username;
	private CSteamID _steamId;


	public PCSteamUser()
	{
		if( SteamManager.Initialized )
		{
			_steamId = SteamUser.GetSteamID();
			// Example: a numeric Steam id of 76561 becomes the id string "76561".
			_id = _steamId.m_SteamID.ToString();
			_username = SteamFriends.GetPersonaName();
            
            if( !SteamUserStats.RequestCurrentStats() )
            {
                Debug.LogWarning( "User is not online. Achievements will not be registered until the game has been restarted with an internet connection" );

                // Detaches and cleans up any earlier popup before replacing it, so only one close
                // handler stays attached.
                _CleanupErrorPopup();
                _errorPopup = new MessagePopup( Singleton<LanguageManager>.instance.GetById( "STEAM_USER_OFFLINE_ERROR_POPUP_TITLE" ),
                                                Singleton<LanguageManager>.instance.GetById( "STEAM_USER_OFFLINE_ERROR_POPUP_MESSAGE" ), false );
				_errorPopup.close += _HandleErrorPopupClosed;
				_errorPopup.Open();
            }
		}
	}

    public override string ToString()
	{
		return "Steam User::" + _id;
    }

	#region Getters

	public string avatar
    {
        get
        {
			return string.Empty;
        }
    }

	public CSteamID steamId
    {
        get
        {
			return _steamId;
        }
    }

    protected override string _GetUniqueSaveID()
    {
        return _steamId.ToString();
    }

	protected override string _GetId()
	{
		return _id;
    }

    protected override string _GetUsername()
    {
		return _username;
    }

	#endregion
}
