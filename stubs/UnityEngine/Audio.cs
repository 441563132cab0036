// Stand-in for Unity's audio: sources, clips, the listener, the audio settings and the mixer with its groups
// and snapshots. Nothing sounds: a source plays its clip for the clip's length on the unscaled clock, a mixer's
// exposed parameters read back what was set and its snapshot is the one last transitioned to.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public static class AudioSettings
    {
        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);

        // No audio device is there to change.
        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged { add { } remove { } }

        // The audio clock: seconds on the unscaled game clock.
        public static double dspTime { get { return Time.unscaledTime; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        private double m_startTime = -1.0;
        private float m_time;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public AudioMixerGroup outputAudioMixerGroup;

        // Seconds into the clip: counted from the start while playing, as set while stopped.
        public float time
        {
            get
            {
                if (m_startTime < 0.0 || clip == null) { return m_time; }
                float played = m_time + (float)Math.Max(0.0, AudioSettings.dspTime - m_startTime) * Mathf.Abs(pitch);
                return loop && clip.length > 0f ? played % clip.length : Mathf.Min(played, clip.length);
            }
            set
            {
                m_time = value;
                if (m_startTime >= 0.0) { m_startTime = AudioSettings.dspTime; }
            }
        }

        public bool isPlaying
        {
            get
            {
                if (m_startTime < 0.0 || clip == null || AudioSettings.dspTime < m_startTime) { return false; }
                return loop || m_time + (AudioSettings.dspTime - m_startTime) * Mathf.Abs(pitch) < clip.length;
            }
        }

        public void Play() { PlayScheduled(AudioSettings.dspTime); }

        // Starts from the time held while stopped; a source that was playing starts over.
        public void PlayScheduled(double time)
        {
            if (m_startTime >= 0.0) { m_time = 0f; }
            m_startTime = time;
        }

        public void Stop()
        {
            m_startTime = -1.0;
            m_time = 0f;
        }

        // Nothing sounds: the output is silence.
        public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    // Nothing is mixed: a transition changes nothing that is heard.
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }

    // A mixer: its snapshots by name (one per name, the same each time) and its exposed parameters by name.
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerSnapshot> m_snapshots = new Dictionary<string, AudioMixerSnapshot>();

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!m_snapshots.TryGetValue(name, out AudioMixerSnapshot snapshot)) { m_snapshots[name] = snapshot = new AudioMixerSnapshot { name = name }; }
            return snapshot;
        }

        public bool SetFloat(string name, float value) { m_parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_parameters.TryGetValue(name, out value); }
    }
}
