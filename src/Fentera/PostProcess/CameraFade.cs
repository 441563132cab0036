/*
 * Image effect that blends the camera image toward a target colour by an alpha value. FadeToColor
 * and FadeOut move that alpha over time in coroutines shaped by the in and out curves, while
 * ClearFade and a zero-time FadeToColor set it at once. OnRenderImage feeds alpha and colour to a
 * material built lazily from the shader, or copies the image unchanged when unsupported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.PostProcess
{
	[RequireComponent(typeof(Camera))]
	public class CameraFade : MonoBehaviour
	{
		[SerializeField]
		Shader m_shader;
		Material m_material;

		[SerializeField]
		[Range(0f, 1f)]
		float m_blendAlpha = 0f;

		bool m_isFading = false;

		[SerializeField]
		AnimationCurve m_inCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[SerializeField]
		AnimationCurve m_outCurve = AnimationCurve.Linear(0, 0, 1, 1);

		bool m_isSupported = true;
		[SerializeField]
		Color m_targetColor = Color.clear;

		public bool IsFading
		{
			get { return m_isFading; }
		}

		public void FadeToColor(Color a_color, float a_time)
		{
			// A zero duration skips the coroutine: any running fade is stopped and full alpha is
			// applied immediately.
			if(a_time == 0)
			{
				StopAllCoroutines();
				m_isFading = false;
				enabled = true;
				m_blendAlpha = 1;
				m_targetColor = a_color;
			}
			else
			{
				StartCoroutine(ProcessFadeToColor(a_color, a_time));
			}
		}

		public void FadeOut(float a_time)
		{
			StartCoroutine(ProcessFadeOut(a_time));
		}

		public void ClearFade()
		{
			StopAllCoroutines();
			m_isFading = false;
			enabled = false;
			m_blendAlpha = 0;
			m_targetColor = Color.clear;
		}

		IEnumerator ProcessFadeToColor(Color a_color, float a_time)
		{
			// A fade already running wins; a request made during it is dropped, not queued.
			if(m_isFading)
				yield break;

			enabled = true;
			m_isFading = true;
			m_targetColor = a_color;
			float elapsedTime = 0;
			while(elapsedTime < a_time)
			{
				elapsedTime += Time.deltaTime;
				// Example: 0.5s into a 2s fade samples the curve at 0.25; the clamp keeps alpha
				// within 0..1 whatever the curve returns.
				m_blendAlpha = Mathf.Clamp01(m_inCurve.Evaluate(elapsedTime / a_time));
				yield return null;
			}
			m_isFading = false;
		}

		IEnumerator ProcessFadeOut(float a_time)
		{
			if(m_isFading)
				yield break;

			enabled = true;
			m_isFading = true;
			float elapsedTime = 0;
			while(elapsedTime < a_time)
			{
				elapsedTime += Time.deltaTime;
				// The out curve is inverted, so a linear curve takes alpha from 1 down to 0,
				// regardless of the alpha before the call.
				m_blendAlpha = 1 - Mathf.Clamp01(m_outCurve.Evaluate(elapsedTime / a_time));
				yield return null;
			}
			m_isFading = false;
		}

		void Awake()
		{
			CheckResources();
		}

		void OnEnable()
		{
			m_isSupported = true;
		}

		void OnDestroy()
		{
			if (m_material)
			{
				DestroyImmediate(m_material);	
			}
		}

		void Update()
		{
			// Once alpha is near zero the effect switches itself off; FadeToColor or the fade
			// coroutines turn it back on.
			if(Mathf.Approximately(m_blendAlpha, 0))
			{
				enabled = false;
			}
		}

		void OnRenderImage(RenderTexture a_source, RenderTexture a_destination)
		{
			// Checked every frame, so a missing material or a changed shader is rebuilt before
			// use.
			if(!CheckResources())
			{
				UnityEngine.Graphics.Blit(a_source, a_destination);
				return;
			}

			m_material.SetFloat("_Alpha", m_blendAlpha);
			m_material.SetColor("_TargetColor", m_targetColor);
			UnityEngine.Graphics.Blit(a_source, a_destination, m_material);
		}

		bool CheckResources()
		{
			CheckSupport();
			m_material = CheckShaderAndCreateMaterial(m_shader, m_material);

			if (!m_isSupported)
				ReportAutoDisable();

			return m_isSupported;
		}

		Material CheckShaderAndCreateMaterial (Shader s, Material m2Create)
		{
			if (!s)
			{ 
				Debug.Log("Missing shader in " + ToString ());
				enabled = false;
				return null;
			}
			
			// The existing material is reused only if it was built from this same shader;
			// otherwise a new one is made.
			if (s.isSupported && m2Create && m2Create.shader == s)
				return m2Create;
			
			if (!s.isSupported)
			{
				NotSupported ();
				Debug.Log("The shader " + s.ToString() + " on effect "+ ToString() + " is not supported on this platform!");
				return null;
			}
			else
			{
				m2Create = new Material (s);	
				// DontSave keeps the runtime material out of the scene; OnDestroy is what destroys
				// it.
				m2Create.hideFlags = HideFlags.DontSave;	
				if (m2Create)
					return m2Create;
				else return null;
			}
		}
		
		bool CheckSupport ()
		{
			m_isSupported = true;

			if (!SystemInfo.supportsImageEffects)
			{
				NotSupported ();
				return false;
			}
			
			return true;
		}
		
		void NotSupported ()
		{
			enabled = false;
			m_isSupported = false;			
		}
		
		void ReportAutoDisable ()
		{
			Debug.LogWarning("The image effect " + this.ToString() + " has been disabled as it's not supported on the current platform.");
		}
	}

}
