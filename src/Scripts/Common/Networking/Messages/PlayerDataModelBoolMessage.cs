/*
 * Pairs a player and a 16-bit type code with one bool, written after the base fields and read back
 * in that same position.
 */
using UnityEngine.Networking;

public class PlayerDataModelBoolMessage : AbstractPlayerDataModelMessage
{
    public bool value;
    
    public PlayerDataModelBoolMessage() {}
    public PlayerDataModelBoolMessage(NetPlayer playerIn, short typeIn, bool valueIn) : base(playerIn, typeIn)
    {
        value = valueIn;
    }
    
    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        
        value = reader.ReadBoolean();
    }
    
    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        
        writer.Write(value);
    }
}
