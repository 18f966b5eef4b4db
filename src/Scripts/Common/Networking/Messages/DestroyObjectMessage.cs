using UnityEngine;
using UnityEngine.Networking;

public class DestroyObjectMessage : MessageBase
{
    public NetworkInstanceId netId;

    public DestroyObjectMessage() { }
    public DestroyObjectMessage(NetworkInstanceId netIdIn)
    {
        netId = netIdIn;
    }

    /// <summary>
    /// Only the network instance id is on the wire, in both directions.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        netId = reader.ReadNetworkId();
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(netId);
    }
}
