/*
 * Adds a 16-bit type code after the player net id written by the base class, so subclasses send
 * player, then type, then their own value.
 */
using UnityEngine.Networking;

public abstract class AbstractPlayerDataModelMessage : AbstractPlayerMessage
{
    public short type;
    
    public AbstractPlayerDataModelMessage() {}
    public AbstractPlayerDataModelMessage(NetPlayer playerIn, short typeIn) : base(playerIn)
    {
        type = typeIn;
    }
    
    public override void Deserialize(NetworkReader reader)
    {
        // Base fields come first; Serialize writes them in the same order, so any change must be
        // made in both methods.
        base.Deserialize(reader);
        
        type = reader.ReadInt16();
    }
    
    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        
        writer.Write(type);
    }
}
