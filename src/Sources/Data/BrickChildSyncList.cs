/*
 * Network sync list for BrickChildStruct items. Each item is written as resourceName,
 * matchRotation, setMaterial and read back in that same order, so the two methods must change
 * together.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sync list for syncing brick choices between server and clients.
/// </summary>
public class BrickChildSyncList : SyncListStruct<BrickChildStruct>
{
    public override void SerializeItem(NetworkWriter writer, BrickChildStruct item)
    {
        writer.Write(item.resourceName);
        writer.Write(item.matchRotation);
        writer.Write(item.setMaterial);
    }
    public override BrickChildStruct DeserializeItem(NetworkReader reader)
    {
        return new BrickChildStruct
        {
            resourceName = reader.ReadString(),
            matchRotation = reader.ReadBoolean(),
            setMaterial = reader.ReadBoolean()
        };
    }
}
