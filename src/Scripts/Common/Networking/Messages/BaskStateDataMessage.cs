/*
 * Sends per-tower float values, the winners and a default-win flag, after the player net id from
 * the base class. Winners are exposed as controller id strings but stored and sent as packed net
 * ids: the setter maps ids to net ids when the message is built, and the getter maps them back on
 * read, so both ends rely on NetPlayer's id-to-net-id lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BaskStateDataMessage : AbstractPlayerMessage
{
    public float[] towerValues;
    public string[] winningControllerIds     // Single player can win multiple baskets
    {
        get
        {
            return _GetWinningControllerIds();
        }
        set
        {
            _SetWinningControllerIds(value);
        }
    }
    public bool defaultWin;

    /// <summary>
    /// Filled by the winningControllerIds setter or by Deserialize; it is the only winner state
    /// that goes on the wire.
    /// </summary>
    private uint[] _winningNetPlayerIds;

    public BaskStateDataMessage() {}
    /// <summary>
    /// Calls the parameterless base constructor, so playerNetId stays 0 unless player is set
    /// afterwards.
    /// </summary>
    public BaskStateDataMessage(float[] towerValuesIn, string[] winningControllerIdsIn, bool defaultWinIn)
    {
        towerValues = towerValuesIn;
        winningControllerIds = winningControllerIdsIn;
        defaultWin = defaultWinIn;
    }

    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);

        // Each array is sent as a packed count followed by its elements; for example, towerValues
        // {1.5, 2} goes out as count 2 and then two floats.
        uint count = reader.ReadPackedUInt32();

        towerValues = new float[count];
        for(int i = 0; i < count; i++)
        {
            towerValues[i] = reader.ReadSingle();
        }

        count = reader.ReadPackedUInt32();
        _winningNetPlayerIds = new uint[count];
        for(int i = 0; i < count; i++)
        {
            _winningNetPlayerIds[i] = reader.ReadPackedUInt32();
        }

        defaultWin = reader.ReadBoolean();
    }

    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);

        writer.WritePackedUInt32((uint)towerValues.Length);
        foreach(float towerValue in towerValues)
        {
            writer.Write(towerValue);
        }

        writer.WritePackedUInt32((uint)_winningNetPlayerIds.Length);
        foreach (uint winningNetPlayerId in _winningNetPlayerIds)
        {
            writer.WritePackedUInt32(winningNetPlayerId);
        }

        writer.Write(defaultWin);
    }

    private string[] _GetWinningControllerIds()
    {
        List<string> winningControllerIds = new List<string>();

        foreach (uint winningNetPlayerId in _winningNetPlayerIds)
        {
            winningControllerIds.Add(NetPlayer.GetPlayerIdByNetId(winningNetPlayerId));
        }

        return winningControllerIds.ToArray();
    }

    private void _SetWinningControllerIds(string[] value)
    {
        List<uint> winningNetPlayerIds = new List<uint>();
        for (int i = 0; i < value.Length; i++)
        {
            winningNetPlayerIds.Add(NetPlayer.GetNetIdByPlayerId(value[i]));
        }

        _winningNetPlayerIds = winningNetPlayerIds.ToArray();
    }
}
