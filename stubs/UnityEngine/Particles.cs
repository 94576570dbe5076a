// Stand-in for Unity's particle systems (Unity engine), new and legacy: nothing is simulated; play state,
// emitted counts and module values are kept.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) : this() { this.constant = constant; constantMin = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { constant = max; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) : this() { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public class MainModule
        {
            public float duration { get; set; } = 5f;
            public bool loop { get; set; } = true;
            public MinMaxCurve startLifetime { get; set; } = 5f;
            public MinMaxCurve startSpeed { get; set; } = 5f;
            public MinMaxCurve startSize { get; set; } = 1f;
            public MinMaxGradient startColor { get; set; } = Color.white;
            public float simulationSpeed { get; set; } = 1f;
            public int maxParticles { get; set; } = 1000;
            public bool playOnAwake { get; set; } = true;
        }

        public class EmissionModule
        {
            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverTime { get; set; } = 10f;
            public MinMaxCurve rate { get { return rateOverTime; } set { rateOverTime = value; } }
        }

        public class ShapeModule
        {
            public bool enabled { get; set; } = true;
            public float radius { get; set; } = 1f;
            public float angle { get; set; } = 25f;
        }

        [NonSerialized] MainModule m_Main = new MainModule();
        [NonSerialized] EmissionModule m_Emission = new EmissionModule();
        [NonSerialized] ShapeModule m_Shape = new ShapeModule();
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] int m_Count;

        public MainModule main { get { return m_Main; } }
        public EmissionModule emission { get { return m_Emission; } }
        public ShapeModule shape { get { return m_Shape; } }
        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        public bool isEmitting { get { return m_Playing; } }
        public bool IsAlive() { return m_Playing || m_Count > 0; }
        /// <summary>
        /// withChildren is ignored, so child systems are not checked.
        /// </summary>
        public bool IsAlive(bool withChildren) { return IsAlive(); }
        public int particleCount { get { return m_Count; } }
        public float duration { get { return m_Main.duration; } }
        public bool loop { get { return m_Main.loop; } set { m_Main.loop = value; } }
        public bool playOnAwake { get { return m_Main.playOnAwake; } set { m_Main.playOnAwake = value; } }
        public float startLifetime { get { return m_Main.startLifetime.constant; } set { m_Main.startLifetime = value; } }
        public float startSpeed { get { return m_Main.startSpeed.constant; } set { m_Main.startSpeed = value; } }
        public float startSize { get { return m_Main.startSize.constant; } set { m_Main.startSize = value; } }
        public Color startColor { get { return m_Main.startColor.color; } set { m_Main.startColor = value; } }
        public float emissionRate { get { return m_Emission.rateOverTime.constant; } set { m_Emission.rateOverTime = value; } }
        public bool enableEmission { get { return m_Emission.enabled; } set { m_Emission.enabled = value; } }
        public float time { get; set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; m_Paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) Clear(withChildren); }
        public void Pause() { Pause(true); }
        /// <summary>
        /// withChildren is ignored, so child systems keep playing, unlike Unity, which pauses them
        /// too.
        /// </summary>
        public void Pause(bool withChildren) { m_Playing = false; m_Paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_Count = 0; if (withChildren) ForChildren(p => p.Clear(false)); }
        /// <summary>
        /// Particles never expire because nothing is simulated, so the count only grows until
        /// Clear, capped at maxParticles: with 1000 as the cap and 995 particles, Emit(10) gives
        /// 1000.
        /// </summary>
        public void Emit(int count) { m_Count = Math.Min(m_Main.maxParticles, m_Count + count); }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { Emit(1); }
        /// <summary>
        /// Does nothing, so time and particleCount stay as they were, where Unity fast-forwards the
        /// system by t.
        /// </summary>
        public void Simulate(float t) { }

        void ForChildren(Action<ParticleSystem> a)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p);
        }

        internal override void EngineAwake() { if (m_Main.playOnAwake) m_Playing = true; }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Legacy particle emitter.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public bool enabled { get; set; } = true;
        [NonSerialized] int m_Count;
        public int particleCount { get { return m_Count; } }
        /// <summary>
        /// Always adds minEmission truncated (50.7 gives 50) and ignores maxEmission, where Unity
        /// emits a random count between the two.
        /// </summary>
        public void Emit() { m_Count += (int)minEmission; }
        public void Emit(int count) { m_Count += count; }
        public void ClearParticles() { m_Count = 0; }
    }

    public class EllipsoidParticleEmitter : ParticleEmitter
    {
        public Vector3 ellipsoid { get; set; } = Vector3.one;
        public float minEmitterRange { get; set; }
    }
}
