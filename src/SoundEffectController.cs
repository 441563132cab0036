/*
 * Plays a sound as part of an effect. On enable it picks a clip from a sound set, randomises
 * volume scale and pitch, and schedules playback after a random delay with an optional fade-in;
 * setting emit fades the sound out or stops it. The AudioSource's own volume and pitch are cached
 * as references on enable, all output scales them, and they are written back on disable.
 * PreSimulate lets an external time seek the source and start or stop it directly.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffectController : EffectController
{
    [SerializeField] SoundSet m_soundSet;
    [SerializeField] float m_volumeScalarMin = 1f;
    [SerializeField] float m_volumeScalarMax = 1f;
    [SerializeField] float m_pitchScalarMin = 1f;
    [SerializeField] float m_pitchScalarMax = 1f;
    [SerializeField] float m_delayMin;
    [SerializeField] float m_delayMax;
    [SerializeField] float m_fadeInDuration;
    [SerializeField] float m_fadeOutDuration;

    AudioSource m_audioSource;
    float m_volume;
    float m_volumeScalar;
    float m_pitch = 1f;
    bool m_hasPlayed;
    Coroutine m_fadeInCoroutine;
    float m_referenceVolume;
    float m_referencePitch;
    /// <summary>
    /// True while the reference volume and pitch hold the AudioSource's unscaled settings;
    /// RestoreValues clears it so the next enable reads them again.
    /// </summary>
    bool m_cachedValues;

    public AudioSource AudioSource
    {
        get
        {
            if (ReferenceEquals(m_audioSource, null))
            {
                m_audioSource = GetComponent<AudioSource>();
            }

            return m_audioSource;
        }
    }

    public bool emit
    {
        // The assigned value is not read: setting emit to true or false alike cancels a pending
        // Play and any fade-in, then fades out or stops.
        set
        {
            CancelInvoke();

            if (m_fadeInCoroutine != null)
            {
                StopCoroutine(m_fadeInCoroutine);
                m_fadeInCoroutine = null;
            }

            if (m_fadeOutDuration > 0f)
            {
                StartCoroutine(FadeOut());
            }
            else
            {
                Stop();
            }
        }
    }

    public override bool IsDone
    {
        // Reads m_audioSource directly, so it needs OnEnable to have run. Done means playback
        // started, or there was no clip, and the source has since stopped.
        get { return m_hasPlayed && !m_audioSource.isPlaying && base.IsDone; }
    }

    public float Volume
    {
        set
        {
            m_volume = value;
            if (!m_cachedValues)
            {
                CacheValues();
            }

            // Final volume is reference × requested × random scale, e.g. 0.8 × 1 × 0.5 = 0.4.
            AudioSource.volume = m_referenceVolume * m_volume * m_volumeScalar;
        }
    }

    private float Pitch
    {
        set
        {
            m_pitch = value;
            if (!m_cachedValues)
            {
                CacheValues();
            }

            AudioSource.pitch = m_referencePitch * m_pitch;
        }
    }

    public SoundSet SoundSet { get { return m_soundSet; } set { m_soundSet = value; } }
    public float PitchRandom { get { return Random.Range(m_pitchScalarMin, m_pitchScalarMax); } }
    public float VolumeRandom { get { return Random.Range(m_volumeScalarMin, m_volumeScalarMax); } }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Caching before any write keeps the reference as the source's own setting rather than an
        // already scaled value.
        if (!m_cachedValues)
        {
            CacheValues();
        }

        if (ReferenceEquals(m_audioSource, null))
        {
            m_audioSource = GetComponent<AudioSource>();
        }

        if (!ReferenceEquals(m_soundSet, null))
        {
            AudioClip clip = m_soundSet.SelectClip();
            if (!ReferenceEquals(clip, m_audioSource.clip))
            {
                m_audioSource.clip = clip;
            }
        }

        if (!ReferenceEquals(m_audioSource.clip, null))
        {
            // m_volume is set without the setter, so the AudioSource keeps its current volume
            // until Play or a fade writes it.
            m_volume = 0;
            m_volumeScalar = VolumeRandom;
            Pitch = PitchRandom;
            m_audioSource.Stop();

            // The lower bound is raised to at least 0.01 but capped at the maximum; with a range
            // of 0 to 0.5 the delay is drawn from 0.01 to 0.5.
            float delay = Random.Range(Mathf.Clamp(m_delayMin, 0.01f, m_delayMax), m_delayMax);
            Invoke("Play", delay);
        }
        else
        {
            // With no clip the effect counts as played, so IsDone can become true.
            m_hasPlayed = true;
        }
    }

    protected override void OnDisable()
    {
        // Restored before anything else so the source leaves with its original volume and pitch.
        RestoreValues();

        CancelInvoke();
        StopAllCoroutines();
        m_fadeInCoroutine = null;
        m_hasPlayed = false;

        base.OnDisable();
    }

    /// <summary>
    /// The target position is a_time + a_dt. When not playing, or on a jump, the source stops and
    /// seeks to that position. While playing inside the clip, a silent source starts from that
    /// position; otherwise a playing source is stopped and moved there.
    /// </summary>
    public override void PreSimulate(float a_time, float a_dt, bool a_playing, bool a_jump)
    {
        base.PreSimulate(a_time, a_dt, a_playing, a_jump);

        if (m_audioSource != null && m_audioSource.enabled && m_audioSource.clip != null)
        {
            float time = a_time + a_dt;
            if (!a_playing || a_jump)
            {
                if (time < m_audioSource.clip.length)
                {
                    m_audioSource.Stop();
                    m_audioSource.time = time;
                }
            }

            if (a_playing && time < m_audioSource.clip.length)
            {
                if (!m_audioSource.isPlaying)
                {
                    m_audioSource.time = time;
                    m_audioSource.Play();
                }
            }
            else
            {
                if (m_audioSource.isPlaying)
                {
                    m_audioSource.Stop();
                    m_audioSource.time = time;
                }
            }
        }
    }

    void Play()
    {
        m_hasPlayed = true;

        if (m_audioSource.enabled)
        {
            m_audioSource.Play();
        }

        // Without a fade-in the volume goes straight to full, since OnEnable left it at zero.
        if (m_fadeInDuration > 0f)
        {
            m_fadeInCoroutine = StartCoroutine(FadeIn());
        }
        else
        {
            Volume = 1.0f;
        }
    }

    void Stop()
    {
        Volume = 0.0f;
        m_audioSource.Stop();
    }

    IEnumerator FadeIn()
    {
        float time = Time.time;
        while ((Time.time - time) < m_fadeInDuration)
        {
            float t = (Time.time - time) / m_fadeInDuration;
            Volume = t;
            yield return null;
        }

        Volume = 1f;
        m_fadeInCoroutine = null;
    }

    IEnumerator FadeOut()
    {
        // Back-dates the start so the fade resumes from the current volume. With a 2 s fade at
        // volume 0.5, the start lies 1 s in the past, t begins at 0.5 and the rest of the fade
        // takes 1 s.
        float time = Time.time - (m_fadeOutDuration * (1f - m_volume));
        while ((Time.time - time) < m_fadeOutDuration)
        {
            float t = (Time.time - time) / m_fadeOutDuration;
            Volume = 1f - t;
            yield return null;
        }

        // Ends at zero volume with the source stopped.
        Stop();
    }

    void CacheValues()
    {
        // Goes through the property so the source is fetched even if OnEnable has not run yet.
        AudioSource audio = AudioSource;
        m_referenceVolume = audio.volume;
        m_referencePitch = audio.pitch;
        m_cachedValues = true;
    }

    void RestoreValues()
    {
        AudioSource audio = AudioSource;
        audio.volume = m_referenceVolume;
        audio.pitch = m_referencePitch;
        m_cachedValues = false;
    }

    public override EffectChannel Channel()
    {
        return EffectChannel.Audio;
    }
}
