// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (Unity engine): settings kept, no particles; a non-looping system finishes one frame after Play.
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public float cameraVelocityScale { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public float minParticleSize { get; set; }
        public float sortingFudge { get; set; }
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
        public Vector3 pivot { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;
        bool m_Emitting;
        int m_PlayFrame = -1;

        // Settings (the main module reads and writes these).
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal bool m_PlayOnAwake = true;
        internal MinMaxCurve m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartRotation = 0f, m_StartDelay = 0f, m_GravityModifier = 0f;
        internal MinMaxGradient m_StartColor = Color.white;
        internal float m_SimulationSpeed = 1f;
        internal int m_MaxParticles = 1000;
        internal ParticleSystemSimulationSpace m_SimulationSpace;
        internal ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_RateOverTime = 10f;
        internal int m_Count;

        public bool isPlaying { get { return m_Playing && !m_Paused && (m_Loop || Engine.CurrentFrame <= m_PlayFrame); } }
        public bool isEmitting { get { return isPlaying && m_Emitting; } }
        public bool isStopped { get { return !isPlaying && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public int particleCount { get { return isPlaying ? m_Count : 0; } }
        public float time { get; set; }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        [Obsolete] public float duration { get { return m_Duration; } }
        [Obsolete] public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        [Obsolete] public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        [Obsolete] public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
        [Obsolete] public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
        [Obsolete] public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
        [Obsolete] public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        [Obsolete] public float startDelay { get { return m_StartDelay.constant; } set { m_StartDelay = value; } }
        [Obsolete] public float startRotation { get { return m_StartRotation.constant; } set { m_StartRotation = value; } }
        [Obsolete] public float gravityModifier { get { return m_GravityModifier.constant; } set { m_GravityModifier = value; } }
        [Obsolete] public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }
        [Obsolete] public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }
        [Obsolete] public float emissionRate { get { return m_RateOverTime.constant; } set { m_RateOverTime = value; } }
        [Obsolete] public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
        [Obsolete] public ParticleSystemSimulationSpace simulationSpace { get { return m_SimulationSpace; } set { m_SimulationSpace = value; } }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            m_Playing = true; m_Paused = false; m_Emitting = true; m_PlayFrame = Engine.CurrentFrame;
            if (withChildren) ForChildren(p => p.Play(false));
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            m_Playing = false; m_Paused = false; m_Emitting = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) m_Count = 0;
            if (withChildren) ForChildren(p => p.Stop(false, stopBehavior));
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { m_Paused = true; if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_Count = 0; if (withChildren) ForChildren(p => p.Clear(false)); }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return isPlaying; }
        public void Emit(int count) { m_Count = Math.Min(m_MaxParticles, m_Count + Math.Max(0, count)); }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }

        void ForChildren(Action<ParticleSystem> a)
        {
            if (m_GameObject == null) return;
            foreach (ParticleSystem p in m_GameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) a(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem m_PS;
            internal MainModule(ParticleSystem ps) { m_PS = ps; }
            public float duration { get { return m_PS.m_Duration; } set { m_PS.m_Duration = value; } }
            public bool loop { get { return m_PS.m_Loop; } set { m_PS.m_Loop = value; } }
            public bool playOnAwake { get { return m_PS.m_PlayOnAwake; } set { m_PS.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_PS.m_StartLifetime; } set { m_PS.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_PS.m_StartSpeed; } set { m_PS.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return m_PS.m_StartSize; } set { m_PS.m_StartSize = value; } }
            public MinMaxCurve startRotation { get { return m_PS.m_StartRotation; } set { m_PS.m_StartRotation = value; } }
            public MinMaxCurve startDelay { get { return m_PS.m_StartDelay; } set { m_PS.m_StartDelay = value; } }
            public MinMaxCurve gravityModifier { get { return m_PS.m_GravityModifier; } set { m_PS.m_GravityModifier = value; } }
            public MinMaxGradient startColor { get { return m_PS.m_StartColor; } set { m_PS.m_StartColor = value; } }
            public float simulationSpeed { get { return m_PS.m_SimulationSpeed; } set { m_PS.m_SimulationSpeed = value; } }
            public int maxParticles { get { return m_PS.m_MaxParticles; } set { m_PS.m_MaxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_PS.m_SimulationSpace; } set { m_PS.m_SimulationSpace = value; } }
            public ParticleSystemScalingMode scalingMode { get { return m_PS.m_ScalingMode; } set { m_PS.m_ScalingMode = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_PS;
            internal EmissionModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get { return m_PS.m_EmissionEnabled; } set { m_PS.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_PS.m_RateOverTime; } set { m_PS.m_RateOverTime = value; } }
            [Obsolete] public MinMaxCurve rate { get { return m_PS.m_RateOverTime; } set { m_PS.m_RateOverTime = value; } }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
            public float Evaluate(float time) { return mode == ParticleSystemCurveMode.Curve && curve != null ? curve.Evaluate(time) * curveMultiplier : constant; }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; color = max; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public Color Evaluate(float time) { return mode == ParticleSystemGradientMode.Gradient && gradient != null ? gradient.Evaluate(time) : color; }
        }
    }
}
