/*
 * Maps speech type and wizard id to sets of speech clips, with -1 as the shared fallback id.
 * RegisterSpeech fills the map and GetRandomSpeechAudio picks a random clip. If a wizard has no
 * set, the fallback is used; if that is missing too, null is returned with a warning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpeechAudioManager : Singleton<SpeechAudioManager>
{

    private Dictionary<string, Dictionary<int, SpeechAudioStruct[]>> _audioMap;
    
    public SpeechAudioManager()
    {
        _audioMap = new Dictionary<string, Dictionary<int, SpeechAudioStruct[]>>();
    }

    public void RegisterSpeech(string type, SpeechAudioStruct[] resources, int wizardId = -1)
    {
        if (!_audioMap.ContainsKey(type))
        {
            _audioMap.Add(type, new Dictionary<int, SpeechAudioStruct[]>());
        }

        // Registering the same wizard id twice for a type makes Dictionary.Add throw an
        // ArgumentException.
        _audioMap[type].Add(wizardId, resources);
    }

    public SpeechAudioStruct GetRandomSpeechAudio(string type, int wizardId)
    {
        if (!_audioMap.ContainsKey(type) || !_audioMap[type].ContainsKey(wizardId))
        {
            // Switches to the generic -1 set when this wizard has nothing registered for the type.
            wizardId = -1;
        }

        if (!_audioMap.ContainsKey(type) || !_audioMap[type].ContainsKey(wizardId))
        {
            Debug.LogWarning("Type: " + type + " or wizardId: " + wizardId + " not registered in SpeechAudioManager");
            return null;
        }

        SpeechAudioStruct[] audio = _audioMap[type][wizardId];
        // The array needs at least one entry, because Range(0, Length) returns 0 for an empty
        // array.
        return audio[UnityEngine.Random.Range(0, audio.Length)];
    }

}

public class SpeechAudioStruct
{
    public string resource;
    public float pitch;
    public float volume;

    public SpeechAudioStruct(string resourceIn = null, float volumeIn = 1f, float pitchIn = 1.13f)
    {
        resource = resourceIn;
        pitch = pitchIn;
        volume = volumeIn;
    }
}
