/*
 * Records a level's baseline lighting and rescales all of it by one factor. Start collects each
 * Light that has no DontDestroyOnLoad parent, along with its intensity. UpdateShaderGlobals then
 * snapshots ambient, fog and reflection values and pushes every setting through its setter into
 * shader globals, RenderSettings and QualitySettings. EaseSceneLights animates the scale along a
 * curve. The transition-model methods turn off a model's shadows and later restore them.
 */
using Fentera.Cameras;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class LevelLighting : MonoBehaviour 
{
	[SerializeField, Range(0, 1)]
	private float m_sceneLightScale = 1;

	[SerializeField, Range(0, 2)]
	private float m_globalSpecular = 1;

	[SerializeField]
	private Color m_globalSpecColor = Color.white;

	[SerializeField]
	private Color m_globalTint = Color.white;

	[SerializeField, Range(0, 2)]
	private float m_globalRimMultiplier;

	[SerializeField]
	private float m_shadowDistance = 40;
	
	[SerializeField]
	private bool m_fogEnabled = true;

	private List<LevelLight> m_sceneLights = new List<LevelLight>();

	private Color m_ambientLight;

	private Color m_fogColor;

	private Color m_heightFogColor;

	private float m_reflectionIntensity;

	private List<Renderer> m_transitionModelRenderers = new List<Renderer>();

	/// <summary>
	/// This is looked up on the current level each time, so it returns null when that level object
	/// has no LevelLighting.
	/// </summary>
	public static LevelLighting Instance
	{
		get
		{
			return LevelManager.Instance.CurrentLevel.GetComponent<LevelLighting>();
		}
	}

	public float SceneLightScale
	{
		set
		{
			// Multiplies the snapshots taken by UpdateShaderGlobals rather than the live values,
			// so repeated sets don't compound. For example, a baseline ambient of 0.4 at scale 0.5
			// always gives 0.2.
			m_sceneLightScale = value;
			Shader.SetGlobalFloat("_LightScale", m_sceneLightScale);

			RenderSettings.ambientLight = m_ambientLight * m_sceneLightScale;

			RenderSettings.fogColor = m_fogColor * m_sceneLightScale;
			RenderSettings.fog = m_fogEnabled;

			RenderSettings.reflectionIntensity = m_reflectionIntensity * m_sceneLightScale;

			PlayerCamera playerCamera = PlayerCamera.Instance;

			if (playerCamera != null)
			{
				DistanceAndHeightFog distanceFog = playerCamera.GetComponent<DistanceAndHeightFog>();

				if (distanceFog != null)
				{
					distanceFog.heightFogColor = m_heightFogColor * m_sceneLightScale;
				}
			}

			// Each light is set to its recorded Intensity times the scale, and the truth test
			// skips lights destroyed since Start.
			for (int i = 0; i < m_sceneLights.Count; i++)
			{
				LevelLight levelLight = m_sceneLights[i];

				if (levelLight.Light)
				{
					levelLight.Light.intensity = levelLight.Intensity * m_sceneLightScale;
				}
			}
		}
	}

	public float GlobalSpecular
	{
		set
		{
			m_globalSpecular = value;
			Shader.SetGlobalFloat("_GlobalSpecular", m_globalSpecular);
		}
	}

	public Color GlobalTint
	{
		set
		{
			m_globalTint = value;
			Shader.SetGlobalColor("_GlobalTint", m_globalTint);
		}
	}

	public Color GlobalSpecColor
	{
		set
		{
			m_globalSpecColor = value;
			Shader.SetGlobalColor("_GlobalSpecularColor", m_globalSpecColor);
		}
	}

	public float GlobalRimMultiplier
	{
		set
		{
			m_globalRimMultiplier = value;
			// One value drives three rim parameters: for example, 0.5 gives a front strength of
			// 100, a back strength of 0.5 and a rim power of 25.
			Shader.SetGlobalFloat("_FrontRimStrength", m_globalRimMultiplier * 200.0f);
			Shader.SetGlobalFloat("_BackRimStrength", m_globalRimMultiplier);
			Shader.SetGlobalFloat("_RimPower", m_globalRimMultiplier * 50.0f);
		}
	}

	public float ShadowDistance
	{
		set
		{
			m_shadowDistance = value;
			QualitySettings.shadowDistance = m_shadowDistance;
		}
	}

	void Awake()
	{
		// Fog stays off until Start reaches the SceneLightScale setter, which sets it from
		// m_fogEnabled.
		RenderSettings.fog = false;
	}

	void Start()
	{
		Light[] objects = FindObjectsOfType(typeof(Light)) as Light[];
		
		for (int i = 0; i < objects.Length; i++)
		{
			Light light = objects[i];
			
			// Lights found under a DontDestroyOnLoad parent are left out of scaling.
			if (ObjectUtils.GetParent<DontDestroyOnLoad>(light.transform) == null)
			{
				m_sceneLights.Add(new LevelLight()
				{
					Light = light,
					Intensity = light.intensity,
				});
			}
		}

		UpdateShaderGlobals();
	}

	public void UpdateShaderGlobals()
	{
		// This reads RenderSettings as the new baseline. If it is called while a scale below 1 is
		// applied, the already-scaled values become the baseline and dim further.
		m_ambientLight = RenderSettings.ambientLight;
		m_fogColor = RenderSettings.fogColor;
		m_reflectionIntensity = RenderSettings.reflectionIntensity;

		this.GlobalSpecular = m_globalSpecular;
		this.GlobalTint = m_globalTint;
		this.GlobalSpecColor = m_globalSpecColor;
		this.GlobalRimMultiplier = m_globalRimMultiplier;
		this.ShadowDistance = m_shadowDistance;

		Level level = Level.Instance;

		if (level != null)
		{
			CameraDefinition cameraDefinition = level.DefaultCameraPrefab;

			if (cameraDefinition != null)
			{
				DistanceAndHeightFog distanceFog = cameraDefinition.GetComponent<DistanceAndHeightFog>();

				if (distanceFog != null)
				{
					m_heightFogColor = distanceFog.heightFogColor;
				}
			}
		}

		this.SceneLightScale = m_sceneLightScale; // after the height fog's colour is read, which it scales
	}

	public void AddTransitionModel(Model a_model)
	{
		// Only renderers currently casting shadows are taken, so the reset turns back on exactly
		// these, and renderers in other modes are left alone.
		IEnumerable<Renderer> renderers = a_model.GetComponentsInChildren<Renderer>().Where(r => r.shadowCastingMode == ShadowCastingMode.On);

		foreach (Renderer renderer in renderers)
		{
			renderer.shadowCastingMode = ShadowCastingMode.Off;

			m_transitionModelRenderers.Add(renderer);
		}
	}

	public void ResetTransitionModels()
	{
		for (int i = 0; i < m_transitionModelRenderers.Count; i++)
		{
			Renderer a_transitionModelRenderer = m_transitionModelRenderers[i];

			// Renderers destroyed meanwhile are skipped, and clearing the list makes a second
			// reset do nothing.
			if (a_transitionModelRenderer)
			{
				a_transitionModelRenderer.shadowCastingMode = ShadowCastingMode.On;
			}
		}

		m_transitionModelRenderers.Clear();
	}

	public void EaseSceneLights(ITransition a_transition, float a_startProgress, float a_time, AnimationCurve a_lightScale)
	{
		// Cancels any earlier ease so two never drive the scale at once; this also stops every
		// other coroutine on this component.
		this.StopAllCoroutines();
		this.StartCoroutine(DoEaseSceneLights(a_transition, a_startProgress, a_time, a_lightScale));
	}

	private IEnumerator DoEaseSceneLights(ITransition a_transition, float a_startProgress, float a_time, AnimationCurve a_lightScale)
	{
		// Starts partway through: a start progress of 0.25 with a time of 2 begins at 0.5 s, with
		// t at 0.25. The loop ends when time reaches a_time or the transition is skipped.
		for (float time = a_startProgress * a_time; !a_transition.Skip && time < a_time; time += Time.deltaTime)
		{
			float t = (time / a_time);

			this.SceneLightScale = a_lightScale.Evaluate(t);

			yield return null;
		}

		// Snaps to the curve's end, so a skip or a frame that overshoots still finishes at the
		// final scale.
		this.SceneLightScale = a_lightScale.Evaluate(1.0f);
	}

	/// <summary>
	/// Pairs a light with its intensity from Start, which is the unscaled baseline that scaling
	/// multiplies.
	/// </summary>
	private struct LevelLight
	{
		public Light Light;
		public float Intensity;
	}
}
