// Stand-in for Unity's audio (Unity engine): nothing is played; what is asked to play is recorded.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float time { get; set; }
        public int priority { get; set; } = 128;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StopAt;
        /// <summary>The clip last played, one-shots included.</summary>
        [NonSerialized] public AudioClip lastPlayed;

        public bool isPlaying { get { return m_Playing && (loop || Time.time < m_StopAt); } }

        internal override void EngineEnable() { if (playOnAwake && clip != null && !m_Playing) Play(); }

        public void Play() { Begin(clip); }
        /// <summary>
        /// The delay is ignored here and in PlayDelayed, so play starts at once, whereas Unity
        /// waits before starting.
        /// </summary>
        public void Play(ulong delay) { Begin(clip); }
        public void PlayDelayed(float delay) { Begin(clip); }
        public void PlayOneShot(AudioClip c) { lastPlayed = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastPlayed = c; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = clip != null; }
        void Begin(AudioClip c)
        {
            if (c == null) return;
            lastPlayed = c;
            m_Playing = true;
            m_StopAt = Time.time + c.length / Mathf.Max(0.01f, Mathf.Abs(pitch));
        }

        /// <summary>
        /// Does nothing, where Unity spawns a temporary source to play the clip at that spot.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and returns true, whereas Unity returns false for a name the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
        /// <summary>
        /// Always empty, unlike Unity, which returns the groups matching the path.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }
    }

    public class AudioMixerGroup : Object
    {
        AudioMixer m_Mixer;
        /// <summary>The mixer the group belongs to: a group always has one (a blank mixer unless set).</summary>
        public AudioMixer audioMixer { get { return m_Mixer ?? (m_Mixer = new AudioMixer { name = name }); } set { m_Mixer = value; } }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
