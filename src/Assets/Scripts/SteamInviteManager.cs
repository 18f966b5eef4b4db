/*
 * Brings Steam lobby invites into the game, whether they arrive as a launch argument or as a Steam
 * callback while running. Init registers the callback and scans the command line once. Either
 * source stores the lobby id in currentLobbyId, then calls _AcceptInvite. That method switches to
 * the "ACCEPT_ONLINE_INVITE" state only when Main has started and a connection is available.
 * Otherwise it sets a flag, and Update retries every frame until both are true.
 */
using UnityEngine;
using System;
using Steamworks;

/// <summary>
/// A component to receive game invites from steam, and either queue them to display,
/// or show them immediately. 
/// </summary>
public class SteamInviteManager : MonoBehaviourSingleton<SteamInviteManager>
{
    private const string COMMAND_LINE_LOBBY_ARG = "+connect_lobby";

    public CSteamID currentLobbyId;

    private bool    _initialized = false;
    private bool    _waitingToAcceptInvite = false;
    
    private Callback<GameLobbyJoinRequested_t>  _gameLobbyJoined;

    public void Init()
    {
        // Guards against a second registration and a second scan on repeated calls.
        if (!_initialized)
        {
            _initialized = true;

            _gameLobbyJoined = Callback<GameLobbyJoinRequested_t>.Create(_HandleLobbyJoinRequested);

            string[] args = Environment.GetCommandLineArgs();
            for (int i = 0; i < args.Length; ++i)
            {
                string arg = args[i];
                // Only the first "+connect_lobby" that has a following argument is used, because
                // of the break.
                if (arg == COMMAND_LINE_LOBBY_ARG && i + 1 < args.Length)
                {
                    // The next argument is parsed as the 64-bit Steam id of the lobby.
                    ulong lobbyId = Convert.ToUInt64(args[i + 1]);
                    currentLobbyId = new CSteamID(lobbyId);
                    if (currentLobbyId.IsValid() && currentLobbyId.IsLobby())
                    {
                        _AcceptInvite();
                    }

                    break;
                }
            }
        }
    }

    public override void Cleanup()
    {
        if (_gameLobbyJoined != null)
        {
            // Unregistering stops Steam from calling the handler on a torn-down instance.
            _gameLobbyJoined.Unregister();
            _gameLobbyJoined = null;
        }

        base.Cleanup();
    }

    public void Update()
    {
        if (_waitingToAcceptInvite)
        {
            _AcceptInvite();
        }
    }

    private void Start()
    {
        // Keeps the manager alive across scene loads, so a pending invite survives scene changes.
        DontDestroyOnLoad(this.gameObject);
    }

    private void _AcceptInvite()
    {
        if (Main.STARTED && ConnectionUtil.IsConnectionAvailable())
        {
            _waitingToAcceptInvite = false;
            StateManager.instance.ChangeState("ACCEPT_ONLINE_INVITE", null);
        }
        else
        {
            _waitingToAcceptInvite = true;
        }
    }

    private void _HandleLobbyJoinRequested(GameLobbyJoinRequested_t param)
    {
        // While the play-with-friends setting is off, invites are ignored and currentLobbyId is
        // left unchanged.
        if (Settings.game.playWithFriends)
        {
            currentLobbyId = param.m_steamIDLobby;
            _AcceptInvite();
        }
    }
}
