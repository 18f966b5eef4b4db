// Stand-in for UnityEngine audio (AudioSource, AudioClip, AudioListener): property holders; a clip counts as finished one frame after it starts.

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { }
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
        public float time { get; set; }
        public bool isPlaying { get { return m_Playing && !m_Paused && (loop || Engine.CurrentFrame <= m_PlayFrame); } }

        public void Play() { m_Playing = true; m_Paused = false; m_PlayFrame = Engine.CurrentFrame; time = 0f; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        internal static void ResetAll() { volume = 1f; pause = false; }
    }
}
