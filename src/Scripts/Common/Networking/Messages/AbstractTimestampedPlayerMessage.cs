/*
 * Carries a player, as its packed network instance id, plus a float timestamp. It repeats the
 * player handling of AbstractPlayerMessage but derives straight from MessageBase, so it cannot be
 * used where that type is expected.
 */
using UnityEngine;
using UnityEngine.Networking;

public abstract class AbstractTimestampedPlayerMessage : MessageBase
{
    public float timestamp;
    
    public AbstractTimestampedPlayerMessage() {}
    public AbstractTimestampedPlayerMessage(NetPlayer playerIn, float timestampIn)
    {
        player = playerIn;
        timestamp = timestampIn;
    }
    
    public NetPlayer player
    {
        get
        {
            return NetPlayer.GetPlayerByNetId(playerNetId);
        }
        set
        {
            _SetPlayer(value);
        }
    }
    
    public uint playerNetId { get; private set; }
    
    /// <summary>
    /// Reads in the order Serialize writes: packed net id, then the 4-byte timestamp.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        playerNetId = reader.ReadPackedUInt32();
        timestamp = reader.ReadSingle();
    }
    
    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32(playerNetId);
        writer.Write(timestamp);
    }
    
    /// <summary>
    /// A live net id of 0 is replaced by the cached id for the player's id; if that is also 0, 0 is
    /// stored and a warning is logged.
    /// </summary>
    private void _SetPlayer(NetPlayer value)
    {
        uint netId = 0;

        if (value != null)
        {
            netId = value.netId.Value;

            if (netId == 0)
            {
                netId = NetPlayer.GetCachedNetIdByPlayerId(value.id);
            }
        }

        if (netId == 0)
        {
            Debug.LogWarning(this + ".playerNetId set to 0, which may cause issues on the receiving end.");
        }

        playerNetId = netId;
    }
}
