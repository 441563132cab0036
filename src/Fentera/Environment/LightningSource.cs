using UnityEngine;

namespace Fentera.Environment
{
    /// <summary>
    /// This class attaches to the particle system of the first child in LightningSource.prefab and can be repeated as many times as necessary in a scene.
    /// </summary>
    public class LightningSource : MonoBehaviour
    {
        #region Serialized Fields

        /// <summary>
        /// A prefab that will spawn when this particle system plays.
        /// </summary>
        [SerializeField] private Transform m_soundEffect;

        /// <summary>
        /// The minimum amount of time between consecutive strikes.
        /// </summary>
        [SerializeField] private float m_strikeTime = 2f;

        /// <summary>
        /// How fast the light strike's flicker effect changes the light.
        /// </summary>
        [SerializeField, Range(0, 30)] private float m_strikeLightFlickerSpeed = 10;

        /// <summary>
        /// How much the light strike's flicker effect changes the lighting over time.
        /// </summary>
        [SerializeField, Range(0, 1)] private float m_strikeLightFlickerStrength = .5f;

        /// <summary>
        /// An animation curve that defines a multiplier for the intensity of the main light at each point during the strike.
        /// </summary>
        [SerializeField] private AnimationCurve m_strikeBrightnessCurve = AnimationCurve.Linear (0, 1, 1, 1);

        #endregion

        /// <summary>
        /// A reference used to play the visuals.
        /// </summary>
        private ParticleSystem m_particleSystem;

        /// <summary>
        /// The minimum amount of time between consecutive strikes. Used to calculate the time between two strikes.
        /// </summary>
        public float StrikeTime
        {
            // Used twice: as the length of the light effect in LightningLight and as the minimum
            // wait before the next strike in LightningManager.
            get => m_strikeTime;
            set => m_strikeTime = value;
        }

        /// <summary>
        /// How fast the light strike's flicker effect changes the light.
        /// </summary>
        public float StrikeLightFlickerSpeed
        {
            get => m_strikeLightFlickerSpeed;
            set => m_strikeLightFlickerSpeed = value;
        }

        /// <summary>
        /// How much the light strike's flicker effect changes the lighting over time.
        /// </summary>
        public float StrikeLightFlickerStrength
        {
            get => m_strikeLightFlickerStrength;
            set => m_strikeLightFlickerStrength = value;
        }

        /// <summary>
        /// An animation curve that defines a multiplier for the intensity of the main light at each point during the strike.
        /// </summary>
        public AnimationCurve StrikeBrightnessCurve
        {
            // Evaluated with a 0..1 fraction of the strike time. The default, a constant 1, keeps
            // the light at its peak for the whole strike.
            get => m_strikeBrightnessCurve;
            set => m_strikeBrightnessCurve = value;
        }

        /// <summary>
        /// Manually plays the particle system attached to this instance.
        /// </summary>
        public void Play ()
        {
            // Unity's bool conversion is false for both null and destroyed objects.
            if ( m_particleSystem )
            {
                // Passing true also plays child particle systems.
                m_particleSystem.Play (true);
            }

            if ( m_soundEffect && transform )
            {
                // The spawned copy gets no rotation and no parent, and this class never destroys
                // it.
                Instantiate (m_soundEffect, transform.position, Quaternion.identity);
            }
        }

        /// <summary>
        /// Sets up the variables that this script will use. Sets the particle system to not play on start.
        /// </summary>
        private void Awake ()
        {
            // The particle system is optional. A source without one still registers and can still
            // play its sound.
            m_particleSystem = GetComponent<ParticleSystem> ();

            // Stop the particle system so it only plays when a strike happens.
            if ( m_particleSystem )
            {
                var main = m_particleSystem.main;
                // The main module struct writes through to the particle system, so the setting
                // takes effect without reassigning it.
                main.playOnAwake = false;
                // Stops children too, in case anything already started playing.
                m_particleSystem.Stop (true);
            }
        }

        private void OnEnable ()
        {
            // Awake runs before OnEnable, so the particle system is already stopped by the time
            // the manager can pick this source.
            LightningManager.AddSource (this);
        }

        private void OnDisable ()
        {
            LightningManager.RemoveSource (this);
        }
    }
}
