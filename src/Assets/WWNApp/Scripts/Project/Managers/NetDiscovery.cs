/*
 * Wraps Unity's NetworkDiscovery so each received broadcast is re-raised as the receiveBroadcast
 * event with sender address and payload, and keeps its object alive across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class NetDiscovery : NetworkDiscovery
{
    public event Action<string, string> receiveBroadcast;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void _OnReceiveBroadCast(string fromAddress, string data)
    {
        if (receiveBroadcast != null)
        {
            receiveBroadcast(fromAddress, data);
        }
    }

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        _OnReceiveBroadCast(fromAddress, data);
    }
}
