/*
 * Plays clips from an optional sound set on the required AudioSource in a coroutine loop, with
 * random pitch and volume scaled from the source's own starting values, an optional random start
 * delay and linear fades in and out. OnEnable captures the source's volume and pitch as references
 * and starts the loop, and OnDisable restores them and stops every coroutine. With retrigger off a
 * single clip plays per enable; with it on the loop waits for the clip to end and then picks
 * again.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AmbientController : MonoBehaviour
{
    [SerializeField]
    private SoundSet m_soundSet;
    [SerializeField]
    private float m_delayMin;
    [SerializeField]
    private float m_delayMax;
    [SerializeField]
    private float m_volumeScalarMin = 1f;
    [SerializeField]
    private float m_volumeScalarMax = 1f;
    [SerializeField]
    private float m_pitchScalarMin = 1f;
    [SerializeField]
    private float m_pitchScalarMax = 1f;
    [SerializeField]
    private float m_fadeInDuration;
    [SerializeField]
    private float m_fadeOutDuration;
    [SerializeField]
    private bool m_retrigger;
    private AudioSource m_audioSource;
    private float m_referenceVolume = 1f;
    private float m_referencePitch = 1f;
    private Coroutine m_fadeIn;

    public float PitchRandom
    { get { return Random.Range(m_pitchScalarMin, m_pitchScalarMax); } }

    public float VolumeRandom
    { get { return Random.Range(m_volumeScalarMin, m_volumeScalarMax); } }

    public SoundSet SoundSet
    { get { return m_soundSet; } }

    private void Awake()
    {
        m_audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        m_referenceVolume = m_audioSource.volume;
        m_referencePitch = m_audioSource.pitch;
        StartCoroutine(Play());
    }

    private void OnDisable()
    {
        m_audioSource.volume = m_referenceVolume;
        m_audioSource.pitch = m_referencePitch;
        StopAllCoroutines();
    }

    private System.Collections.IEnumerator Play()
    {
        // Falls back to 1 second when no clip is assigned, so the fade and wait timing below still
        // has a length if the sound set yields nothing.
        float clipLength = (m_audioSource.clip != null) ? m_audioSource.clip.length : 1f;

        while (true)
        {
            if (m_soundSet != null)
            {
                AudioClip clip = m_soundSet.SelectClip();
                if (clip != null)
                {
                    clipLength = clip.length;
                    m_audioSource.clip = clip;
                }
            }

            // The random scalars multiply the captured reference values, e.g. a pitch range of 0.9
            // to 1.1 with reference pitch 1 might give 1.05; the clip then lasts clipLength /
            // pitch seconds in real time.
            float pitchRandom = PitchRandom * m_referencePitch;
            float volumeRandom = VolumeRandom * m_referenceVolume;
            m_audioSource.pitch = pitchRandom;
            // When fading in, playback starts silent and the fade loop below raises it toward
            // volumeRandom.
            m_audioSource.volume = (m_fadeInDuration > 0f) ? 0f : volumeRandom;

            if ((m_delayMin > 0f) || (m_delayMax > 0f))
            {
                float delay = Random.Range(m_delayMin, m_delayMax);
                // PlayScheduled starts on the DSP clock, while WaitForSeconds waits about the same
                // span in game time, so the fades begin roughly when the sound is heard.
                m_audioSource.PlayScheduled(AudioSettings.dspTime + delay);
                yield return new WaitForSeconds(delay);
            }
            else
            {
                m_audioSource.Play();
            }

            if (m_fadeInDuration > 0f)
            {
                // The fade is capped at the clip's real-time length, e.g. a 3 s clip at pitch 1.5
                // runs 2 s, so a 5 s fade-in becomes 2 s.
                float fadeInRemain = Mathf.Min(m_fadeInDuration, clipLength / pitchRandom);
                float oofadeInDuration = 1f / fadeInRemain;
                while (fadeInRemain > 0f)
                {
                    m_audioSource.volume = (1f - (fadeInRemain * oofadeInDuration)) * volumeRandom;
                    fadeInRemain -= Time.deltaTime;
                    yield return null;
                }
            }

            if (m_fadeOutDuration > 0f && (m_audioSource.loop == false))
            {
                // Real time left from the current playback position, e.g. a 4 s clip at time 1
                // with pitch 1 leaves 3 s; with a 1 s fade-out it waits 2 s, then fades.
                float remainingTimeInClip = (clipLength - m_audioSource.time) / pitchRandom;
                float fadeOutRemain = m_fadeOutDuration;
                float delayToFadeOut = remainingTimeInClip - fadeOutRemain;
                if (delayToFadeOut > 0f)
                {
                    yield return new WaitForSeconds(delayToFadeOut);
                }
                else
                {
                    // Less time is left than the fade-out, so the fade spans only what remains.
                    fadeOutRemain = remainingTimeInClip;
                }
                float oofadeOutDuration = 1f / fadeOutRemain;
                while (fadeOutRemain >= 0f)
                {
                    m_audioSource.volume = fadeOutRemain * oofadeOutDuration * volumeRandom;
                    fadeOutRemain -= Time.deltaTime;
                    yield return null;
                }
                m_audioSource.volume = 0f;
            }

            if (m_retrigger)
            {
                // Waits until the clip's end before the loop selects and plays the next one.
                float secondsRemaining = (clipLength - m_audioSource.time) / pitchRandom;
                if (secondsRemaining > 0f)
                {
                    yield return new WaitForSeconds(secondsRemaining);
                }
            }
            else
            {
                break;
            }
        }
    }
}
