// Stand-in for UnityEngine.Networking.MessageBase, NetworkMessage and NetworkMessageDelegate (UNET).
namespace UnityEngine.Networking
{
	public abstract class MessageBase
	{
		// De-serialize the contents of the reader into this message
		public virtual void Deserialize(NetworkReader reader) { }

		// Serialize the contents of this message into the writer
		public virtual void Serialize(NetworkWriter writer) { }
	}

	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	/// <summary>A received message: its type, the connection it came on, a reader over its payload, the channel.</summary>
	public class NetworkMessage
	{
		public const int MaxMessageSize = (64 * 1024) - 1;

		public short msgType;
		public NetworkConnection conn;
		public NetworkReader reader;
		public int channelId;

		public static string Dump(byte[] payload, int sz)
		{
			System.Text.StringBuilder outStr = new System.Text.StringBuilder("[");
			for (int i = 0; i < sz; i++)
			{
				outStr.Append(payload[i]).Append(' ');
			}
			return outStr.Append(']').ToString();
		}

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg msg = new TMsg();
			msg.Deserialize(reader);
			return msg;
		}

		public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase
		{
			msg.Deserialize(reader);
		}
	}
}
