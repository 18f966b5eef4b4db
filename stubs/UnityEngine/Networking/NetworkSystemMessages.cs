// Stand-in for the UnityEngine.Networking.NetworkSystem messages (UNET's system messages, with UNET's serialization).
using System.Collections.Generic;

namespace UnityEngine.Networking.NetworkSystem
{
	public class StringMessage : MessageBase
	{
		public string value;

		public StringMessage() { }

		public StringMessage(string v)
		{
			value = v;
		}

		public override void Deserialize(NetworkReader reader)
		{
			value = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(value);
		}
	}

	public class IntegerMessage : MessageBase
	{
		public int value;

		public IntegerMessage() { }

		public IntegerMessage(int v)
		{
			value = v;
		}

		public override void Deserialize(NetworkReader reader)
		{
			value = (int)reader.ReadPackedUInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32((uint)value);
		}
	}

	public class EmptyMessage : MessageBase
	{
	}

	public class ErrorMessage : MessageBase
	{
		public int errorCode;

		public override void Deserialize(NetworkReader reader)
		{
			errorCode = reader.ReadUInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)errorCode);
		}
	}

	public class ReadyMessage : EmptyMessage
	{
	}

	public class NotReadyMessage : EmptyMessage
	{
	}

	public class AddPlayerMessage : MessageBase
	{
		public short playerControllerId;
		public int msgSize;
		public byte[] msgData;

		public override void Deserialize(NetworkReader reader)
		{
			playerControllerId = (short)reader.ReadUInt16();
			msgData = reader.ReadBytesAndSize();
			msgSize = msgData == null ? 0 : msgData.Length;
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)playerControllerId);
			writer.WriteBytesAndSize(msgData, msgSize);
		}
	}

	public class RemovePlayerMessage : MessageBase
	{
		public short playerControllerId;

		public override void Deserialize(NetworkReader reader)
		{
			playerControllerId = (short)reader.ReadUInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)playerControllerId);
		}
	}

	public class PeerAuthorityMessage : MessageBase
	{
		public int connectionId;
		public NetworkInstanceId netId;
		public bool authorityState;

		public override void Deserialize(NetworkReader reader)
		{
			connectionId = (int)reader.ReadPackedUInt32();
			netId = reader.ReadNetworkId();
			authorityState = reader.ReadBoolean();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32((uint)connectionId);
			writer.Write(netId);
			writer.Write(authorityState);
		}
	}

	public struct PeerInfoPlayer
	{
		public NetworkInstanceId netId;
		public short playerControllerId;
	}

	public class PeerInfoMessage : MessageBase
	{
		public int connectionId;
		public string address;
		public int port;
		public bool isHost;
		public bool isYou;
		public PeerInfoPlayer[] playerIds;

		public override void Deserialize(NetworkReader reader)
		{
			connectionId = (int)reader.ReadPackedUInt32();
			address = reader.ReadString();
			port = (int)reader.ReadPackedUInt32();
			isHost = reader.ReadBoolean();
			isYou = reader.ReadBoolean();

			uint numPlayers = reader.ReadPackedUInt32();
			if (numPlayers > 0)
			{
				List<PeerInfoPlayer> ids = new List<PeerInfoPlayer>();
				for (uint i = 0; i < numPlayers; i++)
				{
					PeerInfoPlayer info;
					info.netId = reader.ReadNetworkId();
					info.playerControllerId = (short)reader.ReadPackedUInt32();
					ids.Add(info);
				}
				playerIds = ids.ToArray();
			}
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32((uint)connectionId);
			writer.Write(address);
			writer.WritePackedUInt32((uint)port);
			writer.Write(isHost);
			writer.Write(isYou);
			if (playerIds == null)
			{
				writer.WritePackedUInt32(0);
			}
			else
			{
				writer.WritePackedUInt32((uint)playerIds.Length);
				for (int i = 0; i < playerIds.Length; i++)
				{
					writer.Write(playerIds[i].netId);
					writer.WritePackedUInt32((uint)playerIds[i].playerControllerId);
				}
			}
		}

		public override string ToString()
		{
			return "PeerInfo conn:" + connectionId + " addr:" + address + ":" + port + " host:" + isHost + " isYou:" + isYou;
		}
	}

	public class PeerListMessage : MessageBase
	{
		public PeerInfoMessage[] peers;
		public int oldServerConnectionId;

		public override void Deserialize(NetworkReader reader)
		{
			oldServerConnectionId = reader.ReadInt32();
			int numPeers = reader.ReadUInt16();
			peers = new PeerInfoMessage[numPeers];
			for (int i = 0; i < peers.Length; ++i)
			{
				PeerInfoMessage peerInfo = new PeerInfoMessage();
				peerInfo.Deserialize(reader);
				peers[i] = peerInfo;
			}
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(oldServerConnectionId);
			writer.Write((ushort)(peers == null ? 0 : peers.Length));
			if (peers == null) return;
			for (int i = 0; i < peers.Length; i++)
			{
				peers[i].Serialize(writer);
			}
		}
	}

	public class ReconnectMessage : MessageBase
	{
		public int oldConnectionId;
		public short playerControllerId;
		public NetworkInstanceId netId;
		public int msgSize;
		public byte[] msgData;

		public override void Deserialize(NetworkReader reader)
		{
			oldConnectionId = (int)reader.ReadPackedUInt32();
			playerControllerId = (short)reader.ReadPackedUInt32();
			netId = reader.ReadNetworkId();
			msgData = reader.ReadBytesAndSize();
			msgSize = msgData == null ? 0 : msgData.Length;
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32((uint)oldConnectionId);
			writer.WritePackedUInt32((uint)playerControllerId);
			writer.Write(netId);
			writer.WriteBytesAndSize(msgData, msgSize);
		}
	}

	// ---------- internal system messages used by the stand-in's server, client and scene ----------

	internal class ObjectSpawnMessage : MessageBase
	{
		public NetworkInstanceId netId;
		public NetworkHash128 assetId;
		public Vector3 position;
		public byte[] payload;
		public Quaternion rotation;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
			assetId = reader.ReadNetworkHash128();
			position = reader.ReadVector3();
			payload = reader.ReadBytesAndSize();
			rotation = reader.ReadQuaternion();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
			writer.Write(assetId);
			writer.Write(position);
			writer.WriteBytesFull(payload);
			writer.Write(rotation);
		}
	}

	internal class ObjectSpawnFinishedMessage : MessageBase
	{
		public uint state;

		public override void Deserialize(NetworkReader reader)
		{
			state = reader.ReadPackedUInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.WritePackedUInt32(state);
		}
	}

	internal class ObjectDestroyMessage : MessageBase
	{
		public NetworkInstanceId netId;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
		}
	}

	internal class OwnerMessage : MessageBase
	{
		public NetworkInstanceId netId;
		public short playerControllerId;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
			playerControllerId = (short)reader.ReadPackedUInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
			writer.WritePackedUInt32((uint)playerControllerId);
		}
	}

	internal class ClientAuthorityMessage : MessageBase
	{
		public NetworkInstanceId netId;
		public bool authority;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
			authority = reader.ReadBoolean();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
			writer.Write(authority);
		}
	}
}
