using UnityEngine;

namespace Sapphire.PostProcess
{
	// The camera's combined post effect: bloom (and its low quality form), lens dirt, chromatic aberration,
	// vignetting, dithering, gamma, and an overlay colour or texture blended in. It keeps what it is set
	// (nothing is drawn here).
	[RequireComponent(typeof(Camera))]
	public class HoFUberPostProcessing : MonoBehaviour
	{
		public bool EnableBloom = true;
		public bool UseLowQualityBloom;
		/// <summary>
		/// Bloom strength defaults to 1, while lens dirt and the overlay contributions default to
		/// 0.
		/// </summary>
		public float Strength = 1.0f;
		public float LensDirtStrength;
		public bool EnableChromaticAberration;
		public bool EnableVignetting;
		public bool EnableDithering;
		public float GammaAdjustment = 1.0f;

		public bool EnableOverlayColor;
		/// <summary>
		/// Defaults to Color.clear, which is fully transparent.
		/// </summary>
		public Color OverlayColor = Color.clear;
		public float OverlayColorContribution;

		public bool EnableOverlayTexture;
		public Texture OverlayTexture;
		public float OverlayTextureContribution;
	}

	// A glare (light streaks) effect of the camera; switched by the bloom quality
	[RequireComponent(typeof(Camera))]
	public class Glare : MonoBehaviour
	{
	}

	// Splits the colours of the picture towards its edges by the dispersion
	[RequireComponent(typeof(Camera))]
	public class ChromaticAberration : MonoBehaviour
	{
		/// <summary>
		/// Defaults to 0.
		/// </summary>
		public float Dispersion;
	}
}
