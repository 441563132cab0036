/*
 * Describes one timed mixer snapshot that SoundManager applies while the effect sits on its stack.
 * The start time is taken from unscaled time at construction.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;


[Serializable]
public class SoundMixerSnapshotEffect
{
	public SoundMixerSnapshotEffect(AudioMixerSnapshot a_snapshot, float a_duration, float a_fadeInDuration, float a_fadeOutDuration)
	{
		m_snapshot = a_snapshot;
		m_duration = a_duration;
		m_fadeInDuration = a_fadeInDuration;
		m_fadeOutDuration = a_fadeOutDuration;

		m_time = Time.unscaledTime;
	}


	public AudioMixerSnapshot Snapshot { get { return m_snapshot; } }
	public float Duration { get { return m_duration; } }
	public float FadeInDuration { get { return m_fadeInDuration; } }
	public float FadeOutDuration { get { return m_fadeOutDuration; } }

	public bool IsPlaying
	{
		get
		{
			return SoundManager.Instance && SoundManager.Instance.Contains(this);
		}
	}


	public bool Update()
	{
		// With duration 5 and fade-out 1, this returns false after 4 s, and SoundManager's fade of
		// 1 s then ends at about 5 s. A duration of 0 or less never expires; Remove must be called
		// instead.
		if (m_duration > 0.0f && Time.unscaledTime - m_time > m_duration - m_fadeOutDuration)
		{
			return false;
		}
		return true;
	}



	private AudioMixerSnapshot m_snapshot;
	private float m_duration;
	private float m_fadeInDuration;
	private float m_fadeOutDuration;
	private float m_time;
}
