/*
 * Network message with a player, a string and a float; Deserialize reads the base fields, then the
 * string, then the float, in the same order that Serialize writes them.
 */
using UnityEngine.Networking;

public class PlayerStringFloatMessage : AbstractPlayerMessage
{
	public string stringValue;
	public float floatValue;
	
	public PlayerStringFloatMessage() {}
	
	public PlayerStringFloatMessage(NetPlayer playerIn, string stringValueIn, float floatValueIn) : base(playerIn)
	{
		stringValue = stringValueIn;
		floatValue = floatValueIn;
	}
	
	public override void Deserialize(NetworkReader reader)
	{
		base.Deserialize(reader);
		
		stringValue = reader.ReadString();
		floatValue = reader.ReadSingle();
	}
	
	public override void Serialize(NetworkWriter writer)
	{
		base.Serialize(writer);
		
		writer.Write(stringValue);
		writer.Write(floatValue);
	}
}
