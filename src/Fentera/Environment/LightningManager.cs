using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fentera.Environment
{
    /// <summary>
    /// Singleton that counts down to random strikes, then plays one registered source and drives
    /// every registered LightningLight with it.
    /// </summary>
    public class LightningManager : MonoBehaviour
    {
        /// <summary>
        /// This class is a singleton.
        /// If any other singleton instances are in a scene, the first one to awake is kept and made persistent and the others are destroyed.
        /// </summary>
        private static LightningManager s_instance;

        /// <summary>
        /// In seconds. Counts down from the minimum time it takes for a strike to pass through the clouds to a random acceptable time based on the LightingAmount.
        /// </summary>
        private float m_timeUntilNextStrike;

        /// <summary>
        /// A list of all lightning sources in the scene.
        /// </summary>
        private static List<LightningSource> s_lightningSources = new List<LightningSource> (5);

        /// <summary>
        /// A list of all lightning lights in the scene.
        /// </summary>
        private static List<LightningLight> s_lightningLights = new List<LightningLight> (5);

        /// <summary>
        /// The LightningSource instance that's currently striking.
        /// </summary>
        private LightningSource m_currentSource;

        /// <summary>
        /// 0 = least frequent lightning (longest max wait)
        /// 1 = most frequent lightning (shortest max wait)
        /// </summary>
        private float m_lightningAmount = 0.25f;

        /// <summary>
        /// Gets whether or not the manager currently has a valid instance created.
        /// Use the Instance property to ensure the object exists first.
        /// </summary>
        public static bool DoesInstanceExist => s_instance != null;

        /// <summary>
        /// References the LightningManager instance that currently exists.
        /// If none exist, then one will be created. If more than one exist in the scene, the effects might break. This object is persistent.
        /// </summary>
        public static LightningManager Instance
        {
            get
            {
                // Try to find an instance if the singleton breaks for whatever reason.
                if (s_instance == null)
                {
                    // Recovery path for when the static reference is null, for example on access
                    // before Awake or after the instance was destroyed.
                    s_instance = (LightningManager)FindObjectOfType (typeof (LightningManager));

                    // Warn if more than one instance exists.
                    if (FindObjectsOfType (typeof (LightningManager)).Length > 1)
                    {
                        // Returns whichever instance the search found, without making it
                        // persistent.
                        Debug.Log ("More than one LightningManager exists. This should never be the case. Reopening the scene might solve this.");
                        return s_instance;
                    }

                    // If there still isn't one, create it.
                    if (s_instance == null)
                    {
                        // Only reached when no LightningManager exists in the loaded scenes.
                        var instanceGameObject = new GameObject ();
                        s_instance = instanceGameObject.AddComponent<LightningManager> ();
                        instanceGameObject.name = typeof (LightningManager).ToString ();

                        // Make the instance persistent, if we are in play mode.
                        if (Application.isPlaying)
                        {
                            // DontDestroyOnLoad is only applied in play mode; in edit mode the
                            // object stays part of the scene.
                            DontDestroyOnLoad (s_instance.gameObject);
                        }

                        Debug.Log ("LightningManager instance created");
                    }

                    // Make the instance persistent, if we are in play mode.
                    else if (Application.isPlaying)
                    {
                        // A found scene instance is made persistent here as well as in its own
                        // Awake.
                        DontDestroyOnLoad (s_instance.gameObject);
                    }
                }

                return s_instance;
            }
            private set => s_instance = value;
        }

        /// <summary>
        /// How frequently lightning strikes.
        /// </summary>
        public float LightningAmount { get => m_lightningAmount; set => m_lightningAmount = value; }

        /// <summary>
        /// A reference to a light component used for effects.
        /// </summary>
        public Light MainLight { get; set; }

        /// <summary>
        /// Whether or not lightning can strike.
        /// </summary>
        public bool IsLightningEnabled { get; private set; }

        /// <summary>
        /// The countdown is reset before enabling so Update does not act on an old, possibly
        /// negative countdown.
        /// </summary>
        public void EnableLightning ()
        {
            ResetStrikeTime ();
            IsLightningEnabled = true;
            // Stops coroutines on this manager only; the flicker coroutines run on each
            // LightningLight and keep going.
            StopAllCoroutines ();
        }

        public void DisableLightning ()
        {
            IsLightningEnabled = false;
            StopAllCoroutines ();
        }

        #region Adding

        /// <summary>
        /// Adds a LightningSource object to the static list.
        /// </summary>
        /// <param name="a_source">The LightningSource to add.</param>
        public static void AddSource (LightningSource a_source)
        {
            // The lists are static so sources and lights that enable before any manager exists are
            // still collected. Duplicates are not checked.
            s_lightningSources.Add (a_source);
        }

        /// <summary>
        /// Removes a LightningSource object from the static list.
        /// </summary>
        /// <param name="a_source">The LightningSource to remove.</param>
        public static void RemoveSource (LightningSource a_source)
        {
            s_lightningSources.Remove (a_source);
        }

        /// <summary>
        /// Adds a LightningLight object to the static list.
        /// </summary>
        /// <param name="a_light">The LightningLight to add.</param>
        public static void AddLight (LightningLight a_light)
        {
            s_lightningLights.Add (a_light);
        }

        /// <summary>
        /// Removes a LightningLight object from the static list.
        /// </summary>
        /// <param name="a_light">The LightningLight to remove.</param>
        public static void RemoveLight (LightningLight a_light)
        {
            s_lightningLights.Remove (a_light);
        }

        #endregion

        /// <summary>
        /// Called when a lightning strike is ready to play visually. This function will play a source selected at random.
        /// </summary>
        public void Strike ()
        {
            if (!IsLightningEnabled)
            {
                return;
            }

            if (s_lightningSources.Count == 0)
            {
                Debug.Log ("No lightning sources. Cannot play lightning strike.");
                // The countdown is reset so Update does not log every frame while there are no
                // sources; it retries after the next wait.
                ResetStrikeTime ();
                return;
            }

            // The int overload excludes the max, giving an index from 0 to Count - 1.
            var source = Random.Range (0, s_lightningSources.Count);
            m_currentSource = s_lightningSources [source];
            m_currentSource.Play ();

            // Every registered light follows the same source for this strike.
            for (var x = 0; x < s_lightningLights.Count; ++x)
            {
                s_lightningLights [x].StartStrikeLighting (m_currentSource);
            }

            // Runs after m_currentSource is set, so the next wait uses this source's StrikeTime as
            // its minimum.
            ResetStrikeTime ();
        }

        /// <summary>
        /// Uses a countdown variable to decrement the time to zero. If reaches zero, then calls Strike.
        /// </summary>
        private void Update ()
        {
            if (!IsLightningEnabled)
            {
                return;
            }

            m_timeUntilNextStrike -= Time.deltaTime;

            // Uses <= so a countdown landing exactly on zero still strikes.
            if (m_timeUntilNextStrike <= 0)
            {
                Strike ();
            }
        }

        /// <summary>
        /// Resets the strike countdown in seconds. 
        /// The min time is used from the assigned source's strike time, and the max time is calculated using the assigned lightning amount value.
        /// </summary>
        private void ResetStrikeTime ()
        {
            // Before any strike has chosen a source, the minimum wait is 5 seconds.
            var a = m_currentSource != null ? m_currentSource.StrikeTime : 5;
            // Mathf.Lerp clamps LightningAmount to 0..1. Example: StrikeTime 2 and amount 0.25
            // give 2 + 47.5, a wait of 2 to 49.5 seconds.
            var b = a + Mathf.Lerp(60, 10, LightningAmount);
            m_timeUntilNextStrike = Random.Range (a, b);
        }

        /// <summary>
        /// Called when the object first exists in a scene.
        /// Sets up the singleton (defaults to an existing one if one already exists).
        /// </summary>
        private void Awake ()
        {
            // If the Singleton was not created yet, use this one.
            if (s_instance == null)
            {
                // The first manager to awake becomes the instance.
                s_instance = this;

                // Make the instance persistent. Check to make sure we are in play mode before doing so.
                if (Application.isPlaying)
                {
                    // Applied to the component, this keeps its whole GameObject hierarchy across
                    // scene loads.
                    DontDestroyOnLoad (this);
                }
            }

            // Self-destruct if there is more than one LightningManager instance. Otherwise, the effects can break and double-strike.
            else if (s_instance != this)
            {
                Debug.Log ("LightningManager instance destroyed. Singleton instance already exists.");
                // Destroys the whole duplicate GameObject at once, not just this component.
                DestroyImmediate (gameObject);
            }
        }

        private void OnDestroy ()
        {
            // The reference is cleared only when it points to this object, so destroying a
            // duplicate leaves the real instance registered.
            if (s_instance == this)
            {
                s_instance = null;
            }

            StopAllCoroutines ();
        }
    }
}
