using System.Collections;
using UnityEngine;

namespace Fentera.Environment
{
    /// <summary>
    /// This class attaches to the directional light in the scene and brightens it while a lightning source strikes.
    /// </summary>
    [RequireComponent (typeof(Light))]
    public class LightningLight : MonoBehaviour
    {
        /// <summary>
        /// The LightningSource instance that's currently striking.
        /// </summary>
        private LightningSource m_currentSource;

        /// <summary>
        /// The Light component attached to this GameObject.
        /// </summary>
        private Light m_light;

        /// <summary>
        /// How much to add to the light's current intensity during a strike.
        /// </summary>
        [SerializeField, Range(0, 30)] private float m_strikeLightIntensity = 1;

        /// <summary>
        /// How much to add to the light's current intensity during a lightning strike.
        /// </summary>
        public float StrikeLightIntensity { get => m_strikeLightIntensity; set => m_strikeLightIntensity = value; }

        private void OnEnable ()
        {
            // RequireComponent guarantees a Light, so this lookup finds one; it runs before
            // registering so the manager never reaches a light without it.
            m_light = GetComponent<Light> ();
            // Registration follows the enabled state, so disabled lights receive no strikes.
            LightningManager.AddLight (this);
        }

        private void OnDisable ()
        {
            LightningManager.RemoveLight (this);
        }

        /// <summary>
        /// Starts changing the main light based on the target LightningSource.
        /// </summary>
        /// <param name="a_source">The lightning source that will be used for this effect.</param>
        public void StartStrikeLighting (LightningSource a_source)
        {
            m_currentSource = a_source;

            // Each strike starts its own coroutine, and earlier ones keep running.
            StartCoroutine (ProcessStrikeLighting ());
        }

        /// <summary>
        /// Changes the main light based on the m_currentSource's settings.
        /// </summary>
        private IEnumerator ProcessStrikeLighting ()
        {
            // The light can sometimes have a reference missing, so make sure it exists first.
            if ((m_light == null) || (m_currentSource == null))
            {
                yield break;
            }

            // Save variables so we can use them later.
            var originalLightIntensity = m_light.intensity;
            // Example: base intensity 1 with StrikeLightIntensity 1 gives a peak of 2.
            var maxLightIntensity = m_light.intensity + StrikeLightIntensity;
            var strikeTime = m_currentSource != null ? m_currentSource.StrikeTime : 5;
            var elapsedTime = 0f;

            // Update the lighting over time.
            while (elapsedTime < strikeTime)
            {
                // This coroutine might be running on a destroyed instance.
                if ((m_light == null) || (m_currentSource == null))
                {
                    yield break;
                }

                // Change the light's intensity.
                var alpha = elapsedTime / strikeTime;
                // The noise is sampled at the global Time.time, so the flicker pattern depends on
                // when the strike happens, not on how far into the strike it is.
                var perlinNoise = Mathf.PerlinNoise (Time.time * m_currentSource.StrikeLightFlickerSpeed, 0);
                // Maps the 0..1 noise to -strength..strength. With strength 0.5 and noise 0.75 the
                // offset is 0.25.
                perlinNoise = Mathf.Lerp (-m_currentSource.StrikeLightFlickerStrength, m_currentSource.StrikeLightFlickerStrength, perlinNoise);
                // Curve value plus noise is clamped to 0..1, so intensity stays between the saved
                // base and the peak. Curve 1 plus 0.25 clamps to 1, the peak.
                m_light.intensity = Mathf.Lerp (originalLightIntensity, maxLightIntensity, Mathf.Clamp01 (m_currentSource.StrikeBrightnessCurve.Evaluate (alpha) + perlinNoise));

                // Count the time.
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            // Make sure to set exact values here.
            if (m_light != null)
            {
                // The loop ends before alpha reaches 1, so the saved base intensity is restored
                // here.
                m_light.intensity = originalLightIntensity;
            }
        }
    }
}
