/*
 * Timestamped player message with one string, serialized after the base fields; the empty
 * constructor exists so a reader can create an instance before calling Deserialize.
 */
using UnityEngine.Networking;

public class TimestampedPlayerStringMessage : AbstractTimestampedPlayerMessage
{
	public string value;
	
	public TimestampedPlayerStringMessage() {}
	
	public TimestampedPlayerStringMessage(NetPlayer playerIn, float timestampIn, string valueIn) : base(playerIn, timestampIn)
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
