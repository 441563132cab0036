/*
 * Wraps a Light so the lighting manager can drive it: the light registers itself once the manager
 * exists, remembers default and target values, and tweens intensity and colour. Subclasses
 * override CanShow to block tweens, and blocked requests are kept as pending values for
 * ApplyPending to replay later.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class ManagedLight : MonoBehaviour
{
	[SerializeField] private string m_lightIdentifier;

	[SerializeField] private Color m_defaultColour;
	[SerializeField] private float m_defaultIntensity;

	[SerializeField] private bool m_useStartingValueAsDefault;

	private Light m_light;

	[System.NonSerialized] public GoTween CachedTween;
	[System.NonSerialized] public GoTweenConfig CachedConfig;

	private Color m_targetColour;
	private float m_targetIntensity;

	private Color m_pendingColour;
	private float m_pendingIntensity;
	private float m_pendingDuration;

	private GoEaseType m_pendingEase;

	private bool m_registered;

	public Light Light
	{
		get
		{
			if (m_light == null)
			{
				m_light = GetComponent<Light>();
			}

			return m_light;
		}
	}

	public string Identifier
	{
		get { return m_lightIdentifier; }
	}

	public bool IsOn { get; set; }

	public virtual bool CanShow
	{
		get { return true; }
	}

	public Color TargetColour
	{
		get { return m_targetColour; }
	}

	public float TargetIntensity
	{
		get { return m_targetIntensity; }
	}

	/// <summary>
	/// The light starts dark and is lit only once the manager applies a history snapshot after
	/// registration.
	/// </summary>
	protected virtual void Awake()
	{
		m_registered = false;
		if (m_useStartingValueAsDefault)
		{
			m_defaultColour = Light.color;
			m_defaultIntensity = Light.intensity;
		}

		Light.intensity = 0f;
	}

	protected virtual void OnDestroy()
	{
		LightingManager instance = LightingManager.Instance;
		if (instance)
		{
			instance.DeregisterLight(this);
		}
	}

	protected virtual void OnEnable()
	{
		if (!m_registered)
		{
			StopAllCoroutines();
			StartCoroutine(DoRegister());
		}
	}

	/// <summary>
	/// Polls each frame until a manager instance exists, so lights enabled before the manager still
	/// register; m_registered stops later enables from registering again.
	/// </summary>
	IEnumerator DoRegister()
	{
		while (LightingManager.Instance == null)
		{
			yield return null;
		}

		LightingManager.Instance.RegisterLight(this);
		m_registered = true;
	}

	/// <summary>
	/// Forced, so defaults apply even when CanShow is false. The target check decides whether to
	/// act, while each property is tweened only if the live light differs from its default.
	/// </summary>
	public void ApplyDefaults(float a_duration, GoEaseType a_easeType = GoEaseType.QuadInOut)
	{
		if (m_targetIntensity != m_defaultIntensity || m_targetColour != m_defaultColour)
		{
			Tween(a_duration, a_easeType, Light.intensity != m_defaultIntensity, m_defaultIntensity,
				Light.color != m_defaultColour, m_defaultColour, true);
		}
	}

	public void ApplyPending()
	{
		if (m_targetIntensity != m_pendingIntensity || m_targetColour != m_pendingColour)
		{
			Tween(m_pendingDuration, m_pendingEase, Light.intensity != m_pendingIntensity, m_pendingIntensity, Light.color != m_pendingColour, m_pendingColour);
		}
	}

	/// <summary>
	/// Targets are updated as soon as the tween starts, so later comparisons use the destination
	/// rather than the current value. Pending values are recorded on every call, including blocked
	/// ones.
	/// </summary>
	public void Tween(float a_duration, GoEaseType a_easeType, bool a_intensityChanged, float a_intensity,
		bool a_colourChanged, Color a_colour, bool a_force = false)
	{
		// Ignore the instruction if attempting to hide the cards
		if (CanShow || a_force)
		{
			if (CachedTween != null)
			{
				CachedTween.destroy();
			}

			if (a_duration == 0f)
			{
				Light.intensity = a_intensity;
				Light.color = a_colour;

				m_targetIntensity = a_intensity;
				m_targetColour = a_colour;
				
			}
			else
			{
				// One config is reused and cleared each time, so it holds only the changed
				// properties.
				if (CachedConfig == null)
				{
					CachedConfig = new GoTweenConfig();
				}

				CachedConfig.clearProperties();

				if (a_intensityChanged)
				{
					CachedConfig.addTweenProperty(new LightIntensityPropertyTween(a_intensity));
				}

				if (a_colourChanged)
				{
					CachedConfig.addTweenProperty(new LightColorTween(a_colour));
				}

				m_targetIntensity = a_intensity;
				m_targetColour = a_colour;
				CachedConfig.setEaseType(a_easeType);
				CachedTween = Go.to(Light, a_duration, CachedConfig);
			}
		}

		m_pendingColour = a_colour;
		m_pendingIntensity = a_intensity;
		m_pendingDuration = a_duration;
		m_pendingEase = a_easeType;
	}

	[ContextMenu("Set Defaults")]
	void Populate()
	{
		m_defaultIntensity = Light.intensity;
		m_defaultColour = Light.color;

		if (string.IsNullOrEmpty(m_lightIdentifier))
		{
			// An empty identifier becomes the parent name, an underscore and the light's own name;
			// a parent Wagon and a light Lamp give Wagon_Lamp.
			m_lightIdentifier = transform.parent.name + "_" + name;
		}
	}
}
