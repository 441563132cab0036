using Fentera.Settings;
using System;
using UnityEngine;

/// <summary>
/// Logical abstraction of an AudioMixerGroup.
/// Holds additional properties for the group, eg volume or pitch.
/// </summary>
[Serializable]
public class SoundChannel
{
	/// <summary>
	/// Each value needs a case in both variable-name switches, or those properties throw
	/// NotSupportedException.
	/// </summary>
	public enum Type
	{
		// NOTE
		// The channel type determines mixer parameters!
		// See VolumeVariableName and PitchVariableName in SoundChannel!

		SFX,
		Voice,
		Music,
		UI
	}

	private const float PitchRangeMin = 0.0f;
	private const float PitchRangeMax = 2.0f;

	// Variables


	[SerializeField]
	private Type m_type;

	[SerializeField]
	private string[] m_attenuateVariables;

	private bool m_paused;
	private float m_pitch = 1.0f;


	/// <summary> Gets the channel type. </summary>
	public Type ChannelType
	{
		get { return m_type; }
	}


	/// <summary> Gets or sets the volume, by mapping the normalized range [0,1] to a logarithmic mixer value and setting it on the mixer. </summary>
	public float Volume
	{
		get
		{
			float volume;
			SoundManager.Instance.Mixer.GetFloat(VolumeVariableName, out volume);
			// Inverse of the setter: a mixer value of -10 reads back as 0.1.
			return Mathf.Pow(10, volume / 10);
		}
		set
		{
			// The floor keeps Log10 finite for 0; it maps to -80, and 0.5 maps to about -3.
			float volume = Mathf.Log10(Mathf.Max(value, 0.00000001f)) * 10;

			var mixer = SoundManager.Instance.Mixer;

			mixer.SetFloat(VolumeVariableName, volume);

			// Every extra attenuation parameter gets the same level as the main volume.
			for (int i = 0; i < m_attenuateVariables.Length; i++)
			{
				string attenuateVariable = m_attenuateVariables[i];
				mixer.SetFloat(attenuateVariable, volume);
			}
		}
	}


	/// <summary> Gets or sets the pitch, by mapping the normalized range [0,1] to [0,2] and setting it on the mixer unless paused. </summary>
	public float Pitch
	{
		get
		{
			// m_pitch is kept in mixer units [0,2]; the default 1.0 reads back as 0.5.
			return Mathf.InverseLerp(PitchRangeMin, PitchRangeMax, m_pitch);
		}
		set
		{
			m_pitch = Mathf.Lerp(PitchRangeMin, PitchRangeMax, value);

			// While paused the new pitch is only stored; the mixer stays at 0 until Paused is
			// cleared.
			if (!m_paused)
			{
				SoundManager.Instance.Mixer.SetFloat(PitchVariableName, m_pitch);
			}
		}
	}


	public bool Paused
	{
		get
		{
			return m_paused;
		}
		set
		{
			m_paused = value;
			SoundManager.Instance.Mixer.SetFloat(PitchVariableName, m_paused ? 0.0f : m_pitch);
		}
	}


	private string VolumeVariableName
    {
        get
        {
			switch (m_type)
			{
				case Type.Music:
					return "MusicVolume";
				case Type.Voice:
					return "VoiceVolume";
				case Type.SFX:
					return "SFXVolume";
				case Type.UI:
					return "UIVolume";
			}

			throw new NotSupportedException();
		}
	}


	private string PitchVariableName
	{
		get
		{
			switch (m_type)
			{
				case Type.Music:
					return "MusicPitch";
				case Type.Voice:
					return "VoicePitch";
				case Type.SFX:
					return "SFXPitch";
				case Type.UI:
					return "UIPitch";
			}

			throw new NotSupportedException();
		}
	}


	/// <summary> Called from SoundManager when SoundManger.Awake is called. </summary>
	public void Init()
	{
		Volume = GetVolumeFromSettings();
	}


	/// <summary>
	/// Fetches volume from the settings manager.
	/// </summary>
	private float GetVolumeFromSettings()
	{
		switch (m_type)
		{
			case Type.Music:
				// Settings hold 0 to 100, so 75 becomes 0.75; without a settings manager the
				// channel plays at full volume.
				return SettingsManager.Instance ? SettingsManager.Instance.AudioSettings.MusicVolume / 100.0f : 1.0f;
			case Type.Voice:
				return SettingsManager.Instance ? SettingsManager.Instance.AudioSettings.VoiceVolume / 100.0f: 1.0f;
			case Type.SFX:
				return SettingsManager.Instance ? SettingsManager.Instance.AudioSettings.EffectVolume / 100.0f : 1.0f;
			case Type.UI:
				return SettingsManager.Instance ? SettingsManager.Instance.AudioSettings.UIVolume / 100.0f : 1.0f;
		}

		throw new NotSupportedException();
	}
}
