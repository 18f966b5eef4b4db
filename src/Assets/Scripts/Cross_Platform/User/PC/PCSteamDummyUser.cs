/*
 * A secondary user that copies the id, username and Steam id of a given PCSteamUser when it is
 * built. It then reports the same identity as that user without calling Steam itself.
 */
using Steamworks;
using UnityEngine;

public class PCSteamDummyUser : BaseUser
{
	private string _id;
	private string _username;
	private CSteamID _steamId;


	public PCSteamDummyUser( PCSteamUser mainSteamUser )
	{
        _id = mainSteamUser.id;
		_username = mainSteamUser.username;
		_steamId = mainSteamUser.steamId;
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

    /// <summary>
    /// This is the same key the copied main user returns, so saves from either user go to one slot.
    /// </summary>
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
