/*
 * Holds one serialized light group and pushes it onto or pops it from the lighting manager's
 * stack, with editor helpers that build the group and copy live light values into its entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightingPreset : MonoBehaviour
{
	[SerializeField] private LightingManager.LightSettingGroup m_lightSettings;

	public LightingManager.LightSettingGroup LightSettings
	{
		get { return m_lightSettings; }
	}

	[ContextMenu("Trigger On")]
	public void TriggerOn()
	{
		LightingManager.Instance.Add(m_lightSettings);
	}

	[ContextMenu("Trigger Off")]
	public void TriggerOff()
	{
		LightingManager.Instance.Remove(m_lightSettings);
	}

	[ContextMenu("Populate With Current Values")]
	void PopulateWithDefaults()
	{
		ManagedLight[] lights = FindObjectsOfType<ManagedLight>();
		foreach (ManagedLight light in lights)
		{
			SetDefaults(light);
		}
	}

	[ContextMenu("Validate Preset")]
	void OnValidate()
	{
	}

	/// <summary>
	/// Only the first entry with a matching identifier is overwritten with the light's current
	/// colour and intensity; the struct is copied out, edited and written back because array
	/// elements are values. Returns false when no entry matches.
	/// </summary>
	public bool SetDefaults(ManagedLight a_light)
	{
		for (int i = 0; i < m_lightSettings.Settings.Length; i++)
		{
			LightingManager.LightSetting param = m_lightSettings.Settings[i];
			if (param.LightIdentifier == a_light.Identifier)
			{
				param.Colour = a_light.Light.color;
				param.Intensity = a_light.Light.intensity;
				m_lightSettings.Settings[i] = param;
				return true;
			}
		}

		return false;
	}

	public void Create(string a_presetName, float a_duration, GoEaseType a_easeType)
	{
		m_lightSettings.Identifier = a_presetName;
		m_lightSettings.Duration = a_duration;
		m_lightSettings.EaseType = a_easeType;
	}

	/// <summary>
	/// New entries start with zero intensity and a default colour; then every managed light in the
	/// scene is copied in, so matching entries take live values.
	/// </summary>
	public void AddLights(List<string> a_identifiers)
	{
		List<LightingManager.LightSetting> settings = new List<LightingManager.LightSetting>();
		if (LightSettings.Settings != null)
		{
			settings = new List<LightingManager.LightSetting>(LightSettings.Settings);
		}

		foreach (string identifier in a_identifiers)
		{
			LightingManager.LightSetting value = new LightingManager.LightSetting();
			value.LightIdentifier = identifier;
			settings.Add(value);
		}

		m_lightSettings.Settings = settings.ToArray();

		PopulateWithDefaults();
	}

	/// <summary>
	/// Unlike SetDefaults, this changes every entry with the identifier, not just the first.
	/// </summary>
	public void ModifyLight(string a_lightIdentifier, float a_intensity, Color a_color)
	{
		for (int i = 0; i < m_lightSettings.Settings.Length; i++)
		{
			LightingManager.LightSetting setting = m_lightSettings.Settings[i];
			if (setting.LightIdentifier == a_lightIdentifier)
			{
				setting.Intensity = a_intensity;
				setting.Colour = a_color;
				m_lightSettings.Settings[i] = setting;
			}
		}
	}
}
