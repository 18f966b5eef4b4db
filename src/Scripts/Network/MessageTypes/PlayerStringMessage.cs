/*
 * Player message with one string; the empty constructor lets a reader create an instance that
 * Deserialize then fills in the order Serialize wrote.
 */
using UnityEngine.Networking;

public class PlayerStringMessage : AbstractPlayerMessage
{
	public string value;
	
	public PlayerStringMessage() {}
	
	public PlayerStringMessage(NetPlayer playerIn, string valueIn) : base(playerIn)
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
