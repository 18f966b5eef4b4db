// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (Unity engine): settings kept, no particles.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;
        bool m_Emitting;
        int m_PlayFrame = -1;

        // Settings (settable from a prefab).
        internal float m_Duration = 5f;
        internal bool m_Loop = true;

        [Obsolete] public float duration { get { return m_Duration; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            m_Playing = true; m_Paused = false; m_Emitting = true; m_PlayFrame = Engine.CurrentFrame;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        void ForChildren(Action<ParticleSystem> a)
        {
            if (m_GameObject == null) return;
            foreach (ParticleSystem p in m_GameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) a(p);
        }
    }
}
