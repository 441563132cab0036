/*
 * Keeps a stack of pushed light groups and, for each entry, a snapshot of light intensities and
 * colours plus a world-darken setting, with the three lists index-aligned. Each push builds its
 * snapshot from the previous one, and every push or pop retweens all registered lights and the
 * darken effect. A registering light takes the newest snapshot that names it, or reverts to
 * defaults and is marked off.
 */
using Fentera.PostProcess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LightingManager : MonoBehaviour
{
	/// <summary>
	/// Add layers settings on top of the previous snapshot; Override also drives every registered
	/// light not named in the group or its sub-presets to zero intensity.
	/// </summary>
	[Serializable]
	public enum LightGroupType
	{
		Override,
		Add
	}

	[Serializable]
	public struct LightSetting
	{
		public string LightIdentifier;

		/// <summary>
		/// Filled in at runtime; ApplyLastSettings matches snapshot entries to lights by this
		/// reference, not by identifier.
		/// </summary>
		[NonSerialized] public Light Light;

		public float Intensity;

		public Color Colour;
	}

	[Serializable]
	public struct LightSettingGroup
	{
		[Header("Identification")] 
		public string Identifier;

		public LightGroupType Type;

		[Header("Components")]
		public LightSetting[] Settings;

		public LightingPreset[] SubPresets;

		[Header("Darken")]
		public bool UseWorldDarken;
		/// <summary>
		/// Converted to a fade intensity of one minus this value, so 0.7 gives 0.3 and 0 leaves the
		/// world undarkened.
		/// </summary>
		[Range(0f, 1f)] public float WorldDarkenLevel;

		public bool UseWorldDarkenCurve;
		public AnimationCurve DistanceLightCurve;

		[Header("Transition")]
		public GoEaseType EaseType;
		public float Duration;

		/// <summary>
		/// Linear search returning the first matching index in Settings, or -1.
		/// </summary>
		public int LightIndex(string a_identifier)
		{
			for (int i = 0; i < Settings.Length; i++)
			{
				if (Settings[i].LightIdentifier == a_identifier)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Searches sub-presets in order and copies the first match through a_setting; the returned
		/// index points into that sub-preset's Settings, not this group's.
		/// </summary>
		public int FindInSubPreset(string a_identifier, ref LightSetting a_setting)
		{
			foreach (LightingPreset preset in SubPresets)
			{
				int lightIndex = preset.LightSettings.LightIndex(a_identifier);
				if (lightIndex != -1)
				{
					a_setting = preset.LightSettings.Settings[lightIndex];
					return lightIndex;
				}
			}

			return -1;
		}
	}

	[Serializable]
	public struct DarkenSetting
	{
		public float Intensity;
		public AnimationCurve Curve;
	}

	[SerializeField] private LightingPreset m_cardTableDown;
	[SerializeField] private LightingPreset m_platinumReveal;
	[SerializeField] private LightingPreset m_brimstoneReveal;
	[SerializeField] private LightingPreset m_maxDarkness;

	public LightingPreset Preset_CaravanOff
	{
		get { return m_cardTableDown; }
	}

	public LightingPreset Preset_Platinum
	{
		get { return m_platinumReveal; }
	}

	public LightingPreset Preset_Brimstone
	{
		get { return m_brimstoneReveal; }
	}

	public LightingPreset Preset_MaxDarkness
	{
		get { return m_maxDarkness; }
	}

	private static LightingManager m_instance;

	private GoTween m_globalDarkenTween;

	private List<ManagedLight> m_managedLights = new List<ManagedLight>();
	private List<LightSettingGroup> m_lightingGroups = new List<LightSettingGroup>();

	private List<List<LightSetting>> m_lightSettingHistory = new List<List<LightSetting>>();
	private List<DarkenSetting> m_globalDarkenHistory = new List<DarkenSetting>();

	public static LightingManager Instance
	{
		get { return m_instance; }
	}

	private LightSettingGroup CurrentGroup
	{
		get { return m_lightingGroups[0]; }
	}

	private void Awake()
	{
		m_instance = this;

		// The darken effect starts fully faded out and disabled until a group asks for darkness.
		if (WorldDarkenCaravan.Instance != null)
		{
			WorldDarkenCaravan.Instance.FadeIntensity = 1f;
			WorldDarkenCaravan.Instance.enabled = false;
		}
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	public void RegisterLight(ManagedLight a_light)
	{
		if (!m_managedLights.Contains(a_light))
		{
			m_managedLights.Add(a_light);

			// With no groups pushed the light is left as it is; otherwise it takes the timing of
			// the group on top.
			if (m_lightingGroups.Count > 0)
			{
				LightSettingGroup startingGroup = m_lightingGroups[m_lightingGroups.Count - 1];
				if (!ApplyLastSettings(a_light, startingGroup.Duration, startingGroup.EaseType))
				{
					a_light.ApplyDefaults(startingGroup.Duration, startingGroup.EaseType);
					a_light.IsOn = false;
				}
			}
		}
	}

	public void DeregisterLight(ManagedLight a_light)
	{
		m_managedLights.Remove(a_light);
	}

	/// <summary>
	/// Searches from the top, so a group pushed several times is removed at its latest position.
	/// </summary>
	private int FindMostRecentLightGroup(LightSettingGroup m_setting)
	{
		for (int i = m_lightingGroups.Count - 1; i >= 0; i--)
		{
			if (m_lightingGroups[i].Identifier == m_setting.Identifier)
			{
				return i;
			}
		}

		return -1;
	}

	private int FindLightInSettings(string a_identifier, List<LightSetting> a_settings, out LightSetting a_setting)
	{
		for (int i = 0; i < a_settings.Count; i++)
		{
			if (a_settings[i].LightIdentifier == a_identifier)
			{
				a_setting = a_settings[i];
				return i;
			}
		}

		a_setting = new LightSetting();
		return -1;
	}

	public void Add(LightSettingGroup m_setting)
	{
		if (!Application.isPlaying)
		{
			return;
		}

		// History is generated before the group is appended, so the three lists grow together.
		GenerateHistory(m_setting);
		m_lightingGroups.Add(m_setting);

		RefreshLights(m_setting.Duration, m_setting.EaseType);
	}

	public void Remove(LightSettingGroup m_setting)
	{
		if (!Application.isPlaying || m_lightingGroups.Count == 0)
		{
			return;
		}

		// Timing comes from whatever group is on top before removal, which may differ from the
		// group being removed. If no group matches the identifier, nothing is removed but lights
		// are still refreshed.
		LightSettingGroup removedGroupSettings = m_lightingGroups[m_lightingGroups.Count - 1];

		int groupIndex = FindMostRecentLightGroup(m_setting);
		if (groupIndex != -1)
		{
			m_lightingGroups.RemoveAt(groupIndex);

			m_lightSettingHistory.RemoveAt(groupIndex);
			m_globalDarkenHistory.RemoveAt(groupIndex);
		}

		// Refresh lights according to last valid group
		RefreshLights(removedGroupSettings.Duration, removedGroupSettings.EaseType);
	}

	/// <summary>
	/// Starts from a copy of the newest snapshot so earlier snapshots stay unchanged, then layers
	/// the group onto it and appends one darken setting.
	/// </summary>
	private void GenerateHistory(LightSettingGroup a_group)
	{
		List<LightSetting> newHistory;
		if (m_lightSettingHistory.Count == 0)
		{
			newHistory = new List<LightSetting>();
		}
		else
		{
			newHistory = new List<LightSetting>(m_lightSettingHistory[m_lightSettingHistory.Count - 1]);
		}

		if (a_group.Type == LightGroupType.Add)
		{
			CreateAddHistory(a_group, ref newHistory);

			float darkenValue = a_group.WorldDarkenLevel;
			// If the group's own flag is set, its level is used; otherwise sub-presets are
			// searched for one that has darkness.
			if (a_group.UseWorldDarken || HasSubDarkness(a_group, ref darkenValue))
			{
				DarkenSetting darken = new DarkenSetting();
				darken.Intensity = 1 - darkenValue;

				if (a_group.UseWorldDarkenCurve)
				{
					darken.Curve = a_group.DistanceLightCurve;
				}
				else
				{
					darken.Curve = null;
				}

				m_globalDarkenHistory.Add(darken);
			}
			else
			{
				// Without darkness, an Add group inherits the previous darken setting, or no
				// darkening when the stack is empty.
				DarkenSetting darken = new DarkenSetting();
				if (m_globalDarkenHistory.Count > 0)
				{
					darken = m_globalDarkenHistory[m_globalDarkenHistory.Count - 1];
				}
				else
				{
					darken.Intensity = 1f;
					darken.Curve = null;
				}

				m_globalDarkenHistory.Add(darken);
			}
		}
		else if (a_group.Type == LightGroupType.Override)
		{
			CreateOverrideHistory(a_group, ref newHistory);

			float darkenValue = a_group.WorldDarkenLevel;
			if (a_group.UseWorldDarken || HasSubDarkness(a_group, ref darkenValue))
			{
				DarkenSetting darken = new DarkenSetting();
				darken.Intensity = 1 - darkenValue;

				if (a_group.UseWorldDarkenCurve)
				{
					darken.Curve = a_group.DistanceLightCurve;
				}
				else
				{
					darken.Curve = null;
				}

				m_globalDarkenHistory.Add(darken);
			}
			else
			{
				// Without darkness, an Override group clears darkening rather than inheriting it.
				DarkenSetting darken = new DarkenSetting();
				darken.Intensity = 1;
				darken.Curve = null;
				m_globalDarkenHistory.Add(darken);
			}
		}

		m_lightSettingHistory.Add(newHistory);
	}

	/// <summary>
	/// Depth-first: a sub-preset, searched recursively through its own sub-presets, wins over this
	/// group's own flag, and the first match writes its level into a_value.
	/// </summary>
	private bool HasSubDarkness(LightSettingGroup a_group, ref float a_value)
	{
		foreach (LightingPreset preset in a_group.SubPresets)
		{
			if (HasSubDarkness(preset.LightSettings, ref a_value))
			{
				return true;
			}
		}

		if (a_group.UseWorldDarken)
		{
			a_value = a_group.WorldDarkenLevel;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sub-presets are layered first so this group's own settings overwrite any light they share.
	/// </summary>
	private void CreateAddHistory(LightSettingGroup a_group, ref List<LightSetting> a_newHistory)
	{
		foreach (LightingPreset subPreset in a_group.SubPresets)
		{
			CreateAddHistory(subPreset.LightSettings, ref a_newHistory);
		}

		// Set the current values
		foreach (LightSetting param in a_group.Settings)
		{
			LightSetting setting;
			int lightIndex = FindLightInSettings(param.LightIdentifier, a_newHistory, out setting);
			if (lightIndex == -1)
			{
				// A light not yet in the snapshot takes its reference from the registered lights;
				// it stays null if none has that identifier.
				Light light = param.Light != null ? param.Light : GetLight(param.LightIdentifier);

				setting = new LightSetting();
				setting.Light = light;
				setting.LightIdentifier = param.LightIdentifier;

				a_newHistory.Add(setting);
				lightIndex = a_newHistory.Count - 1;
			}

			setting.Intensity = param.Intensity;
			setting.Colour = param.Colour;

			a_newHistory[lightIndex] = setting;
		}
	}

	/// <summary>
	/// Only registered lights are visited, so entries for unregistered lights carried over from the
	/// previous snapshot stay as they were.
	/// </summary>
	private void CreateOverrideHistory(LightSettingGroup a_group, ref List<LightSetting> a_newHistory)
	{
		LightSetting found;
		found = new LightSetting();

		// Sequentially lower the intensity of any lights not explicitly included
		foreach (ManagedLight managedLight in m_managedLights)
		{
			bool set = false;

			LightSetting setting;
			int lightIndex = FindLightInSettings(managedLight.Identifier, a_newHistory, out setting);
			if (lightIndex == -1) // Create Setting
			{
				setting = new LightSetting();
				setting.Light = managedLight.Light;
				setting.LightIdentifier = managedLight.Identifier;

				a_newHistory.Add(setting);
				lightIndex = a_newHistory.Count - 1;
			}

			// The group's own settings win over sub-presets; found is reused across iterations but
			// is only read when set is true.
			int groupIndex = a_group.LightIndex(managedLight.Identifier);
			if (groupIndex == -1)
			{
				if (a_group.SubPresets != null && a_group.SubPresets.Length > 0)
				{
					groupIndex = a_group.FindInSubPreset(managedLight.Identifier, ref found);
					if (groupIndex != -1)
					{
						set = true;
					}
				}
			}
			else
			{
				found = a_group.Settings[groupIndex];
				set = true;
			}

			if (set)
			{
				setting.Intensity = found.Intensity;
				setting.Colour = found.Colour;
			}
			else
			{
				// Lights not named go dark but keep their previous colour.
				setting.Intensity = 0f;
			}

			a_newHistory[lightIndex] = setting;
		}
	}

	/// <summary>
	/// Every registered light either takes its newest snapshot or reverts to defaults, then the
	/// darken effect follows with the same timing.
	/// </summary>
	private void RefreshLights(float a_duration, GoEaseType a_easeType)
	{
		foreach (ManagedLight light in m_managedLights)
		{
			if (!ApplyLastSettings(light, a_duration, a_easeType))
			{
				light.ApplyDefaults(a_duration, a_easeType);
				light.IsOn = false;
			}
		}

		UpdateDarkness(a_duration, a_easeType);
	}

	private void UpdateDarkness(float a_duration, GoEaseType a_easeType)
	{
		if (WorldDarkenCaravan.Instance == null)
		{
			return;
		}

		// With empty history the target is no darkening: intensity 1 and no curve.
		DarkenSetting darkenSetting = new DarkenSetting();
		darkenSetting.Intensity = 1;
		darkenSetting.Curve = null;

		if (m_globalDarkenHistory.Count > 0)
		{
			darkenSetting = m_globalDarkenHistory[m_globalDarkenHistory.Count - 1];
		}

		// Kill the global darken tween if it is running
		if (m_globalDarkenTween != null)
		{
			// The previous fade is destroyed so it does not keep driving FadeIntensity against the
			// new one.
			m_globalDarkenTween.autoRemoveOnComplete = true;
			m_globalDarkenTween.destroy();
		}

		// The curve blend restarts on each refresh with the new curve, which may be null.
		WorldDarkenCaravan.Instance.StopAllCoroutines();
		WorldDarkenCaravan.Instance.StartCoroutine(WorldDarkenCaravan.Instance.BlendDistanceLightCurve(darkenSetting.Curve, a_duration));

		// An instant change disables the effect only when returning to 1; a tween enables it first
		// when darkening and disables it on completion once back at 1.
		if (a_duration == 0f)
		{
			WorldDarkenCaravan.Instance.FadeIntensity = darkenSetting.Intensity;

			if (darkenSetting.Intensity == 1f)
			{
				WorldDarkenCaravan.Instance.enabled = false;
			}
		}
		else
		{
			if (darkenSetting.Intensity != 1f)
			{
				WorldDarkenCaravan.Instance.enabled = true;
			}

			m_globalDarkenTween = Go.to(WorldDarkenCaravan.Instance, a_duration,
				new GoTweenConfig().floatProp("FadeIntensity", darkenSetting.Intensity)
					.setEaseType(a_easeType)
					.onComplete(t =>
					{
						if (WorldDarkenCaravan.Instance.FadeIntensity == 1f)
						{
							WorldDarkenCaravan.Instance.enabled = false;
						}
					}));
		}
	}

	/// <summary>
	/// Walks snapshots newest first and returns true at the first entry whose Light is this light,
	/// marking it on and tweening only the properties whose targets differ. It returns true even
	/// when nothing changed; false means no snapshot mentions the light.
	/// </summary>
	private bool ApplyLastSettings(ManagedLight a_light, float a_duration, GoEaseType a_easeType)
	{
		for (int i = m_lightSettingHistory.Count - 1; i >= 0; i--)
		{
			List<LightSetting> setting = m_lightSettingHistory[i];
			for (int index = 0; index < setting.Count; index++)
			{
				LightSetting param = setting[index];

				Light itemLight = param.Light;
				if (itemLight == a_light.Light)
				{
					a_light.IsOn = true;
					bool intensityChanged = param.Intensity != a_light.TargetIntensity;
					bool colourChane = param.Colour != a_light.TargetColour;

					if (intensityChanged || colourChane)
					{
						a_light.Tween(a_duration, a_easeType, intensityChanged, param.Intensity,
							colourChane, param.Colour);
					}

					return true;
				}
			}
		}

		return false;
	}

	private Light GetLight(string a_identifier)
	{
		foreach (ManagedLight managedLight in m_managedLights)
		{
			if (managedLight.Identifier == a_identifier)
			{
				return managedLight.Light;
			}
		}

		return null;
	}

	/// <summary>
	/// Clears all three stacks and snaps every light instantly to its defaults; the darken effect
	/// is left as it is.
	/// </summary>
	[ContextMenu("Reset All Lights")]
	void ResetAllLights()
	{
		m_lightSettingHistory.Clear();
		m_globalDarkenHistory.Clear();
		m_lightingGroups.Clear();

		foreach (ManagedLight managedLight in m_managedLights)
		{
			managedLight.ApplyDefaults(0f);
			managedLight.IsOn = false;
		}
	}

	/// <summary>
	/// Logs each group as index) identifier - type, for example 0)Dusk - Add.
	/// </summary>
	[ContextMenu("Print Lighting Stack")]
	void PrintLightingStack()
	{
		StringBuilder sb = new StringBuilder();
		int i = 0;
		foreach (LightSettingGroup group in m_lightingGroups)
		{
			sb.Append(i++).Append(')').Append(group.Identifier).Append(" - " + group.Type).Append('\n');
		}

		Debug.Log(sb.ToString());
		Debug.Log(m_lightSettingHistory.Count + " levels of history");
		Debug.Log(m_managedLights.Count + " managed lights");
	}
}
