/*
 * Pairs a player, sent as its packed net id, with one float; unlike the data model messages it has
 * no type code, so the float follows the net id directly.
 */
using UnityEngine.Networking;

public class PlayerFloatMessage : AbstractPlayerMessage
{
    public float value;
    
    public PlayerFloatMessage() {}
    public PlayerFloatMessage(NetPlayer playerIn, float valueIn) : base(playerIn)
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
