/*
 * Renders a full-screen camera post-process that darkens and tints the view. Only areas near up to
 * four registered point lights are kept clear. WraithVoidLight components register their
 * WraithVoidLightSource objects through the static Instance, and OnRenderImage copies each light's
 * position, radius and strength into the shader every frame. Start caches the per-light shader
 * property IDs and builds the material, and OnRenderImage needs both of these. OnEnable and
 * OnDisable turn the camera's depth texture on and off. CheckResources recreates the material
 * whenever it is missing, so an effect that is disabled and then re-enabled rebuilds it on the
 * next frame.
 */
using System.Collections;
using System.Collections.Generic;

using Fentera.Settings;

using UnityEngine;

namespace Fentera.PostProcess {
    using Graphics = UnityEngine.Graphics;
    /// <summary>
    /// ExecuteInEditMode also runs the lifecycle methods and OnRenderImage in the editor.
    /// RequireComponent makes sure GetComponent&lt;Camera&gt;() in Start, OnEnable and OnDisable
    /// finds a camera.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class WraithVoid : MonoBehaviour {
        /// <summary>
        /// Sent to the shader as _GeneralIntensity. FadeOut changes it over time, moving it toward
        /// 1.
        /// </summary>
        [SerializeField][Range(0f, 1f)]
        private float m_generalIntensity;

        [SerializeField][Range(0f, 1f)]
        private float m_foregroundSaturation = 1.0f;

        [SerializeField][Range(0f, 1f)]
        private float m_backgroundSaturation;

        [SerializeField][Range(0f, 1f)]
        private float m_backgroundBrightnessScale = 0.25f;

        [SerializeField][Range(0f, 3f)]
        private float m_backgroundBrightnessExponent = 1.0f;

        [SerializeField]
        private Color m_backgroundTint = Color.clear;

        [SerializeField]
        private Color m_foregroundTint = Color.clear;

        /// <summary>
        /// Caps the lights that reach the shader. The number of lights drawn, from 0 to this cap,
        /// also picks the shader pass in OnRenderImage.
        /// </summary>
        private const int k_maxLights = 4;
        /// <summary>
        /// Filled by CachePropertyIDs in Start. Entry i holds the ID of "_LightPosition" + i, and
        /// the radius and strength arrays follow the same pattern.
        /// </summary>
        private int[] m_lightPositionShaderPropertyIDs;
        private int[] m_lightRadiusShaderPropertyIDs;
        private int[] m_lightStrengthShaderPropertyIDs;

        /// <summary>
        /// Keeps lights in the order they registered. It can hold more than k_maxLights entries,
        /// but only the first k_maxLights are rendered.
        /// </summary>
        private List<WraithVoidLightSource> m_lights = new List<WraithVoidLightSource>(k_maxLights + 1);



        private Camera m_camera;

        [SerializeField]
        private Shader m_shader;

        private Material m_material;

        /// <summary>
        /// OnEnable and CheckSupport set this back to true, and NotSupported clears it.
        /// CheckResources returns it to decide whether to blit with the material.
        /// </summary>
        private bool m_isSupported = true;



        /// <summary>
        /// Awake sets this and OnDestroy clears it. If several instances exist, the one that woke
        /// last is used.
        /// </summary>
        public static WraithVoid Instance { get; private set; }



        public float GeneralIntensity {
            get { return m_generalIntensity; }
            set { m_generalIntensity = value; }
        }

        public float ForegroundSaturation {
            get { return m_foregroundSaturation; }
            set { m_foregroundSaturation = value; }
        }

        public float BackgroundSaturation {
            get { return m_backgroundSaturation; }
            set { m_backgroundSaturation = value; }
        }

        public float BackgroundBrightnessScale {
            get { return m_backgroundBrightnessScale; }
            set { m_backgroundBrightnessScale = value; }
        }

        public float BackgroundBrightnessExponent {
            get { return m_backgroundBrightnessExponent; }
            set { m_backgroundBrightnessExponent = value; }
        }

        public Color BackgroundTint {
            get { return m_backgroundTint; }
            set { m_backgroundTint = value; }
        }

        public Color ForegroundTint {
            get { return m_foregroundTint; }
            set { m_foregroundTint = value; }
        }



        /// <summary>
        /// Past the cap, the light is still added after the error is logged. It stays unrendered
        /// until earlier entries are removed and it moves into the first k_maxLights.
        /// </summary>
        public void AddLight(WraithVoidLightSource a_light) {
            if (m_lights.Count >= k_maxLights) {
                Debug.LogError("Attempting to add light when there are already " + k_maxLights + " lights. Light will not render until other lights are removed");
            }

            m_lights.Add(a_light);
        }

        /// <summary>
        /// Removing a light shifts later entries forward. A fifth light then takes the freed slot
        /// on the next render.
        /// </summary>
        public void RemoveLight(WraithVoidLightSource a_light) {
            m_lights.Remove(a_light);
        }

        /// <summary>
        /// Moves intensity linearly from its current value toward 1 over a_time seconds, one step
        /// per frame, and may then disable the component. With a_time &lt;= 0 the loop is skipped
        /// and only the disable step runs.
        /// </summary>
        public IEnumerator FadeOut(float a_time, bool a_disableOnFinish = true) {
            float elapsedTime = 0.0f;
            float startingIntensity = m_generalIntensity;

            while (elapsedTime < a_time) {
                m_generalIntensity = Mathf.Lerp(startingIntensity, 1, elapsedTime / a_time);
                elapsedTime += Time.deltaTime;

                yield return null;
            }

            if (a_disableOnFinish) {
                enabled = false;
            }
        }

        /// <summary>
        /// If the effect is unsupported or has no material, the source is copied to the destination
        /// unchanged so the frame still shows.
        /// </summary>
        private void OnRenderImage(RenderTexture source, RenderTexture destination) {
            if (!CheckResources()) {
                Graphics.Blit(source, destination);
                return;
            }

            m_material.SetMatrix("_CameraToWorldMatrix", m_camera.cameraToWorldMatrix);
            m_material.SetVector("_CameraPosition", new Vector4(transform.position.x, transform.position.y, transform.position.z, 1.0f));
            // Example: a 60° field of view gives tan(30°) ≈ 0.577. The shader receives this
            // together with the aspect ratio.
            m_material.SetFloat("_TanHalfFOV", Mathf.Tan(m_camera.fieldOfView * 0.5f * Mathf.Deg2Rad));
            m_material.SetFloat("_ViewAspect", m_camera.aspect);

            m_material.SetFloat("_GeneralIntensity", m_generalIntensity);
            m_material.SetFloat("_ForegroundSaturation", m_foregroundSaturation);
            m_material.SetFloat("_BackgroundSaturation", m_backgroundSaturation);
            m_material.SetFloat("_BackgroundBrightnessScale", m_backgroundBrightnessScale);
            m_material.SetFloat("_BackgroundBrightnessExponent", m_backgroundBrightnessExponent);
            m_material.SetColor("_BackgroundTint", m_backgroundTint);
            m_material.SetColor("_ForegroundTint", m_foregroundTint);

            // Uploads at most k_maxLights lights. Shader slots past the current count keep
            // whatever values were set last.
            for (int i = 0, count = Mathf.Min(m_lights.Count, k_maxLights); i < count; i++) {
                m_material.SetVector(m_lightPositionShaderPropertyIDs[i], m_lights[i].Position);
                m_material.SetFloat(m_lightRadiusShaderPropertyIDs[i], m_lights[i].Radius);
                m_material.SetFloat(m_lightStrengthShaderPropertyIDs[i], m_lights[i].Strength);
            }

            {
                // The pass index equals the number of lights drawn. For example, two registered
                // lights select pass 2, and seven select pass 4.
                int pass = Mathf.Min(m_lights.Count, k_maxLights);
                Graphics.Blit(source, destination, m_material, pass);
            }
        }

        /// <summary>
        /// Must run before OnRenderImage indexes the ID arrays, so Start calls it before
        /// CheckResources.
        /// </summary>
        private void CachePropertyIDs() {
            m_lightPositionShaderPropertyIDs = new int[k_maxLights];
            m_lightRadiusShaderPropertyIDs = new int[k_maxLights];
            m_lightStrengthShaderPropertyIDs = new int[k_maxLights];

            for (int i = 0; i < k_maxLights; i++) {
                m_lightPositionShaderPropertyIDs[i] = Shader.PropertyToID("_LightPosition" + i);
                m_lightRadiusShaderPropertyIDs[i] = Shader.PropertyToID("_LightRadius" + i);
                m_lightStrengthShaderPropertyIDs[i] = Shader.PropertyToID("_LightStrength" + i);
            }
        }

        /// <summary>
        /// Runs every frame from OnRenderImage. Each call re-tests platform support and reuses or
        /// rebuilds the material.
        /// </summary>
        private bool CheckResources() {
            CheckSupport();

            m_material = CheckShaderAndCreateMaterial(m_shader, m_material);

            if (!m_isSupported) {
                ReportAutoDisable();
            }

            return m_isSupported;
        }

        /// <summary>
        /// Reuses m2Create when the shader is supported and already belongs to it. If the shader is
        /// null, the component disables itself and returns null. If the shader is unsupported, it
        /// marks the effect unsupported and returns null.
        /// </summary>
        private Material CheckShaderAndCreateMaterial(Shader s, Material m2Create) {
            if (!s) {
                Debug.Log("Missing shader in " + ToString());
                enabled = false;
                return null;
            }

            if (s.isSupported && m2Create && m2Create.shader == s) {
                return m2Create;
            }

            if (!s.isSupported) {
                NotSupported();
                Debug.Log("The shader " + s.ToString() + " on effect " + ToString() + " is not supported on this platform!");
                return null;
            }

            // DontSave keeps this runtime material out of the scene. OnDisable destroys it
            // explicitly.
            m2Create = new Material(s);
            m2Create.hideFlags = HideFlags.DontSave;
            if (m2Create) {
                return m2Create;
            }
            else {
                return null;
            }
        }

        private void Start() {
            m_camera = GetComponent<Camera>();

            CachePropertyIDs();

            CheckResources();
        }

        /// <summary>
        /// Turns the depth texture off only when it is still exactly Depth, which leaves other
        /// modes set elsewhere untouched.
        /// </summary>
        private void OnDisable() {
            if (m_material) {
                DestroyImmediate(m_material);
            }

            Camera cam = GetComponent<Camera>();
            if (cam.depthTextureMode == DepthTextureMode.Depth) {
                GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
            }
        }

        /// <summary>
        /// Asks for a depth texture only when the camera has none, so an existing mode is kept.
        /// </summary>
        private void OnEnable() {
            m_isSupported = true;

            Camera cam = GetComponent<Camera>();
            if (cam.depthTextureMode == DepthTextureMode.None) {
                cam.depthTextureMode = DepthTextureMode.Depth;
            }
        }

        private void Awake() {
            Instance = this;
        }

        private void OnDestroy() {
            Instance = null;
        }





        /// <summary>
        /// Resets support to true and then fails only when the platform reports no image effect
        /// support.
        /// </summary>
        private bool CheckSupport() {
            m_isSupported = true;

            if (!SystemInfo.supportsImageEffects) {
                NotSupported();
                return false;
            }

            return true;
        }

        private void NotSupported() {
            enabled = false;
            m_isSupported = false;
        }

        private void ReportAutoDisable() {
            Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
        }
    }
}
