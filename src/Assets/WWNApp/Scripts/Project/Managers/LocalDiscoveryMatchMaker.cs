/*
 * Finds or hosts a match on the local network using UDP broadcast discovery. The constructor
 * creates and configures a NetDiscovery object. FindMatch listens as a client, CreateMatch starts
 * hosting and broadcasting, and the first broadcast heard stores the sender's address. Update must
 * be called each tick: it connects to that stored address or, once the search timeout passes,
 * reports that no match was found. A NetConnectionManager has to be set through
 * SetNetConnectionManager before Update connects or CreateMatch runs.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class LocalDiscoveryMatchMaker : AbstractMatchMaker, IUpdatable
{
    private const int _BROADCAST_PORT_START = 27897;
    private const int _BROADCAST_KEY = 2212;
    private const int _BROADCAST_VERSION = 1;
    private const int _BROADCAST_INTERVAL = 1000;

    /// <summary>
    /// Seconds a search may run, measured against Time.time, before noMatchFound is raised.
    /// </summary>
    private const float _SEARCH_TIMEOUT = 3;

    private NetDiscovery _networkDiscovery;
    private NetworkClient _networkClient;

    private bool _searching;
    private float _startSearchTime;

    /// <summary>
    /// Address of the first host heard; empty means Update has nothing pending to connect to.
    /// </summary>
    private string _connectAddress = string.Empty;

    public LocalDiscoveryMatchMaker()
    {
        _networkDiscovery = WBTools.CreateMonoBehaviourObject<NetDiscovery>();
        _networkDiscovery.name = "Network Discovery";
        _networkDiscovery.broadcastPort = _BROADCAST_PORT_START;
        // The key is offset by the index of "RELEASE" among SettingsProfile's constant names, so
        // clients and hosts only hear each other when they agree on that index; IndexOf gives -1
        // when the name is absent.
        _networkDiscovery.broadcastKey = _BROADCAST_KEY + Array.IndexOf(ReflectionUtil.GetConstantNames(typeof(SettingsProfile)), "RELEASE");
        _networkDiscovery.broadcastVersion = _BROADCAST_VERSION;
        _networkDiscovery.broadcastInterval = _BROADCAST_INTERVAL;
        _networkDiscovery.useNetworkManager = false;
        _networkDiscovery.showGUI = false;
        _networkDiscovery.Initialize();
    }

    public override void Cleanup()
    {
        if (_networkDiscovery != null)
        {
            _networkDiscovery.receiveBroadcast -= _HandleBroadcastReceived;

            if (_networkDiscovery.running)
            {
                _networkDiscovery.StopBroadcast();
            }
        }
    }

    public void Update()
    {
        if (_searching)
        {
            // Example: a search started at 10.0 times out on the first Update after 13.0.
            if (Time.time > _startSearchTime + _SEARCH_TIMEOUT)
            {
                _searching = false;
                _networkDiscovery.receiveBroadcast -= _HandleBroadcastReceived;
                _OnNoMatchFound();
            }
        }

        // The connect happens here on the next Update, not inside the broadcast callback, which
        // only stores the address.
        if (!string.IsNullOrEmpty(_connectAddress))
        {
            _netConnectionManager.Connect(_connectAddress);
            _connectAddress = string.Empty;
        }
    }

    public override void FindMatch(bool regional = true, int targetMatchSpace = 1, string selectedWorld = null, string selectedType = null, int eloScore = 0, int eloSearchRange = 0)
    {
        Debug.Log("Find match...");

        if (_networkDiscovery.running)
        {
            _networkDiscovery.StopBroadcast();
            // Clearing earlier results keeps a restarted search from reusing hosts heard before.
            _networkDiscovery.broadcastsReceived.Clear();
        }

        _searching = true;
        _startSearchTime = Time.time;

        // Subscribing before StartAsClient ensures the first broadcast reaches the handler.
        _networkDiscovery.receiveBroadcast += _HandleBroadcastReceived;
        _networkDiscovery.StartAsClient();
    }

    public override void CreateMatch(string gameName, string world, string type, int eloScore, bool privateMatch)
    {
        Debug.Log("Create match...");

        if (_networkDiscovery.running)
        {
            _networkDiscovery.StopBroadcast();
        }

        _searching = false;
        _netConnectionManager.StartHost();
        _networkDiscovery.StartAsServer();

        _OnCreate();
    }

    public override void Disconnect()
    {
        if ((_networkDiscovery != null) && (_networkDiscovery.running))
        {
            _networkDiscovery.StopBroadcast();
        }
    }

    private void _HandleBroadcastReceived(string fromAddress, string data)
    {
        Debug.Log("_HandleBroadcastReceived " + fromAddress + " " + data);

        // Only the first broadcast is used: the search flag is cleared and the handler
        // unsubscribes, so later hosts are ignored.
        _searching = false;

        if (_networkDiscovery.running)
        {
            _networkDiscovery.StopBroadcast();
        }

        _networkDiscovery.receiveBroadcast -= _HandleBroadcastReceived;

        _connectAddress = fromAddress;

        _OnJoin();
    }
}
