/*
 * Finds, creates and leaves matches through Unity's matchmaking service. FindMatch pages through
 * listings until a match fits the requested space, world and type, then joins it and connects
 * through _netConnectionManager. CreateMatch advertises a four-slot match and starts a host. World
 * and type are sent both as match attributes and as suffixes on the match name, and listings
 * rebuild the attributes from the name. The NetworkMatch component is created on first use and
 * destroyed on Disconnect.
 */
using System;
using System.Net;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Types;
using UnityEngine.SceneManagement;

public class UnityMatchMaker : AbstractMatchMaker
{
    /// <summary>
    /// Page size for every ListMatches request, including the follow-up page requests.
    /// </summary>
    private const int _NUMBER_OF_MATCHES_PER_LISTING = 20;
    // Set to the Unity Multiplayer app id of the project.
    private const int _APP_ID = 0;
    /// <summary>
    /// Attribute keys for world and game mode; they are also written into the match name and parsed
    /// back from it when matches are listed.
    /// </summary>
    private const string _WORLD = "World";
    private const string _TYPE = "Type";

    /// <summary>
    /// Created on demand by _GetNetworkMatch and parented under NetManager's transform;
    /// _DestroyNetworkMatch sets it back to null.
    /// </summary>
    private NetworkMatch _internalNetworkMatch;

    /// <summary>
    /// Set when a join or create succeeds and cleared on Disconnect; its networkId names the match
    /// to destroy or drop.
    /// </summary>
    private MatchInfo _matchInfo;
    public MatchInfo matchInfo { get { return _matchInfo; } }
    private NetworkMatch _networkMatch { get { return _GetNetworkMatch(); } }

    /// <summary>
    /// Search criteria saved by FindMatch for _HandleMatchesListed, which runs later for each page.
    /// </summary>
    private int _targetMatchSpace;
    private string _targetWorld;
    private string _targetType;

    private int _lastStartPageNumber;

    /// <summary>
    /// These flags block a second FindMatch or CreateMatch while a request is in flight; Disconnect
    /// resets both.
    /// </summary>
    private bool _searching;
    private bool _creating;

    public UnityMatchMaker()
    {
        // Stores the app id as a string in PlayerPrefs under CloudNetworkingId each time an
        // instance is made.
        PlayerPrefs.SetString("CloudNetworkingId", _APP_ID.ToString());
    }

	public override void Cleanup()
	{
		if(_networkMatch != null && _matchInfo != null && _matchInfo.networkId != NetworkID.Invalid)
		{
			_networkMatch.DestroyMatch(_matchInfo.networkId, _HandleMatchDestroyed);
		}
	}

    /// <summary>
    /// A call made while a search is running is ignored. The search starts at page 0 with no name
    /// filter, and the fitting test happens in _HandleMatchesListed.
    /// </summary>
    public override void FindMatch(bool regional = true, int targetMatchSpace = 1, string selectedWorld = null, string selectedType = null, int eloScore = 0, int eloSearchRange = 0)
    {
		if(_searching)
		{
			return;
		}

		_targetMatchSpace = targetMatchSpace;
        _targetWorld = selectedWorld;
        _targetType = selectedType;

        _searching = true;
        _ListMatches(0, _NUMBER_OF_MATCHES_PER_LISTING, string.Empty);
    }

    public override void CreateMatch(string gameName, string world, string type, int eloScore, bool privateMatch)
    {
		if(_creating)
		{
			return;
		}

        Debug.Log("Creating Match for world: " + world + " type: " + type);

        // The match name is the network environment setting, so FindMatch finds only matches
        // created under the same environment.
        string matchName = Settings.game.networkEnvironment;

        // ConvertToInt returns -1 for an unknown name, which aborts with an exception before any
        // request is sent or _creating is set.
        int worldKey = WorldType.ConvertToInt(world);
        if (worldKey == -1)
        {
            throw new System.Exception("World " + world + " not found in WorldType constant names! Make sure all constant names are identical to their values!");
        }

        int typeKey = GameModeType.ConvertToInt(type);
        if (typeKey == -1)
        {
            throw new System.Exception("Type " + type + " not found in GameModeType constant names! Make sure all constant names are identical to their values!");
        }

        CreateMatchRequest createMatchRequest = new CreateMatchRequest();
        createMatchRequest.name = matchName;
        // Fixed at four slots; FindMatch accepts a match only when currentSize plus the requested
        // space fits within maxSize.
        createMatchRequest.size = 4;
        createMatchRequest.advertise = true;
        createMatchRequest.password = string.Empty;
        createMatchRequest.matchAttributes = new Dictionary<string, long>()
        {
            { _WORLD, worldKey },
            { _TYPE, typeKey }
        };

        // Appends each attribute to the name; for example, a base name N with world key 2 and type
        // key 1 gains |World:2 and |Type:1, which _HandleMatchesListed splits back out.
        foreach (string matchAttributeKey in createMatchRequest.matchAttributes.Keys)
        {
            createMatchRequest.name += "|" + matchAttributeKey + ":" + Convert.ToString(createMatchRequest.matchAttributes[matchAttributeKey]);
        }

        _creating = true;
        _networkMatch.CreateMatch(createMatchRequest, _HandleMatchCreated);
    }

    /// <summary>
    /// A host destroys its match, while a client only drops its own connection to it. Either way
    /// _matchInfo is cleared before the service replies, and the NetworkMatch component is
    /// destroyed.
    /// </summary>
    public override void Disconnect()
    {
        if (_networkMatch != null)
        {
            if(_matchInfo != null && _matchInfo.networkId != NetworkID.Invalid)
            {
                if (NetworkServer.active)
                {
                    _networkMatch.DestroyMatch(_matchInfo.networkId, _HandleMatchDestroyed);
                }
                else
                {
                    _networkMatch.DropConnection(_matchInfo.networkId, _matchInfo.nodeId, _HandleMatchConnectionDropped);
                }

                _matchInfo = null;
            }

            _DestroyNetworkMatch();
        }


        _searching = false;
        _creating = false;
    }

    public override EndPoint GetPeerEndPoint(PeerInfoMessage peer)
    {
        return base.GetPeerEndPoint(peer);
    }

    /// <summary>
    /// Records the requested page first, so _HandleMatchesListed can ask for the page after it.
    /// </summary>
    private void _ListMatches(int startPageNumber = 0, int resultPageSize = _NUMBER_OF_MATCHES_PER_LISTING, string matchNameFilter = "")
    {
        _lastStartPageNumber = startPageNumber;

        _networkMatch.ListMatches(startPageNumber, resultPageSize, matchNameFilter, _HandleMatchesListed);
    }

    private void _JoinMatch(MatchDesc match)
    {
        Debug.Log("Joining Match " + match);
        _networkMatch.JoinMatch(match.networkId, string.Empty, _HandleMatchJoined);

        _searching = false;
    }

    private void _CreateNetworkMatch()
    {
        // Creates the NetworkMatch as its own object through WBTools and stores it first, so the
        // _networkMatch reads that follow act on this new component.
        _internalNetworkMatch = WBTools.CreateMonoBehaviourObject<NetworkMatch>();
        _networkMatch.SetProgramAppID((AppID)_APP_ID);
        _networkMatch.transform.parent = NetManager.instance.transform;
    }

    private void _DestroyNetworkMatch()
    {
        // Destroy takes effect at the end of the frame, so CancelInvoke and StopAllCoroutines
        // after it still act on the live component.
        UnityEngine.Object.Destroy(_internalNetworkMatch.gameObject);
        _internalNetworkMatch.CancelInvoke();
        _internalNetworkMatch.StopAllCoroutines();
        _internalNetworkMatch = null;
    }

    private void _HandleMatchesListed(ListMatchResponse listMatchResponse)
    {
        string matchName = Settings.game.networkEnvironment;

        if (listMatchResponse.success)
        {
            // A page with no matches ends the search with _OnNoMatchFound. A non-empty page with
            // no fitting match requests the next page, so the search walks pages until a match
            // fits or an empty page returns.
            if (listMatchResponse.matches != null && listMatchResponse.matches.Count > 0)
            {
                foreach(var match in listMatchResponse.matches)
                {
                    // Parses attributes back out of the name: "N|World:2|Type:1" gives base name N
                    // with World=2 and Type=1. A segment without a colon or with a non-numeric
                    // value throws, and a key already in matchAttributes makes Add throw.
                    string name = match.name;
                    string[] keyPairsArray = name.Split('|');
                    name = keyPairsArray[0];

                    for (int i = 1; i < keyPairsArray.Length; i++)
                    {
                        string[] keyValueArray = keyPairsArray[i].Split(':');

                        string key = keyValueArray[0];
                        long value = Convert.ToInt64(keyValueArray[1]);

                        if (match.matchAttributes == null)
                        {
                            match.matchAttributes = new Dictionary<string, long>();
                        }
                        match.matchAttributes.Add(key, value);
                    }

                    // A match fits when its base name equals this environment's name and has room;
                    // for example, currentSize 3 with targetMatchSpace 1 fits maxSize 4, but
                    // targetMatchSpace 2 does not.
                    if (name == matchName && match.currentSize + _targetMatchSpace <= match.maxSize)
                    {
                        // A null or "ANY" target world or type matches everything; otherwise the
                        // match must hold that attribute with the key ConvertToInt gives for the
                        // target.
                        if (
                            (_targetWorld == null || _targetWorld == "ANY")
                            ||
                            (match.matchAttributes.ContainsKey(_WORLD) && match.matchAttributes[_WORLD] == WorldType.ConvertToInt(_targetWorld))
                            )
                        {
                            if (
                                (_targetType == null || _targetType == "ANY")
                                ||
                                (match.matchAttributes.ContainsKey(_TYPE) && match.matchAttributes[_TYPE] == GameModeType.ConvertToInt(_targetType))
                                )
                            {
                                _JoinMatch(match);
                                _searching = false;
                                return;
                            }
                        }
                    }
                }

                _ListMatches(_lastStartPageNumber + 1, _NUMBER_OF_MATCHES_PER_LISTING, string.Empty);
            }
            else
            {
                _searching = false;
                _OnNoMatchFound();
            }
        }
        else
        {
            // A failed listing ends the search and is reported through _OnError rather than
            // _OnNoMatchFound.
            Debug.LogError("Listing of matches failed:\n" + listMatchResponse.extendedInfo);
            _searching = false;
            _OnError();
        }
    }

    private void _HandleMatchJoined(JoinMatchResponse joinMatchResponse)
    {
        if (_networkMatch == null)
        {
            return;
        }

        // On success, the access token is stored only when none is stored yet for this network id;
        // then MatchInfo is built and passed to Connect before _OnJoin is raised.
        if (joinMatchResponse.success)
        {
            if (Utility.GetAccessTokenForNetwork(joinMatchResponse.networkId) == null)
            {
                Utility.SetAccessTokenForNetwork(joinMatchResponse.networkId, new NetworkAccessToken(joinMatchResponse.accessTokenString));
            }

            _matchInfo = new MatchInfo(joinMatchResponse);
            _netConnectionManager.Connect(matchInfo);

            _OnJoin();
        }
        else
        {
            Debug.LogWarning("Joining match failed:\n" + joinMatchResponse.extendedInfo);
            _OnDisconnect();
        }
    }

    private void _HandleMatchCreated(CreateMatchResponse createMatchResponse)
    {
        if (_networkMatch == null)
        {
            return;
        }

        // Cleared before the success check, so a failed create also lets CreateMatch run again.
        _creating = false;

        if (createMatchResponse.success)
        {
            if (Utility.GetAccessTokenForNetwork(createMatchResponse.networkId) == null)
            {
                Utility.SetAccessTokenForNetwork(createMatchResponse.networkId, new NetworkAccessToken(createMatchResponse.accessTokenString));
            }

            _matchInfo = new MatchInfo(createMatchResponse);
            _netConnectionManager.StartHost(matchInfo);

            _OnCreate();
        }
        else
        {
            Debug.LogWarning("Creating match failed:\n" + createMatchResponse.extendedInfo);
            _OnDisconnect();
        }
    }

    private void _HandleMatchDestroyed(Response destroyMatchResponse)
    {
        if (destroyMatchResponse.success)
        {
            Debug.Log("Destroyed match!");
        }
        else
        {
            Debug.Log("Destroying match failed:\n" + destroyMatchResponse.extendedInfo);
        }
    }

    private void _HandleMatchConnectionDropped(BasicResponse response)
    {
        Debug.Log("Cancel success: " + response.success);
    }

    /// <summary>
    /// Creates the component on first use, or again after _DestroyNetworkMatch has cleared it, then
    /// returns it.
    /// </summary>
    private NetworkMatch _GetNetworkMatch()
    {
        if (_internalNetworkMatch == null)
        {
            _CreateNetworkMatch();
        }

        return _internalNetworkMatch;
    }
}
