/*
 * Drives a fixed set of AudioSources as one playable unit whose clips come from a SoundSet. For
 * combat music, each source gets one clip and they are meant to play together. For any other set,
 * only the first source plays a single selected clip. Each source's final volume is its own weight
 * times the group volume, and CrossFade shifts those weights between two sources over time. Awake
 * must run before SoundSet, SetVolume or CrossFade are used, because it allocates the weight
 * array.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class SoundGroup : MonoBehaviour
{
	public class SoundGroupState
	{
		public AudioClip[] clips;
		public float[] timeSamples;
	}

	/// <summary>
	/// Index 0 is the primary source: ClipLength, ClipRemaining, ClipName and HasClip read only
	/// from it, and non-combat sets play only through it.
	/// </summary>
	[SerializeField]
	private AudioSource[] m_instances;
	private float[] m_instanceVolumes;

	/// <summary>
	/// Starts at 0, so every source stays silent until Volume is set.
	/// </summary>
	private float m_volume = 0.0f;


	private void Awake()
	{
		m_instanceVolumes = new float[m_instances.Length];
	}


	/// <summary>
	/// The snapshot stores each source's clip and its playback position in seconds, by index. The
	/// setter reads the arrays with the same indices, so they must be at least as long as
	/// m_instances.
	/// </summary>
	public SoundGroupState State
	{
		get
		{
			SoundGroupState state = new SoundGroupState();
			state.clips = new AudioClip[m_instances.Length];
			state.timeSamples = new float[m_instances.Length];

			for (int i = 0; i < m_instances.Length; i++)
			{
				AudioSource instance = m_instances[i];

				state.clips[i] = instance.clip;
				state.timeSamples[i] = instance.time;
			}

			return state;
		}
		set
		{
			for (int i = 0; i < m_instances.Length; i++)
			{
				AudioSource instance = m_instances[i];

				instance.clip = value.clips[i];
				instance.time = value.timeSamples[i];
			}
		}
	}


	public SoundSet SoundSet
	{
		set
		{
			// The weights are reset so only the first source is audible, which leaves extra combat
			// layers silent until SetVolume or CrossFade raises them. New weights reach the
			// AudioSources only on the next Volume or SetVolume call.
			m_instanceVolumes[0] = 1.0f;

			for (int i = 1; i < m_instanceVolumes.Length; i++)
			{
				m_instanceVolumes[i] = 0.0f;
			}

			if (value != null)
			{
				if (value.IsCombatMusic)
				{
					// Assumes exactly the required number of clips to be set on instances!

					for (int i = 0; i < value.Clips.Length; i++)
					{
						// Clip i goes to source i and restarts at 0, and any sources beyond the
						// clip count are deactivated below.
						AudioSource instance = m_instances[i];

						instance.gameObject.SetActive(true);
						instance.time = 0.0f;
						instance.clip = value.Clips[i];
					}

					for (int i = value.Clips.Length; i < m_instances.Length; i++)
					{
						m_instances[i].gameObject.SetActive(false);
					}
				}
				else
				{
					AudioSource instance = m_instances[0];

					// SelectClip may return null for an empty set, and this source is still
					// activated with no clip.
					instance.clip = value.SelectClip();
					instance.time = 0.0f;
					instance.gameObject.SetActive(true);

					for (int i = 1; i < m_instances.Length; i++)
					{
						m_instances[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// A null set deactivates every source, so Play then starts nothing.
				for (int i = 0; i < m_instances.Length; i++)
				{
					m_instances[i].gameObject.SetActive(false);
				}
			}
		}
	}


	public AudioMixerGroup Group
	{
		set
		{
			foreach (var instance in m_instances)
			{
				instance.outputAudioMixerGroup = value;
			}
		}
	}


	public float ClipLength
	{
		get
		{
			return m_instances[0].clip.length;
		}
	}


	public float ClipRemaining
	{
		get
		{
			return m_instances[0].clip.length - m_instances[0].time;
		}
	}


	public string ClipName
	{
		get
		{
			return m_instances[0].clip ? m_instances[0].clip.name : "no clip";
		}
	}


	public bool HasClip
	{
		get
		{
			return m_instances[0].clip != null;
		}
	}


	public float Volume
	{
		set
		{
			m_volume = value;
			for (int i = 0; i < m_instances.Length; i++)
			{
				// With group volume 0.8 and weight 0.5, the source plays at 0.4.
				m_instances[i].volume = m_instanceVolumes[i] * m_volume;
			}
		}
	}


	// Loop

	public bool Loop
	{
		set
		{
			for (int i = 0; i < m_instances.Length; i++)
			{
				m_instances[i].loop = value;
			}
		}
	}



	// Play

	public void Play()
	{
		for (int i = 0; i < m_instances.Length; i++)
		{
			var instance = m_instances[i];
			// Sources deactivated by the SoundSet setter are skipped.
			if (instance.gameObject.activeInHierarchy)
			{
				instance.Play();
			}
		}
	}



	// Stop

	public void Stop()
	{
		for (int i = 0; i < m_instances.Length; i++)
		{
			var instance = m_instances[i];
			if (instance.gameObject.activeInHierarchy)
			{
				instance.Stop();
			}
		}
	}



	// Clear

	public void Clear()
	{
		for (int i = 0; i < m_instances.Length; i++)
		{
			m_instances[i].clip = null;
		}
	}



	// Instance Volume

	public void SetVolume(int a_index, float a_volume)
	{
		m_instanceVolumes[a_index] = a_volume;
		m_instances[a_index].volume = m_volume * a_volume;
	}



	// DoCrossFade

	public void CrossFade(int a_fromIndex, int a_toIndex, float a_time)
	{
		// Any running fade is cancelled, so a new CrossFade always starts from a clean state.
		StopAllCoroutines();
		StartCoroutine(DoCrossFade(a_fromIndex, a_toIndex, a_time));
	}

	private IEnumerator DoCrossFade(int a_fromIndex, int a_toIndex, float a_time)
	{
		for (int i = 0; i < m_instances.Length; i++)
		{
			SetVolume(i, 0.0f);
		}

		SetVolume(a_fromIndex, 1.0f);

		// Use a fixed step if Time scale is 0
		float timeRemaining = a_time;
		while (timeRemaining > 0.0f)
		{
			yield return null;

			// When the time scale is 0, deltaTime is 0, so a fixed 1/30 s step is used to keep the
			// fade moving.
			float dt = Time.deltaTime > 0.0f ? Time.deltaTime : 1.0f / 30.0f;

			timeRemaining = Mathf.Max(0.0f, timeRemaining - dt);
			// With a_time 2 and a 0.5 s step, t falls to 0.75, so from plays at 0.75 and to at
			// 0.25. If a_time is 0 or below, the loop is skipped and the volumes jump to their end
			// values.
			float t = timeRemaining / a_time;

			SetVolume(a_fromIndex, t);
			SetVolume(a_toIndex, 1.0f - t);
		}

		SetVolume(a_fromIndex, 0.0f);
		SetVolume(a_toIndex, 1.0f);
	}
}
