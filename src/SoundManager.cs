/*
 * Keeps a single scene-persistent audio manager that owns the mixer, the sound channels and a
 * stack of timed mixer snapshot effects. Awake registers the static instance, applies the stored
 * channel volumes and unpauses. While the manager is enabled, Update expires effects, and the most
 * recently added effect's snapshot stays active, falling back to the default snapshot. Pausing
 * swaps to the paused snapshot and sets the SFX and Voice channels to paused. Playing sources can
 * be recorded and restarted after an audio configuration change.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera.Cameras;


public class SoundManager : MonoBehaviour, IGlobalSingleton
{
	// Variables



	[SerializeField]
	private AudioMixer m_mixer;

	[SerializeField]
	private string m_defaultMixerSnapshot = "Default";

	[SerializeField]
	private string m_pausedMixerSnapshot = "Paused";

	[SerializeField]
	private SoundChannel[] m_channels = null;

	private static SoundManager m_instance;
	/// <summary>
	/// Treated as a stack: the last entry's snapshot is the one applied.
	/// </summary>
	private List<SoundMixerSnapshotEffect> m_mixerSnapshotEffects = new List<SoundMixerSnapshotEffect>();
	/// <summary>
	/// Holds the listener volume while the manager is disabled, so it can be restored on enable.
	/// </summary>
	private float m_listenerVolume;

    private Dictionary<AudioSource, float> m_audioState;


	// Properties


	public static SoundManager Instance
    {
        get { return m_instance; }
    }


    public AudioMixer Mixer
    {
        get { return m_mixer; }
    }


	private AudioMixerSnapshot DefaultMixerSnapshot
    {
        get { return m_mixer.FindSnapshot(m_defaultMixerSnapshot); }
    }


	private AudioMixerSnapshot PausedMixerSnapshot
	{
		get { return m_mixer.FindSnapshot(m_pausedMixerSnapshot); }
	}


	// Methods


	private void Awake()
	{
		// Channels reach the mixer through Instance, so it must be set before Init runs.
		m_instance = this;

		m_listenerVolume = AudioListener.volume;

		foreach (var channel in m_channels)
		{
			if (channel != null)
			{
				channel.Init();
			}
		}

		// DoPause dereferences the SFX and Voice channels, so both must be present in m_channels.
		Pause(false);
	}


	private void OnDestroy()
	{
		m_instance = null;
	}


	private void Start()
	{
		DontDestroyOnLoad(this);
        AudioSettings.OnAudioConfigurationChanged += OnAudioConfigurationChanged;
	}


	private void OnEnable()
	{
		// Awake captured the volume first, so the first enable restores the same value. OnDisable
		// mutes the listener until the next enable.
		AudioListener.volume = m_listenerVolume;
	}


	private void OnDisable()
	{
		m_listenerVolume = AudioListener.volume;
		AudioListener.volume = 0.0f;
	}


	private void Update()
	{
		// The list is walked backwards so that Remove can drop entries during the loop without
		// skipping any.
		for (int i = m_mixerSnapshotEffects.Count - 1; i >= 0; i--)
		{
			var mixerSnapshotEffect = m_mixerSnapshotEffects[i];

			if (!mixerSnapshotEffect.Update())
			{
				Remove(mixerSnapshotEffect);
			}
		}
	}


	public SoundChannel GetChannelByType(SoundChannel.Type a_channelType)
	{
		for (int i = 0; i < m_channels.Length; i++)
		{
			var channel = m_channels[i];
			if (channel != null && channel.ChannelType == a_channelType)
			{
				return channel;
			}
		}

		return null;
	}


	public bool Contains(SoundMixerSnapshotEffect a_mixerSnapshotEffect)
	{
		return m_mixerSnapshotEffects.Contains(a_mixerSnapshotEffect);
	}


	public void Add(SoundMixerSnapshotEffect a_mixerSnapshotEffect)
	{
		m_mixerSnapshotEffects.Add(a_mixerSnapshotEffect);
		TransitionMixerSnapshot(a_mixerSnapshotEffect.Snapshot, a_mixerSnapshotEffect.FadeInDuration);
	}


	public void Remove(SoundMixerSnapshotEffect a_mixerSnapshot)
	{
		// Only removing the top effect changes what is heard. The mixer then moves to the new top,
		// or to the default snapshot, over the removed effect's fade-out time.
		bool isCurrent = m_mixerSnapshotEffects.LastOrDefault() == a_mixerSnapshot;

		m_mixerSnapshotEffects.Remove(a_mixerSnapshot);

		if (isCurrent)
		{
			TransitionMixerSnapshot(a_mixerSnapshot.FadeOutDuration);
		}
	}


	public void Pause(bool a_pause)
	{
		// A pending pause or unpause is cancelled so only the latest request takes effect.
		StopAllCoroutines();
		StartCoroutine(DoPause(a_pause));
	}

	private IEnumerator DoPause(bool a_pause)
	{
		var sfx = GetChannelByType(SoundChannel.Type.SFX);
		var voice = GetChannelByType(SoundChannel.Type.Voice);

		// Pausing will clear the filter set by the media, so if we don't pause set to false ourselves.

		if (!a_pause)
		{
			// Unpausing restores the channel pitch before the snapshot changes. Pausing sets the
			// channels to paused only after the paused snapshot is applied.
			sfx.Paused = false;
			voice.Paused = false;
		}

		if (a_pause)
		{
			TransitionMixerSnapshot(PausedMixerSnapshot, 0.0f);
		}
		else
		{
			TransitionMixerSnapshot(0.0f);
		}

		float time = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - time < 0.0f)
		{
			yield return null;
		}

		if (a_pause)
		{
			sfx.Paused = true;
			voice.Paused = true;
		}
	}


	private void TransitionMixerSnapshot(float a_transitionDuration)
	{
		var currentEffect = m_mixerSnapshotEffects.LastOrDefault();
		var snapshot = currentEffect == null ? DefaultMixerSnapshot : currentEffect.Snapshot;

		TransitionMixerSnapshot(snapshot, a_transitionDuration);
	}


	private void TransitionMixerSnapshot(AudioMixerSnapshot a_snapshot, float a_transitionDuration)
	{
		a_snapshot.TransitionTo(a_transitionDuration);
	}


    public void StoreAudioState()
    {
        // Each call replaces the previous record. Only sources that are playing at that moment are
        // kept, along with their playback time.
        m_audioState = new Dictionary<AudioSource, float>();

        var sources = GameObject.FindObjectsOfType<AudioSource>();
        foreach(var source in sources)
        {
            if(source.isPlaying)
            {
                m_audioState.Add(source, source.time);
            }
        }
    }

    private void OnAudioConfigurationChanged(bool a_devicewaschanged)
    {
        // The record is used only when the configuration changed without a device change. Sources
        // destroyed since then fail the Unity object check and are skipped. The record is cleared
        // afterwards, so it restores at most once.
        if(!a_devicewaschanged)
        {
            if(m_audioState != null)
            {
                foreach(var info in m_audioState)
                {
                    var source = info.Key;
                    if(source)
                    {
                        source.time = info.Value;
                        source.Play();
                    }
                }

                m_audioState = null;
            }
        }
    }

	#region Properties


	public bool HasInstance
    {
        get { return Instance != null; }
    }


	#endregion

}
