// Stand-in for UnityEngine audio (AudioSource, AudioClip, AudioListener): property holders; a clip counts as finished one frame after it starts.
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

    public sealed class AudioClip : Object
    {
        public AudioClip() { }

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 2;
        public int frequency { get; private set; } = 44100;
        public bool preloadAudioData { get { return true; } }
        public bool loadInBackground { get { return false; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        [Obsolete] public bool isReadyToPlay { get { return true; } }

        float[] m_Data;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[Math.Max(0, lengthSamples * channels)] };
        }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Data == null || data == null) return false;
            Array.Copy(m_Data, Math.Min(offsetSamples, m_Data.Length), data, 0, Math.Min(data.Length, Math.Max(0, m_Data.Length - offsetSamples)));
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data == null || data == null) return false;
            Array.Copy(data, 0, m_Data, Math.Min(offsetSamples, m_Data.Length), Math.Min(data.Length, Math.Max(0, m_Data.Length - offsetSamples)));
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        int m_PlayFrame = -1;
        bool m_Playing;
        bool m_Paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public int timeSamples { get; set; }
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

        // Looping sources keep playing until stopped; others finish one frame after they started.
        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && (loop || Engine.CurrentFrame <= m_PlayFrame); }
        }
        public bool isVirtual { get { return false; } }

        public void Play() { m_Playing = true; m_Paused = false; m_PlayFrame = Engine.CurrentFrame; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayScheduled(double time) { Play(); }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public void SetScheduledEndTime(double time) { }
        public void SetScheduledStartTime(double time) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        public void GetOutputData(float[] samples, int channel) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
    }

    public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        internal static void ResetAll() { volume = 1f; pause = false; }
        public static void GetOutputData(float[] samples, int channel) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
    }
}
