/*
 * Timestamped player message with a string and a float; Serialize writes the base fields, then the
 * string, then the float, and Deserialize must read them in exactly that order or the fields will
 * be misread.
 */
using UnityEngine.Networking;

public class TimestampedPlayerStringFloatMessage : AbstractTimestampedPlayerMessage
{
	public string stringValue;
	public float floatValue;
	
	public TimestampedPlayerStringFloatMessage() {}
	
	public TimestampedPlayerStringFloatMessage(NetPlayer playerIn, float timestampIn, string stringValueIn, float floatValueIn) : base(playerIn, timestampIn)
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
