/*
 * Holds static debug-menu entries, marked with Debug attributes, that change rendering at runtime.
 * Some entries are one-shot actions that write Unity quality, frame-rate or screen settings.
 * Others are toggles whose setters apply shader keywords, replacement shaders or components to a
 * camera or scene objects. The six visualisation toggles (light overdraw, particle overdraw, mip,
 * shading, triangle size and contrast) are mutually exclusive: turning one on sets the other five
 * to false through their own setters. Camera-based modes find their camera through GetMainCamera
 * and remember in static fields what they must undo.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentera;
using Fentera.Cameras;
using Fentera.Graphics;

public static class DebugMenu_Graphics
{
	private const string k_category = "Graphics";
	private const string k_categoryExperiments = "Experiments";

	private static bool m_disableActorRendering = false;
	/// <summary>
	/// Holds only the renderers that this toggle switched off, so switching it back re-enables
	/// exactly those and no others.
	/// </summary>
	private static List<Renderer> m_disabledRenderers = new List<Renderer>();
	[Debug( "Disable Actor Rendering", "") ][DebugCategory( k_categoryExperiments )][DebugDontSaveOrLoad]
	public static bool DisableActorRendering
	{
		get
		{
			return m_disableActorRendering;
		}
		
		set
		{
			m_disableActorRendering = value;

			if (m_disableActorRendering)
			{
				// Clearing before collecting means the list never holds renderers from an earlier
				// pass.
				m_disabledRenderers.Clear();
				// Only actors that exist at the moment the flag is set are affected; actors
				// created afterwards keep rendering.
				Actor[] actors = Object.FindObjectsOfType(typeof(Actor)) as Actor[];
				foreach (Actor actor in actors)
				{
					Renderer[] rendererArray = actor.gameObject.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in rendererArray)
					{
						// Renderers that were already disabled are not recorded, so they stay
						// hidden when the flag is turned off again.
						if (r.enabled)
						{
							r.enabled = false;
							m_disabledRenderers.Add(r);
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < m_disabledRenderers.Count; ++i)
				{
					// Unity's overloaded bool test is false for renderers destroyed since they
					// were hidden, so those entries are skipped instead of being touched.
					if (m_disabledRenderers[i])
					{
						m_disabledRenderers[i].enabled = true;
					}
				}
				m_disabledRenderers.Clear();				
			}
			
		}
	}

	private static bool m_scorpioPreferFramerateOverQuality = false;
	[Debug( "Scorpio Prefer Framerate Over Quality", "Loweres resolution slightly on scorpio to target 60hz") ][DebugCategory( k_categoryExperiments )][DebugDontSaveOrLoad]
	public static bool ScorpioPreferFramerateOverQuality
	{
		get
		{
			return m_scorpioPreferFramerateOverQuality;
		}
		
		set
		{
			// Only stores the flag; the setter has no side effect of its own.
			m_scorpioPreferFramerateOverQuality = value;
		}
	}

	private static bool m_rainbowRefraction = false;
	[Debug("Rainbow Refraction", "Makes all refraction rainbows") ][DebugCategory(k_categoryExperiments)]
	public static bool RainbowRefraction
	{
		get
		{
			return m_rainbowRefraction;
		}
		
		set
		{
			m_rainbowRefraction = value;

			// The keyword is global, so it reaches every shader that has a RAINBOW_REFRACTION
			// variant.
			if(m_rainbowRefraction)
			{
				Shader.EnableKeyword("RAINBOW_REFRACTION");
			}
			else
			{
				Shader.DisableKeyword("RAINBOW_REFRACTION");
			}
		}
	}


	private static bool m_debugLightOverdraw = false;
	[Debug("Debug Light Overdraw", "Depicts the amount of overdraw per pixel caused by lights")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey(KeyCode.LeftControl, KeyCode.F1)]
	public static bool DebugLightOverdraw
	{
		get
		{
			return m_debugLightOverdraw;
		}

		set
		{
			// This early return on an unchanged value ends the chain of mutual-exclusion calls
			// below: turning a sibling mode off calls back into this setter with false, and that
			// call returns at once because the flag is already false.
			if(m_debugLightOverdraw == value)
			{
				return;
			}

			m_debugLightOverdraw = value;

			if (m_debugLightOverdraw)
			{
				// Only one visualisation mode may be active, so every other mode is switched off
				// before this one is set up.
				DebugParticleOverdraw = false;
				MipDebug = false;
				ShadingDebug = false;
				TriangleSizeDebug = false;
				DebugContrast = false;

				Camera main = GetMainCamera();
				if (main)
				{
					// Checking first keeps a second visualiser from being added if one is already
					// on the camera.
					if(!main.GetComponent<LightOverdrawVisualiser>())
					{
						main.gameObject.AddComponent<LightOverdrawVisualiser>();
					}
				}
				else
				{
					Debug.Log("Unable to find main camera");
					// With no camera the flag reverts to false, so the menu shows the mode as off.
					m_debugLightOverdraw = false;
				}
			}
			else
			{
				Camera main = GetMainCamera();
				if (main)
				{
					LightOverdrawVisualiser lightOverdraw = main.GetComponent<LightOverdrawVisualiser>();
					if (lightOverdraw != null)
					{
						// Object.Destroy removes the component at the end of the current frame
						// rather than immediately.
						Object.Destroy(lightOverdraw);
					}
				}
			}
		}
	}
	private static bool m_debugParticleOverdraw = false;
	[Debug("Debug Particle Overdraw", "Depicts the amount of overdraw per pixel caused by particles")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey(KeyCode.LeftControl, KeyCode.F2)]
	public static bool DebugParticleOverdraw
	{
		get
		{
			return m_debugParticleOverdraw;
		}

		set
		{
			if (m_debugParticleOverdraw == value)
			{
				return;
			}

			m_debugParticleOverdraw = value;

			// Same pattern as DebugLightOverdraw, but it adds and removes a
			// ParticleOverdrawVisualiser.
			if (m_debugParticleOverdraw)
			{
				DebugLightOverdraw = false;
				MipDebug = false;
				ShadingDebug = false;
				TriangleSizeDebug = false;
				DebugContrast = false;

				Camera main = GetMainCamera();
				if (main)
				{
					if (!main.GetComponent<ParticleOverdrawVisualiser>())
					{
						main.gameObject.AddComponent<ParticleOverdrawVisualiser>();
					}
				}
				else
				{
					Debug.Log("Unable to find main camera");
					m_debugParticleOverdraw = false;
				}
			}
			else
			{
				Camera main = GetMainCamera();
				if (main)
				{
					ParticleOverdrawVisualiser lightOverdraw = main.GetComponent<ParticleOverdrawVisualiser>();
					if (lightOverdraw != null)
					{
						Object.Destroy(lightOverdraw);
					}
				}
			}
		}
	}


	private static bool m_debugContrast = false;
	[Debug("Debug Contrast", "Visualizes the contrast of the final rendered image")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey( KeyCode.LeftControl, KeyCode.F6 )]
	public static bool DebugContrast
	{
		get
		{
			return m_debugContrast;
		}

		set
		{
			if (m_debugContrast == value)
			{
				return;
			}

			m_debugContrast = value;

			if (m_debugContrast)
			{
				DebugLightOverdraw = false;
				DebugParticleOverdraw = false;
				MipDebug = false;
				ShadingDebug = false;
				TriangleSizeDebug = false;

				// This mode only uses a global keyword and needs no camera, so it has no failure
				// branch.
				Shader.EnableKeyword("DEBUG_CONTRAST");
			}
			else
			{
				Shader.DisableKeyword("DEBUG_CONTRAST");
			}
		}
	}



	[Debug("Unlock Framerate", "Unlocks framerate")]
	[DebugCategory(k_categoryExperiments)]
	private static void UnlockFramerate()
	{
		// A vSyncCount of 0 turns vertical sync off, and a target of -1 leaves the frame rate at
		// the platform default.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = -1;
	}

	[Debug("Target Refresh", "Targets 60fps")]
	[DebugCategory(k_categoryExperiments)]
	private static void TargetRefresh()
	{
		// When vSyncCount is non-zero, Unity ignores targetFrameRate and presents once per
		// vertical blank, so a 60 Hz display gives 60 fps.
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = -1;
	}

	[Debug("Target Half Refresh", "Targets 30fps")]
	[DebugCategory(k_categoryExperiments)]
	private static void TargetHalfRefresh()
	{
		// A value of 2 waits for every second vertical blank, so a 60 Hz display gives 30 fps.
		QualitySettings.vSyncCount = 2;
		Application.targetFrameRate = -1;
	}

	/// <summary>
	/// Built lazily and cached by CreateMipColorsTexture, which MipDebug uses to fill the global
	/// mip-colour texture.
	/// </summary>
	private static Texture2D a_mipColoursTexture;
	public static Texture2D CreateMipColorsTexture()
	{
		// The Unity bool test also fails for a destroyed texture, so the texture is rebuilt in
		// that case.
		if (a_mipColoursTexture)
		{
			return a_mipColoursTexture;
		}

		// A 32x32 texture with a full mip chain has six levels: 32, 16, 8, 4, 2 and 1 pixels wide.
		a_mipColoursTexture = new Texture2D(32, 32, TextureFormat.ARGB32, true);
		// HideAndDontSave keeps the texture out of the hierarchy, stops it from being saved, and
		// keeps it from being unloaded along with a scene.
		a_mipColoursTexture.hideFlags = HideFlags.HideAndDontSave;


		// Each entry is indexed by mip level, so level 0 gets the first colour and level 5 the
		// last.
		Color[] colors = new Color[]
		{
			new Color(0, 0, 1, 0.8f),
			new Color(0, 0.5f, 1, 0.4f),
			new Color(1, 1, 1, 0f),
			new Color(1, 0.7f, 0, 0.2f),
			new Color(1, 0.3f, 0, 0.6f),
			new Color(1, 0, 0, 0.8f),
		};

		// For a 32x32 texture both values are 6, so every level gets a colour and the colors array
		// is never read past its end.
		int count = Mathf.Min(6, a_mipColoursTexture.mipmapCount); // We're only supporting the first 6 mip levels
		for (int level = 0; level < count; level++)
		{
			// Example: level 3 gives 32 >> 3 = 4, which makes a 4x4 block of 16 pixels. Max keeps
			// a shift that reaches 0 at one pixel.
			int width = Mathf.Max(a_mipColoursTexture.width >> level, 1);
			int height = Mathf.Max(a_mipColoursTexture.height >> level, 1);
			Color[] levelColors = new Color[width * height];
			for (int i = 0; i < levelColors.Length; i++)
			{
				levelColors[i] = colors[level];
			}

			a_mipColoursTexture.SetPixels(levelColors, level);
		}

		// Trilinear filtering blends neighbouring mip levels, so on screen the colours fade
		// between levels.
		a_mipColoursTexture.filterMode = FilterMode.Trilinear;
		// Passing false uploads the pixels without regenerating the mips, which would overwrite
		// the per-level colours with copies scaled down from level 0.
		a_mipColoursTexture.Apply(false);

		return a_mipColoursTexture;
	}

	private static bool s_mipDebug = false;
	[Debug("MipDebug", "Show mip map useage")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey(KeyCode.LeftControl, KeyCode.F3)]
	public static bool MipDebug
	{
		get
		{
			return s_mipDebug;
		}

		set
		{
			if(s_mipDebug == value)
			{
				return;
			}

			// Unlike the overdraw toggles, this setter assigns the field only after the shader and
			// the camera are found, so any failure leaves it false.
			if (value)
			{
				DebugLightOverdraw = false;
				DebugParticleOverdraw = false;
				ShadingDebug = false;
				TriangleSizeDebug = false;
				DebugContrast = false;

				a_mipColoursTexture = CreateMipColorsTexture();
				Shader.SetGlobalTexture("_SceneViewMipcolorsTexture", a_mipColoursTexture);

				Shader shader = Shader.Find("Hidden/Scene View Show Mips");
				if (shader)
				{
					Camera main = GetMainCamera();
					if (main)
					{
						// The camera is forced to forward rendering while the mode is active.
						// Turning the mode off resets it to UsePlayerSettings, not to the path the
						// camera had before.
						main.renderingPath = RenderingPath.Forward;
						// With the RenderType tag, each object is drawn with the replacement
						// subshader whose RenderType value matches its own; objects with no match
						// are not drawn.
						main.SetReplacementShader(shader, "RenderType");
						s_mipDebug = true;
					}
					else
					{
						Debug.Log("Unable to find main camera");
						s_mipDebug = false;
					}
				}
				else
				{
					Debug.Log("Unable to find Hidden/MipMapUsage");
					s_mipDebug = false;
				}
			}
			else
			{
				Camera main = GetMainCamera();
				if (main)
				{
					// Turning the mode off undoes both camera changes even if the mode never
					// managed to attach.
					main.ResetReplacementShader();
					main.renderingPath = RenderingPath.UsePlayerSettings;
				}
				s_mipDebug = false;
			}
		}
	}

	private static bool s_shadingDebug = false;
	[Debug("Shading Visualization", "Show shading results")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey(KeyCode.LeftControl, KeyCode.F4)]
	public static bool ShadingDebug
	{
		get
		{
			return s_shadingDebug;
		}

		set
		{
			if (s_shadingDebug == value)
			{
				return;
			}

			if(value)
			{
				DebugLightOverdraw = false;
				DebugParticleOverdraw = false;
				MipDebug = false;
				TriangleSizeDebug = false;
				DebugContrast = false;

				// The PBRDEBUG_LIGHTING keyword is enabled before the shader lookup and is
				// disabled again only in the off branch.
				Shader.EnableKeyword("PBRDEBUG_LIGHTING");
				Shader shader = Shader.Find("Hidden/Scene View Debug Standard");
				if (shader)
				{
					Camera main = GetMainCamera();
					if (main)
					{
						main.renderingPath = RenderingPath.Forward;
						main.SetReplacementShader(shader, "RenderType");
						s_shadingDebug = true;
					}
					else
					{
						Debug.Log("Unable to find main camera");
						s_shadingDebug = false;
					}
				}
				else
				{
					Debug.Log("Unable to find Hidden/Scene View Debug Standard");
					s_shadingDebug = false;
				}
			}
			else
			{
				Camera main = GetMainCamera();
				if (main)
				{
					main.ResetReplacementShader();
					main.renderingPath = RenderingPath.UsePlayerSettings;
				}
				s_shadingDebug = false;

				Shader.DisableKeyword("PBRDEBUG_LIGHTING");
			}
		}
	}

	private static bool s_triangleSizeDebug = false;
	/// <summary>
	/// Holds the camera's clear flags from the moment triangle-size mode starts, so they can be
	/// restored when it ends.
	/// </summary>
	private static CameraClearFlags s_originalClearFlags;
	[Debug("Triangle Size", "Show triangle sizes")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey(KeyCode.LeftControl, KeyCode.F5)]
	public static bool TriangleSizeDebug
	{
		get
		{
			return s_triangleSizeDebug;
		}

		set
		{
			if (s_triangleSizeDebug == value)
			{
				return;
			}

			if(value)
			{
				DebugLightOverdraw = false;
				DebugParticleOverdraw = false;
				ShadingDebug = false;
				MipDebug = false;
				DebugContrast = false;

				Shader.EnableKeyword("TRIANGLESIZE");
				Shader shader = Shader.Find("Hidden/Wireframe Doublesided");
				if(shader)
				{
					Camera main = GetMainCamera();
					if(main)
					{
						s_originalClearFlags = main.clearFlags;

						// Saving the clear flags first is what allows the restore below; without
						// the save they would stay SolidColor.
						main.clearFlags = CameraClearFlags.SolidColor; // We don't want to see the skybox when debugging tri size
						main.renderingPath = RenderingPath.Forward;
						// An empty tag makes every object render with the replacement shader,
						// whatever tags it has.
						main.SetReplacementShader(shader, string.Empty);
						s_triangleSizeDebug = true;
					}
					else
					{
						Debug.Log("Unable to find main camera");
						s_triangleSizeDebug = false;
					}
				}
				else
				{
					Debug.Log("Unable to find Hidden/Wireframe Doublesided");
					s_triangleSizeDebug = false;
				}
			}
			else
			{
				Shader.DisableKeyword("TRIANGLESIZE");
				Camera main = GetMainCamera();
				if(main)
				{
					// Restores the clear flags saved when the mode was turned on.
					main.clearFlags = s_originalClearFlags;

					main.ResetReplacementShader();
					main.renderingPath = RenderingPath.UsePlayerSettings;
				}
				s_triangleSizeDebug = false;
			}
		}
	}

	private static bool s_disableRendering = false;
	[Debug("Disable Rendering", "Disables Rendering from the main camera")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	[DebugHotkey(KeyCode.LeftControl, KeyCode.F7)]
	public static bool DisableRendering
	{
		get
		{
			return s_disableRendering;
		}

		set
		{
			if (s_disableRendering == value)
			{
				return;
			}
			// The camera component itself is enabled or disabled, so the camera draws nothing
			// while its GameObject stays in place.
			s_disableRendering = value;

			Camera cam = GetMainCamera();
			Debug.LogWarning("Setting Camera enabled: " + cam.name + "->" + !s_disableRendering);
			cam.enabled = !s_disableRendering;
		}
	}

	[Debug("Camera Reset Hack", "Test camera reset hack to fix flickering on ps4")]
	[DebugCategory(k_categoryExperiments)]
	private static void CameraResetHack()
	{
		// Deactivating and then reactivating the UI camera's GameObject in one call runs its
		// components' disable and enable handling back to back.
		UI3D.Instance.UICamera.gameObject.SetActive(false);
		UI3D.Instance.UICamera.gameObject.SetActive(true);
	}

	private static bool m_destroyFramerate = false;
	[Debug( "Destroy Framerate", "Causes periods of 5 good frames, followed by 5 >100ms frames" ) ][DebugCategory( k_categoryExperiments )][DebugDontSaveOrLoad]
	public static bool DestroyFramerate
	{
		get
		{
			return m_destroyFramerate;
		}

		set
		{
			if( m_destroyFramerate == value )
			{
				return;
			}

			m_destroyFramerate = value;

			if( m_destroyFramerate )
			{
				// Without a Game instance there is nothing to attach the destroyer to, so the flag
				// reverts to false.
				if( Game.Instance )
				{
					// Checking first keeps a second FramerateDestroyer from being added.
					if( ! Game.Instance.GetComponent<FramerateDestroyer>() )
					{
						Game.Instance.gameObject.AddComponent<FramerateDestroyer>();
					}
				}
				else
				{
					m_destroyFramerate = false;
				}
			}
			else
			{
				if( Game.Instance )
				{
					FramerateDestroyer destroyer = Game.Instance.GetComponent<FramerateDestroyer>();
					if( destroyer != null )
					{
						Object.Destroy( destroyer );
					}
				}
			}
		}
	}


	private static Camera GetMainCamera()
	{
		// Fallback order: Camera.main (the enabled camera tagged MainCamera), then the
		// PlayerCamera instance's Camera, then the UICamera3D instance's Camera.
		if (Camera.main)
		{
			return Camera.main;
		}
		else if (PlayerCamera.Instance)
		{
			return PlayerCamera.Instance.GetComponent<Camera>();
		}
		else if(UICamera3D.Instance)
		{
			return UICamera3D.Instance.GetComponent<Camera>();
		}

		// Returns null when none of the three is available.
		return null;
	}

	/// <summary>
	/// Backing field for GrassDensity; it starts at 1.
	/// </summary>
	private static float m_grassDensity = 1.0f;
	/// <summary>
	/// Backing field for ForceForwardRendering. The visualisation modes also change renderingPath
	/// without reading this flag.
	/// </summary>
	private static bool a_forceForwardRendering = false;

	[Debug("Set resolution: 1080", "")][DebugCategory(k_categoryExperiments)]
	private static void SetResolution1080()
	{
		// The third argument requests fullscreen. The other resolution actions below also pass it.
		Screen.SetResolution(1920,  1080, true);
	}

	[Debug("Set resolution: 900", "")][DebugCategory(k_categoryExperiments)]
	private static void SetResolution900()
	{
		Screen.SetResolution(1600, 900, true);
	}

	[Debug("Set resolution: 720", "")][DebugCategory(k_categoryExperiments)]
	private static void SetResolution720()
	{
		Screen.SetResolution(1280, 720, true);
	}

	[Debug("Set resolution: 960x720", "")][DebugCategory(k_categoryExperiments)]
	private static void SetResolution720HalfWidth()
	{
		Screen.SetResolution( 960, 720, true );
	}

	[Debug("Set resolution: 648", "")][DebugCategory(k_categoryExperiments)]
	private static void SetResolution620()
	{
		Screen.SetResolution(1152, 648, true);
	}

	[Debug("Set Switch Shadow Settings Low", "")][DebugCategory(k_categoryExperiments)]
	private static void SetSwitchShadowSettingsLow()
	{
		QualitySettings.shadows = ShadowQuality.All;
		QualitySettings.shadowResolution = ShadowResolution.Low;
		// Zero cascades means directional-light shadows use a single shadow map.
		QualitySettings.shadowCascades = 0;
	}

	[Debug("Set Switch Shadow Settings Mid", "")][DebugCategory(k_categoryExperiments)]
	private static void SetSwitchShadowSettingsMid()
	{
		QualitySettings.shadows = ShadowQuality.All;
		QualitySettings.shadowResolution = ShadowResolution.Medium;
		QualitySettings.shadowCascades = 0;
	}


	[Debug("Shadow Distance 15", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void ShadowDistance15()
	{
		// Shadows are not drawn beyond this distance from the camera. The actions below differ
		// only in the distance they set.
		QualitySettings.shadowDistance = 15.0f;
	}

	[Debug("Shadow Distance 25", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void ShadowDistance25()
	{
		QualitySettings.shadowDistance = 25.0f;
	}

	[Debug("Shadow Distance 50", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void ShadowDistance50()
	{
		QualitySettings.shadowDistance = 50.0f;
	}

	[Debug("Shadow Distance 100", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void ShadowDistance100()
	{
		QualitySettings.shadowDistance = 100.0f; 
	}

	[Debug("One Bone", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void BonesOne()
	{
		// Sets how many bones may influence each skinned vertex.
		QualitySettings.blendWeights = BlendWeights.OneBone;
	}

	[Debug("Two Bone", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void BonesTwo()
	{
		QualitySettings.blendWeights = BlendWeights.TwoBones;
	}

	[Debug("Four Bone", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void BonesFour()
	{
		QualitySettings.blendWeights = BlendWeights.FourBones;
	}

	[Debug("Shadow Projection: Stable Fit", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void ShadowProjectionStableFit()
	{
		// Stable fit reduces shadow shimmer as the camera moves; close fit spends the shadow-map
		// resolution more tightly on the visible area.
		QualitySettings.shadowProjection = ShadowProjection.StableFit;
	}

	[Debug("Shadow Projection: Close Fit", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void ShadowProjectionCloseFit()
	{
		QualitySettings.shadowProjection = ShadowProjection.CloseFit;
	}

	[Debug("Grass Density", "")][DebugCategory(k_categoryExperiments)][DebugRange(0.0f, 1.0f, 0.1f)][DebugDontSaveOrLoad]
	public static float GrassDensity
	{
		get
		{
			return m_grassDensity;
			
		}

		set
		{
			if (m_grassDensity == value)
			{
				return;
			}

			m_grassDensity = value;

			// Applies only to terrains loaded at the moment of setting. detailObjectDensity scales
			// how many detail objects are drawn, from 0 (none) to 1 (all).
			Terrain[] terrains = Object.FindObjectsOfType(typeof(Terrain)) as Terrain[];
			foreach(Terrain terrain in terrains)
			{
				terrain.detailObjectDensity = m_grassDensity;
			}
		}
	}


	[Debug("Disable Low Quality Objects", "")]
	[DebugCategory(k_categoryExperiments)]
	private static void DisableLowQualityObjects()
	{
		// Calls DisableAll on each LowQualityObjectManager in the loaded scenes.
		LowQualityObjectManager[] lqobs = Object.FindObjectsOfType( typeof( LowQualityObjectManager ) ) as LowQualityObjectManager[];
		foreach( LowQualityObjectManager lqob in lqobs )
		{
			lqob.DisableAll();
		}
	}

	[Debug( "Enable Low Quality Objects", "" ) ][DebugCategory( k_categoryExperiments )] 
	private static void EnableLowQualityObjects()
	{
		LowQualityObjectManager[] lqobs = Object.FindObjectsOfType( typeof( LowQualityObjectManager ) ) as LowQualityObjectManager[];
		foreach( LowQualityObjectManager lqob in lqobs )
		{
			lqob.EnableAll();
		}
	}



	[Debug("Force Forward Rendering", "Force Forward Rendering")]
	[DebugCategory(k_categoryExperiments)]
	[DebugDontSaveOrLoad]
	public static bool ForceForwardRendering
	{
		get
		{
			return a_forceForwardRendering;
		}

		set
		{
			if (a_forceForwardRendering == value)
			{
				return;
			}

			a_forceForwardRendering = value;

			// The flag changes even when no camera is found; the camera is updated only if one
			// exists.
			if (value)
			{
				Camera main = GetMainCamera();
				if (main)
				{
					main.renderingPath = RenderingPath.Forward;
				}

			}
			else
			{
				Camera main = GetMainCamera();
				if (main)
				{
					main.renderingPath = RenderingPath.UsePlayerSettings;
				}
			}
		}
	}
}
