/*
 * Pairs a player and a 16-bit type code with one 32-bit int, written after the base fields;
 * ReadInt32 matches the int overload of Write.
 */
using UnityEngine.Networking;

public class PlayerDataModelIntMessage : AbstractPlayerDataModelMessage
{
    public int value;
    
    public PlayerDataModelIntMessage() {}
    public PlayerDataModelIntMessage(NetPlayer playerIn, short typeIn, int valueIn) : base(playerIn, typeIn)
    {
        value = valueIn;
    }
    
    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        
        value = reader.ReadInt32();
    }
    
    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        
        writer.Write(value);
    }
}
