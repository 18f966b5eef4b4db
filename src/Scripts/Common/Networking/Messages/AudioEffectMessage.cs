/*
 * Sends a sound by name with volume, delay and pitch; Deserialize reads the string and then the
 * three floats in the same order Serialize writes them.
 */
using UnityEngine;
using UnityEngine.Networking;

public class AudioEffectMessage : MessageBase
{
    public string audioName;
    public float volume;
    public float delay;
    public float pitch;

    public AudioEffectMessage() {}
    public AudioEffectMessage(string audioNameIn, float volumeIn, float delayIn, float pitchIn)
    {
        audioName = audioNameIn;
        volume = volumeIn;
        delay = delayIn;
        pitch = pitchIn;
    }

    public override void Deserialize(NetworkReader reader)
    {
        audioName = reader.ReadString();
        volume = reader.ReadSingle();
        delay = reader.ReadSingle();
        pitch = reader.ReadSingle();
    }

    /// <summary>
    /// Nothing marks field boundaries, so any change to the order or count here needs the same
    /// change in Deserialize.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(audioName);
        writer.Write(volume);
        writer.Write(delay);
        writer.Write(pitch);
    }
}
