/*
 * Timestamped player message with one float, written after the base player and timestamp fields
 * and read back in that same position.
 */
using UnityEngine.Networking;

public class TimestampedPlayerFloatMessage : AbstractTimestampedPlayerMessage
{
	public float value;
	
	public TimestampedPlayerFloatMessage() {}
	
	public TimestampedPlayerFloatMessage(NetPlayer playerIn, float timestampIn, float valueIn) : base(playerIn, timestampIn)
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
