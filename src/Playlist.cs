/*
 * Plays a list of clips one after another on the attached AudioSource, wrapping to the first after
 * the last.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Playlist : MonoBehaviour
{
    [SerializeField] private AudioClip[] m_playlist;
    [SerializeField] private bool m_randStart = true;

    private AudioSource m_audioSource;
    private int m_currentTrack;

    // Use this for initialization
    void Awake()
    {
        m_audioSource = GetComponent<AudioSource>();

        // Random.Range with int bounds excludes the upper bound, so any clip can be the first.
        m_currentTrack = m_randStart ? Random.Range(0, m_playlist.Length) : 0;
        m_audioSource.clip = m_playlist[m_currentTrack];
    }
    
    public void StartPlayList()
    {
        // Prevents a second advancing coroutine when the playlist is already playing.
        if (!m_audioSource.isPlaying)
        {
            m_audioSource.Play();
            StartCoroutine(NextTrack());
        }
    }

    public void StopPlayList()
    {
        m_audioSource.Stop();
        StopAllCoroutines();
    }

    IEnumerator NextTrack()
    {
        while (true)
        {
            if (!m_audioSource.isPlaying)
            {
                // Advances and wraps; with 3 clips, index 2 goes to 0.
                m_currentTrack = (m_currentTrack + 1) % m_playlist.Length;
                m_audioSource.clip = m_playlist[m_currentTrack];
                m_audioSource.Play();
            }

            // Sleeps for the time left in the current clip, then checks again.
            yield return new WaitForSeconds(m_audioSource.clip.length - m_audioSource.time);
        }
    }
}
