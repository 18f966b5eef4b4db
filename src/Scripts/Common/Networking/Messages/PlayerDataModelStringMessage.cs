/*
 * Pairs a player and a 16-bit type code with one string, written after the base fields with the
 * writer's string overload and read back with ReadString in the same position.
 */
using UnityEngine.Networking;

public class PlayerDataModelStringMessage : AbstractPlayerDataModelMessage
{
    public string value;
    
    public PlayerDataModelStringMessage() {}
    public PlayerDataModelStringMessage(NetPlayer playerIn, short typeIn, string valueIn) : base(playerIn, typeIn)
    {
        value = valueIn;
    }
    
    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        
        value = reader.ReadString();
    }
    
    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        
        writer.Write(value);
    }
}
