/*
 * Pairs a player and a 16-bit type code with one float, appended after the packed net id and type
 * written by the base classes, and read back in that same order.
 */
using UnityEngine.Networking;

public class PlayerDataModelFloatMessage : AbstractPlayerDataModelMessage
{
    public float value;
    
    public PlayerDataModelFloatMessage() {}
    public PlayerDataModelFloatMessage(NetPlayer playerIn, short typeIn, float valueIn) : base(playerIn, typeIn)
    {
        value = valueIn;
    }
    
    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        
        value = reader.ReadSingle();
    }
    
    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        
        writer.Write(value);
    }
}
