using UnityEngine;
using UnityEngine.Networking;

public class FloatMessage : MessageBase
{
    public float value;

    public FloatMessage() { }
    public FloatMessage(float valueIn)
    {
        value = valueIn;
    }

    /// <summary>
    /// The payload is a single float. It is read after whatever MessageBase reads, so both sides
    /// stay aligned.
    /// </summary>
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
