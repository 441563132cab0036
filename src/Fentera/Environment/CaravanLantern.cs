using System.Collections;
using UnityEngine;

namespace Fentera.Environment
{
    /// <summary>
    /// The lantern of the caravan on the card table: dimmed for the intro, brought back to its default
    /// brightness after it (Intro).
    /// </summary>
    [RequireComponent (typeof(Light))]
    public class CaravanLantern : MonoBehaviour
    {
        /// <summary>
        /// The lantern in the scene.
        /// </summary>
        public static CaravanLantern Instance { get; private set; }

        /// <summary>
        /// The light's intensity during the intro.
        /// </summary>
        [SerializeField] private float m_introIntensity = 0;

        /// <summary>
        /// The light's intensity otherwise.
        /// </summary>
        [SerializeField] private float m_defaultIntensity = 1;

        private Light m_light;

        /// <summary>
        /// The last lantern to wake becomes Instance. OnDestroy clears it only while it still
        /// points here.
        /// </summary>
        private void Awake ()
        {
            Instance = this;
            m_light = GetComponent<Light> ();
        }

        private void OnDestroy ()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Fades the light to its intro intensity over a_time seconds.
        /// </summary>
        public void ToIntro (float a_time)
        {
            FadeTo (m_introIntensity, a_time);
        }

        /// <summary>
        /// Fades the light to its default intensity over a_time seconds.
        /// </summary>
        public void ToDefault (float a_time)
        {
            FadeTo (m_defaultIntensity, a_time);
        }

        private void FadeTo (float a_intensity, float a_time)
        {
            // A running fade is stopped first so that two fades never write the intensity at once.
            // The new fade starts from whatever intensity the light has now.
            StopAllCoroutines ();
            StartCoroutine (Fade (m_light.intensity, a_intensity, a_time));
        }

        private IEnumerator Fade (float a_from, float a_to, float a_time)
        {
            float elapsedTime = 0f;
            // When a_time is zero or less the loop is skipped and the target is set at once.
            while (elapsedTime < a_time)
            {
                m_light.intensity = Mathf.Lerp (a_from, a_to, elapsedTime / a_time);
                yield return null;
                // Time is advanced after the yield, so the first frame shows a_from exactly. The
                // step after the loop snaps to a_to.
                elapsedTime += Time.deltaTime;
            }

            m_light.intensity = a_to;
        }
    }
}
