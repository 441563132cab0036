/*
 * Camera image effect that draws a tunnel transition through a material built from m_shader.
 * StartTransitionToMidFade enables the camera and fades the tunnel in, then, once m_infiniteLoad
 * is false, has the current frame captured into a start cache. StartTransitionToEndFade blends
 * from that cache to the live image, fades out, disables the camera and frees the caches. On each
 * rendered frame OnRenderImage maps FadeIn through the curves, passes the values to the material
 * and binds the live image on the side that is not cached. Optional sound prefabs become inactive
 * children in play mode, and the phases switch them on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sapphire.PostProcess;

namespace Fentera.PostProcess
{
    using Graphics = UnityEngine.Graphics;
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class Wormhole : MonoBehaviour
    {
        [SerializeField] private SoundEffectController m_introSoundEffectPrefab;
        [SerializeField] private SoundEffectController m_loadingSoundEffectPrefab;
        [SerializeField] private SoundEffectController m_outroSoundEffectPrefab;

        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_fadeIn;
        public float FadeIn { get { return m_fadeIn; } set { m_fadeIn = value; } }
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_transition;
        public float Transition { get { return m_transition; } set { m_transition = value; } }
        [Range(0.0f, 5.0f)]
        [SerializeField] private float m_textureStretch;
        public float TextureStretch { get { return m_textureStretch; } set { m_textureStretch = value; } }
        [SerializeField] private AnimationCurve m_textureStretchCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve TextureStretchCurve { get { return m_textureStretchCurve; } set { m_textureStretchCurve = value; } }
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_noiseStrength;
        public float NoiseStrength { get { return m_noiseStrength; } set { m_noiseStrength = value; } }
        [SerializeField] private AnimationCurve m_fadeInCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve FadeInCurve { get { return m_fadeInCurve; } set { m_fadeInCurve = value; } }
        [SerializeField] private AnimationCurve m_slowDownCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve SlowDownCurve { get { return m_slowDownCurve; } set { m_slowDownCurve = value; } }
        [SerializeField] private AnimationCurve m_noiseStrengthCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve NoiseStrengthCurve { get { return m_noiseStrengthCurve; } set { m_noiseStrengthCurve = value; } }
        [SerializeField] private AnimationCurve m_tunnelFadeCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve TunnelFadeCurve { get { return m_tunnelFadeCurve; } set { m_tunnelFadeCurve = value; } }
        [SerializeField] private AnimationCurve m_rotationSpeedCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve RotationSpeedCurve { get { return m_rotationSpeedCurve; } set { m_rotationSpeedCurve = value; } }
        [SerializeField] private AnimationCurve m_rotationOffsetAlphaCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve RotationOffsetAlphaCurve { get { return m_rotationOffsetAlphaCurve; } set { m_rotationOffsetAlphaCurve = value; } }
        [SerializeField] private AnimationCurve m_rotationOutCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve RotationOutCurve { get { return m_rotationOutCurve; } set { m_rotationOutCurve = value; } }
        [Range(-2.0f, 2.0f)]
        [SerializeField] private float m_speed = 1.0f;
        public float Speed { get { return m_speed; } set { m_speed = value; } }
        [Range(-2.0f, 2.0f)]
        [SerializeField] private float m_rotationSpeed = 0.3f;
        public float RotationSpeed { get { return m_rotationSpeed; } set { m_rotationSpeed = value; } }
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_rotationOffsetAlpha = 0.0f;
        public float RotationOffsetAlpha { get { return m_rotationOffsetAlpha; } set { m_rotationOffsetAlpha = value; } }
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_tunnelFade = 0.0f;
        public float TunnelFade { get { return m_tunnelFade; } set { m_tunnelFade = value; } }
        [SerializeField] private Vector2 m_centerOffset = Vector2.zero;
        public Vector2 CenterOffset { get { return m_centerOffset; } set { m_centerOffset = value; } }
        [SerializeField] private Texture2D m_noiseTexture;
        public Texture2D NoiseTexture { get { return m_noiseTexture; } set { m_noiseTexture = value; } }
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_chromaticAberrationStrength = 0.2f;
        public float ChromaticAberrationStrength { get { return m_chromaticAberrationStrength; } set { m_chromaticAberrationStrength = value; } }
        [SerializeField] private AnimationCurve m_chromaticAberrationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        public AnimationCurve ChromaticAberrationCurve { get { return m_chromaticAberrationCurve; } set { m_chromaticAberrationCurve = value; } }

        /// <summary>
        /// These are frozen frames captured by OnRenderImage. Either may be null, and the binding
        /// code checks before using them.
        /// </summary>
        private RenderTexture m_startCache;
        private RenderTexture m_endCache;
        /// <summary>
        /// True while the live camera image is the start side of the blend. It becomes false once
        /// the start cache holds the captured frame and the live image becomes the end side.
        /// </summary>
        private bool m_startTextureIsCameraTexture = true;
        private float m_currentPosition = 0.0f;
        private float m_currentRotation = 0.0f;
        private float m_currentOffsetTime = 0.0f;
        /// <summary>
        /// Requests set by the public copy methods and consumed by the next OnRenderImage, which
        /// makes the copy and clears the flag, so each request captures exactly one rendered frame.
        /// </summary>
        private bool m_copyMainTextureToStartCache = false;
        private bool m_copyMainTextureToEndCache = false;

        [SerializeField] private Shader m_shader = null;
        private Material m_material = null;
        private bool m_isSupported = true;
        private float m_currentScaledTime = 0.0f;
        /// <summary>
        /// While this is true, StartTransitionToMidFade waits each frame after its fade-in and does
        /// not capture the start cache.
        /// </summary>
        [SerializeField] private bool m_infiniteLoad = true;

        private HoFUberPostProcessing m_bloom = null;
        private ChromaticAberration m_chromaticAberration = null;

        private SoundEffectController m_introSoundEffectController;
        private SoundEffectController m_loadingSoundEffectController;
        private SoundEffectController m_outroSoundEffectController;

        public void CopyMainTextureToStartCache()
        {
            m_copyMainTextureToStartCache = true;
        }

        public void CopyMainTextureToEndCache()
        {
            m_copyMainTextureToEndCache = true;
        }

        /// <summary>
        /// Destroys both captured frames and nulls the fields so that OnRenderImage skips binding
        /// them.
        /// </summary>
        public void ClearCaches()
        {
            Object.Destroy(m_startCache);
            Object.Destroy(m_endCache);
            m_startCache = null;
            m_endCache = null;
        }

        public IEnumerator StartTransitionToMidFade()
        {
            // Waits one frame before changing any state.
            yield return null;

            // Start with camera texture
            m_startTextureIsCameraTexture = true;

            // Set to 'expand' direction
            m_speed = -1.0f;
            m_fadeIn = 0.0f;
            m_transition = 0.0f;
            m_currentRotation = 0.0f;
            m_rotationSpeed = 0.0f;
            GetComponent<Camera>().enabled = true;

            if(m_introSoundEffectController)
            {
                m_introSoundEffectController.gameObject.SetActive(true);
            }

            if(m_loadingSoundEffectController)
            {
                m_loadingSoundEffectController.Volume = 1.0f;
                m_loadingSoundEffectController.gameObject.SetActive(true);
            }

            // Fade to near
            float fadeInTime = 3.0f;
            float elapsedTime = 0.0f;
            // Time advances only while timeScale is above zero, and by at most 0.1 seconds per
            // frame. A pause therefore freezes the fade, and a slow frame cannot skip it, so the
            // 3-second fade takes at least 30 frames. Alpha runs from 0 to 1 and feeds the fade-in
            // curve, the rotation speed curve (scaled to a quarter) and the rotation offset curve.
            while(elapsedTime < fadeInTime)
            {
                if(Time.timeScale > 0.0f)
                {
                    elapsedTime += Mathf.Clamp(Time.deltaTime, 0.0f, 0.1f);
                }
                float alpha = Mathf.Clamp01(elapsedTime / fadeInTime);
                m_fadeIn = m_fadeInCurve.Evaluate(alpha);
                m_rotationSpeed = m_rotationSpeedCurve.Evaluate(alpha) * 0.25f;
                m_rotationOffsetAlpha = Mathf.Lerp(0.0f, 1.0f, m_rotationOffsetAlphaCurve.Evaluate(alpha));
                yield return null;
            }
            Debug.Log("Mid Phase 1 complete");

            // Wait to infinitely load loop if requested
            while(m_infiniteLoad)
            {
                yield return null;
            }

            // Stop intro
            if(m_introSoundEffectController)
            {
                m_introSoundEffectController.gameObject.SetActive(false);
            }
            Debug.Log("Mid Phase 2 complete");

            // Copy texture to start cache
            CopyMainTextureToStartCache();
            m_startTextureIsCameraTexture = false;

            yield return null;
        }

        /// <summary>
        /// Expects StartTransitionToMidFade to have run, so that the start cache holds the captured
        /// frame and the live image is the end side. It plays the outro sound, ramps the transition
        /// over 0.5 seconds and fades out over 2 seconds. It then turns off the sounds and the
        /// camera and frees the caches.
        /// </summary>
        public IEnumerator StartTransitionToEndFade()
        {
            m_fadeIn = 1.0f;
            GetComponent<Camera>().enabled = true;

            if(m_outroSoundEffectController)
            {
                m_outroSoundEffectController.gameObject.SetActive(true);
            }

            // Stop and reset rotation
            m_rotationSpeed = 0.0f;

            // Shifts the rotation down one full turn, and undoes the shift if it reaches -2π or
            // below. For example, 1.0 becomes about -5.28, while -1.0 would give about -7.28 and
            // is put back to -1.0. The loop below then eases the result to zero through the
            // rotation-out curve.
            m_currentRotation -= Mathf.PI * 2.0f;
            if (m_currentRotation <= -Mathf.PI * 2.0f)
            {
                m_currentRotation += Mathf.PI * 2.0f;
            }

            float startRotation = m_currentRotation;

            // Speed up
            float speedUpTime = 0.5f;
            float elapsedTime = 0.0f;
            // Over 0.5 seconds SmoothStep eases speed from -0.1 to 1 and transition from 0 to 1,
            // while the loading volume drops from 1 to 0. At alpha 0.5, speed is 0.45 and
            // transition and volume are both 0.5.
            while(elapsedTime < speedUpTime)
            {
                elapsedTime += Mathf.Clamp(Time.deltaTime, 0.0f, 0.1f);
                float alpha = Mathf.Clamp01(elapsedTime / speedUpTime);
                m_speed = Mathf.SmoothStep(-0.1f, 1.0f, alpha);
                m_transition = Mathf.SmoothStep(0.0f, 1.0f, alpha);
                if (m_loadingSoundEffectController)
                {
                    m_loadingSoundEffectController.Volume = Mathf.SmoothStep(1.0f, 0.0f, alpha);
                }
                m_currentRotation = Mathf.Lerp(startRotation, 0.0f, m_rotationOutCurve.Evaluate(alpha));
                m_rotationOffsetAlpha = Mathf.Lerp(1.0f, 0.0f, m_rotationOffsetAlphaCurve.Evaluate(alpha));
                yield return null;
            }

            // Fade out
            float fadeOutTime = 2.0f;
            elapsedTime = 0.0f;
            // Eases FadeIn from 1 down to 0, which UpdateFadeIn turns into falling tunnel fade,
            // noise, stretch, bloom and dispersion.
            while (elapsedTime < fadeOutTime)
            {
                elapsedTime += Mathf.Clamp(Time.deltaTime, 0.0f, 0.1f);
                float alpha = Mathf.Clamp01(elapsedTime / fadeOutTime);
                m_fadeIn = Mathf.SmoothStep(1.0f, 0.0f, alpha);
                yield return null;
            }

            if (m_loadingSoundEffectController)
            {
                m_loadingSoundEffectController.gameObject.SetActive(false);
            }

            if (m_outroSoundEffectController)
            {
                m_outroSoundEffectController.gameObject.SetActive(false);
            }

            // Deactivate camera
            GetComponent<Camera>().enabled = false;
            // Runs after the camera is disabled, so no further OnRenderImage call binds the
            // destroyed textures.
            ClearCaches();
        }

        /// <summary>
        /// Keeps the camera, and with it the effect, off until a transition enables it. The bloom
        /// and chromatic aberration components are optional, and UpdateFadeIn skips whichever one
        /// is absent.
        /// </summary>
        private void Awake()
        {
            GetComponent<Camera>().enabled = false;
            m_bloom = GetComponent<HoFUberPostProcessing>();
            m_chromaticAberration = GetComponent<ChromaticAberration>();
            CreateSoundEffects();
        }

        /// <summary>
        /// Destroys the material. The destroyed reference compares as null, so
        /// CheckShaderAndCreateMaterial builds a new one on the next render.
        /// </summary>
        private void OnDisable()
        {
            if (m_material)
            {
                DestroyImmediate(m_material);
            }
        }

        private void Update()
        {
            // Accumulates scaled time for the shader's _CurrentScaledTime.
            m_currentScaledTime += Time.deltaTime;
        }

        /// <summary>
        /// Derives the effect values from FadeIn (0 to 1) through their curves. With the default
        /// linear curves, a FadeIn of 0.4 gives tunnel fade and noise of 0.4 and texture stretch of
        /// 1.0 (0.4 of 2.5). Dispersion is the curve value times m_chromaticAberrationStrength, so
        /// full fade-in with the default 0.2 gives 0.2. Bloom strength follows FadeIn directly, and
        /// lens dirt is held at zero.
        /// </summary>
        private void UpdateFadeIn()
        {
            m_noiseStrength = Mathf.Lerp(0.0f, 1.0f, FadeIn);

            m_tunnelFade = Mathf.Lerp(0.0f, 1.0f, m_tunnelFadeCurve.Evaluate(FadeIn));
            m_noiseStrength = Mathf.Lerp(0.0f, 1.0f, m_noiseStrengthCurve.Evaluate(FadeIn));
            m_textureStretch = Mathf.Lerp(0.0f, 2.5f, m_textureStretchCurve.Evaluate(FadeIn));
            
            if(m_chromaticAberration)
            {
                m_chromaticAberration.Dispersion = m_chromaticAberrationCurve.Evaluate(m_fadeIn) * m_chromaticAberrationStrength;
            }

            if(m_bloom)
            {
                m_bloom.Strength = FadeIn;
                m_bloom.LensDirtStrength = 0.0f;
            }
        }

        // Called by camera to apply image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Fallback if resources are missing
            if (!CheckResources())
            {
                Graphics.Blit(source, destination); // no effect, just blit as is...
                return;
            }
            
            // Repeat wrapping lets the shader sample outside the 0 to 1 range. The caches below
            // copy this mode when they are created.
            source.wrapMode = TextureWrapMode.Repeat;
            m_currentOffsetTime += Time.deltaTime;
            Speed = 1.0f;
            m_currentPosition += Speed * Time.deltaTime;
            
            m_currentRotation = 0.0f;
            if (m_currentRotation >= Mathf.PI*2.0f)
            {
                m_currentRotation -= Mathf.PI*2.0f;
            }
            if(m_currentRotation <= -Mathf.PI*2.0f)
            {
                m_currentRotation += Mathf.PI*2.0f;
            }

            // Copy main texture to starting cache
            if (m_copyMainTextureToStartCache)
            {
                // Each capture allocates a colour-only texture (depth 0) with the source's size
                // and format, then blits the frame into it.
                m_startCache = new RenderTexture(source.width, source.height, 0, source.format);
                m_startCache.wrapMode = source.wrapMode;
                Graphics.Blit(source, m_startCache);
                m_copyMainTextureToStartCache = false;
            }

            // Copy main texture to ending cache
            if(m_copyMainTextureToEndCache)
            {
                m_endCache = new RenderTexture(source.width, source.height, 0, source.format);
                m_endCache.wrapMode = source.wrapMode;
                Graphics.Blit(source, m_endCache);
                m_copyMainTextureToEndCache = false;
            }

            UpdateFadeIn();

            m_material.SetFloat("_CurrentScaledTime", m_currentScaledTime);
            m_material.SetFloat("_Transition", m_transition);
            m_material.SetFloat("_NoiseStrength", m_noiseStrength);
            m_material.SetFloat("_TextureStretch", m_textureStretch);
            m_material.SetFloat("_TunnelFade", m_tunnelFade);
            m_material.SetFloat("_CurrentPosition", m_currentPosition);
            m_material.SetFloat("_CurrentRotationRadians", m_currentRotation);
            m_material.SetFloat("_RotationOffsetAlpha", m_rotationOffsetAlpha);
            m_material.SetVector("_CenterOffset", new Vector4(m_centerOffset.x, m_centerOffset.y, 0.0f, 0.0f));
            m_material.SetTexture("_NoiseTexture", m_noiseTexture);
            // Both flags are reset every frame; only the side bound to the live source is then set
            // to 1.
            m_material.SetInt("_StartColorTextureIsSource", 0);
            m_material.SetInt("_EndColorTextureIsSource", 0);

            // Before the mid capture, the live image is the start side and the end side uses
            // m_endCache when it exists. After the capture, the start cache is the start side and
            // the live image is the end side.
            if (m_startTextureIsCameraTexture)
            {
                m_material.SetTexture("_StartColorTexture", source);
                m_material.SetInt("_StartColorTextureIsSource", 1);
                if (m_endCache)
                {
                    m_material.SetTexture("_EndColorTexture", m_endCache);
                }
            }
            else
            {
                if (m_startCache)
                {
                    m_material.SetTexture("_StartColorTexture", m_startCache);
                }
                m_material.SetTexture("_EndColorTexture", source);
                m_material.SetInt("_EndColorTextureIsSource", 1);
            }
            

            Graphics.Blit(source, destination, m_material);
        }

        /// <summary>
        /// Returns early outside play mode, so the edit-mode Awake adds no children. Each prefab
        /// that is present and not yet instantiated becomes an inactive child of this object, and
        /// the phase coroutines activate them.
        /// </summary>
        private void CreateSoundEffects()
        {
            if(!Application.isPlaying)
            {
                return;
            }

            if (m_introSoundEffectPrefab && !m_introSoundEffectController)
            {
                GameObject instance = GameObject.Instantiate(m_introSoundEffectPrefab.gameObject, transform);
                m_introSoundEffectController = instance.GetComponent<SoundEffectController>();
                m_introSoundEffectController.gameObject.SetActive(false);
            }

            if (m_loadingSoundEffectPrefab && !m_loadingSoundEffectController)
            {
                GameObject instance = GameObject.Instantiate(m_loadingSoundEffectPrefab.gameObject, transform);
                m_loadingSoundEffectController = instance.GetComponent<SoundEffectController>();
                m_loadingSoundEffectController.gameObject.SetActive(false);
            }

            if (m_outroSoundEffectPrefab && !m_outroSoundEffectController)
            {
                GameObject instance = GameObject.Instantiate(m_outroSoundEffectPrefab.gameObject, transform);
                m_outroSoundEffectController = instance.GetComponent<SoundEffectController>();
                m_outroSoundEffectController.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// CheckSupport resets m_isSupported and clears it if the platform lacks image effects;
        /// material creation can also clear it. When unsupported, a warning is logged and the false
        /// result makes OnRenderImage do a plain blit.
        /// </summary>
        private bool CheckResources()
        {
            CheckSupport();

            m_material = CheckShaderAndCreateMaterial(m_shader, m_material);

            if (!m_isSupported)
            {
                ReportAutoDisable();
            }
            return m_isSupported;
        }

        /// <summary>
        /// Returns m2Create unchanged when the shader is supported and is already its shader;
        /// otherwise it makes a new material that is not saved with the scene. With no shader, the
        /// component disables itself and returns null. With an unsupported shader, NotSupported
        /// disables it.
        /// </summary>
        private Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
        {
            if (!s)
            {
                Debug.Log("Missing shader in " + ToString());
                enabled = false;
                return null;
            }

            if (s.isSupported && m2Create && m2Create.shader == s)
            {
                return m2Create;
            } 

            if (!s.isSupported)
            {
                NotSupported();
                Debug.Log("The shader " + s.ToString() + " on effect " + ToString() + " is not supported on this platform!");
                return null;
            }
            else
            {
                m2Create = new Material(s);
                m2Create.hideFlags = HideFlags.DontSave;
                if (m2Create)
                {
                    return m2Create;
                }
                else
                {
                    return null;
                }
            }
        }

        private void Start()
        {
            // Builds the material before the first render.
            CheckResources();
        }

        private void OnEnable()
        {
            // Clears any earlier unsupported result so that each enable checks again.
            m_isSupported = true;
        }

        private bool CheckSupport()
        {
            m_isSupported = true;

            // Disable if the platform doesn't support image effects
            if (!SystemInfo.supportsImageEffects)
            {
                NotSupported();
                return false;
            }

            return true;
        }

        private void NotSupported()
        {
            // Disabling the component stops Unity calling OnRenderImage.
            enabled = false;
            m_isSupported = false;
        }

        private void ReportAutoDisable()
        {
            Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
        }
    }
}
