/*
 * Drives a full-screen image effect on its camera from shader globals and keywords. Light sources
 * register in a static list through AddLight and RemoveLight. Before each render, OnPreRender
 * uploads the camera data, up to six lights, the fade value and, when enabled, a lookup texture
 * baked from a distance curve, and it toggles keywords to match. OnRenderImage then blits the
 * image through a material built from m_shader, or copies it unchanged when resources fail or the
 * fade is full. Start has to run before rendering, because it fetches the camera and fills the
 * property ID arrays that OnPreRender indexes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.PostProcess
{
    using Graphics = UnityEngine.Graphics;
    /// <summary>
    /// ExecuteInEditMode makes these callbacks run in the editor as well, so the global keywords
    /// change while a scene is being edited; Instance is set in Awake and cleared in OnDestroy.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class WorldDarken : MonoBehaviour
    {
        /*====================================================================*/
        /* Static                                                             */
        /*====================================================================*/
        public static WorldDarken Instance { get; private set; }
        /*====================================================================*/
        /* Fields                                                             */
        /*====================================================================*/
        [SerializeField]
        private bool m_visualizeLight;

        /// <summary>
        /// Mirrors into the global WD_LUMINANCE_EFFECT keyword every frame in OnPreRender; on by
        /// default.
        /// </summary>
        [SerializeField]
        private bool m_luminanceEffect = true;

        /// <summary>
        /// Uploaded as _FadeIntensity each frame; at approximately 1 OnRenderImage skips the
        /// material and copies the image, so 1 means fully faded out. The 0 to 1 range applies in
        /// the inspector only, since the property setter does not clamp.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float m_fadeIntensity;

        /// <summary>
        /// When set, OnPreRender enables WD_DISTANCE_LIGHT and keeps the lookup texture current;
        /// while it is clear no lookup texture is baked.
        /// </summary>
        [SerializeField]
        private bool m_useDistanceLight;

        /// <summary>
        /// Distance-to-value curve whose samples are clamped to 0..1 when baked; the time of its
        /// last key sets the distance range. The default runs flat at 0 from time 0 to 100, so its
        /// range is 100.
        /// </summary>
        [SerializeField]
        private AnimationCurve m_distanceLightCurve = AnimationCurve.Linear(0f, 0f, 100f, 0f);

        /// <summary>
        /// Static, so every instance and WorldDarkenCaravan read the same list; order decides
        /// shader slots, because only the first MaxLights entries are uploaded. The capacity of 5
        /// is only an initial allocation and the list grows past it.
        /// </summary>
        private static List<WorldDarkenLightSource> s_lights = new List<WorldDarkenLightSource>(5);

        /*====================================================================*/
        public const int MaxLights = 6;
        /*====================================================================*/
        private int[] m_lightPositionShaderPropertyIDs;
        /// <summary>
        /// Like the position IDs, these arrays hold one cached shader property ID per light slot,
        /// filled by CachePropertyIDs in Start; they are null until then.
        /// </summary>
        private int[] m_lightRadiusShaderPropertyIDs;
        private int[] m_lightExponentShaderPropertyIDs;
        private int[] m_lightStrengthShaderPropertyIDs;
        /*====================================================================*/
        private Camera m_camera;

        /// <summary>
        /// If this is missing, CheckShaderAndCreateMaterial disables the component; if it is
        /// unsupported, NotSupported is called.
        /// </summary>
        [SerializeField]
        private Shader m_shader;

        /// <summary>
        /// Built lazily with HideFlags.DontSave and destroyed by hand in OnDestroy.
        /// </summary>
        private Material m_material;
        /// <summary>
        /// Set back to true in OnEnable and on every CheckSupport call; only NotSupported clears
        /// it.
        /// </summary>
        private bool m_isSupported = true;
        /// <summary>
        /// 512 by 1 texture baked from the distance curve; created on the first bake and refilled
        /// in place afterwards.
        /// </summary>
        private Texture2D m_distanceFogCurveLUT;
        /// <summary>
        /// Copy of the keys the lookup texture was last baked from, compared by
        /// DoesLUTRequireRegeneration; null before the first bake, which forces one.
        /// </summary>
        private AnimationCurve m_lastGeneratedDistanceLightCurve;
        private const int k_distanceLightCurveLUTResolution = 512;

        /*====================================================================*/
        /* Properties                                                         */
        /*====================================================================*/
        public bool VisualizeLight { get { return m_visualizeLight; } set { m_visualizeLight = value; } }
        public bool LuminanceEffect { get { return m_luminanceEffect; } set { m_luminanceEffect = value; } }
        public float FadeIntensity { get { return m_fadeIntensity; } set { m_fadeIntensity = value; } }
        public bool UseDistanceLight { get { return m_useDistanceLight; } set { m_useDistanceLight = value; } }
        public AnimationCurve DistanceLightCurve
        {
            get { return m_distanceLightCurve; }
            set { m_distanceLightCurve = value; }
        }
        /// <summary>
        /// Returns the live list itself, so additions made through it skip the limit check in
        /// AddLight.
        /// </summary>
        public static List<WorldDarkenLightSource> Lights { get { return s_lights; } }

        /*====================================================================*/
        /* Static Methods                                                     */
        /*====================================================================*/
        public static void AddLight(WorldDarkenLightSource a_light)
        {
            // Going over the limit only logs an error and the light is still appended; because
            // OnPreRender uploads just the first MaxLights entries, the light begins rendering
            // once an earlier one is removed.
            if (s_lights.Count >= MaxLights)
            {
                Debug.LogError("Attempting to add light when there are already " + MaxLights + " lights. Light will not render until other lights are removed");
            }
            // There is no duplicate check, so adding the same source twice stores it twice and it
            // takes two slots.
            s_lights.Add(a_light);
        }

        /*====================================================================*/
        public static void RemoveLight(WorldDarkenLightSource a_light)
        {
            // List.Remove drops only the first matching entry, and removing a light that is absent
            // does nothing.
            s_lights.Remove(a_light);
        }


        /*====================================================================*/
        /* Coroutines                                                         */
        /*====================================================================*/
        public IEnumerator FadeOut(float a_time, bool a_disableOnFinish = true)
        {
            float elapsedTime = 0f;
            // The fade starts from the current value and heads toward 1. Example: start 0.2 and
            // a_time 2; after 1 s the value is Lerp(0.2, 1, 0.5) = 0.6.
            float startingIntensity = FadeIntensity;
            while (elapsedTime < a_time)
            {
                FadeIntensity = Mathf.Lerp(startingIntensity, 1f, elapsedTime / a_time);
                elapsedTime += Time.deltaTime;
                // Yielding null resumes next frame, so the value steps once per frame by that
                // frame's delta time.
                yield return null;
            }
            if (a_disableOnFinish)
            {
                // Disabling runs OnDisable, which clears every global keyword this effect uses.
                enabled = false;
            }
        }

        /*====================================================================*/
        public IEnumerator FadeIn(float a_time, float a_fadeIntensity)
        {
            float elapsedTime = 0f;
            // Moves from the current value to a_fadeIntensity; Clamp01 stops the factor from
            // passing 1 when a long frame carries elapsed past a_time.
            float startingIntensity = FadeIntensity;
            while (elapsedTime < a_time)
            {
                FadeIntensity = Mathf.Lerp(startingIntensity, a_fadeIntensity, Mathf.Clamp01(elapsedTime / a_time));
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            // After the loop elapsed is at least a_time, so the clamped factor is 1 and the value
            // lands exactly on the target. Example: a_time 1 and a last frame ending at 1.02 give
            // factor 1.
            FadeIntensity = Mathf.Lerp(startingIntensity, a_fadeIntensity, Mathf.Clamp01(elapsedTime / a_time));
        }

        /*====================================================================*/
        /* Private methods                                                    */
        /*====================================================================*/
        private void OnPreRender()
        {
            // Runs before this camera renders, so these globals apply to this frame's blit.
            // Camera.fieldOfView is vertical; at 60 degrees, _TanHalfFOV = tan(30°) ≈ 0.577.
            Shader.SetGlobalMatrix("_CameraToWorldMatrix", m_camera.cameraToWorldMatrix);
            Shader.SetGlobalVector("_CameraPosition", new Vector4(transform.position.x, transform.position.y, transform.position.z, 1f));
            Shader.SetGlobalFloat("_TanHalfFOV", Mathf.Tan(m_camera.fieldOfView * 0.5f * Mathf.Deg2Rad));
            Shader.SetGlobalFloat("_ViewAspect", m_camera.aspect);
            Shader.SetGlobalFloat("_FadeIntensity", m_fadeIntensity);

            // Capped because only MaxLights ID slots are cached; with 8 lights registered, entries
            // 0 to 5 fill slots 0 to 5 and entries 6 and 7 are skipped.
            int numLights = Mathf.Min(s_lights.Count, MaxLights);
            for(int i = 0; i < numLights; ++i)
            {
                // Casting the Vector3 position to Vector4 leaves w at 0.
                Shader.SetGlobalVector(m_lightPositionShaderPropertyIDs[i], (Vector4)s_lights[i].Position);
                Shader.SetGlobalFloat(m_lightRadiusShaderPropertyIDs[i], s_lights[i].Radius);
                Shader.SetGlobalFloat(m_lightExponentShaderPropertyIDs[i], s_lights[i].Exponent);
                Shader.SetGlobalFloat(m_lightStrengthShaderPropertyIDs[i], s_lights[i].Strength);
            }
            // All light keywords are cleared first so that at most one is left enabled after the
            // switch.
            Shader.DisableKeyword("WD_LIGHT_0");
            Shader.DisableKeyword("WD_LIGHT_1");
            Shader.DisableKeyword("WD_LIGHT_2");
            Shader.DisableKeyword("WD_LIGHT_3");
            Shader.DisableKeyword("WD_LIGHT_4");
            Shader.DisableKeyword("WD_LIGHT_5");
            // A single keyword encodes the count, where WD_LIGHT_n means n + 1 lights; for
            // example, 3 lights enable WD_LIGHT_2. With 0 lights the default branch runs and none
            // is enabled.
            switch (numLights)
            {
            default:
                break;
            case 1:
                Shader.EnableKeyword("WD_LIGHT_0");
                break;
            case 2:
                Shader.EnableKeyword("WD_LIGHT_1");
                break;
            case 3:
                Shader.EnableKeyword("WD_LIGHT_2");
                break;
            case 4:
                Shader.EnableKeyword("WD_LIGHT_3");
                break;
            case 5:
                Shader.EnableKeyword("WD_LIGHT_4");
                break;
            case 6:
                Shader.EnableKeyword("WD_LIGHT_5");
                break;
            }

            if (m_useDistanceLight)
            {
                Shader.EnableKeyword("WD_DISTANCE_LIGHT");
                // Rebaking only when the curve's keys changed avoids a texture fill and upload on
                // every frame.
                if (DoesLUTRequireRegeneration())
                {
                    GenerateDistanceFogCurveLUT();
                }

                Shader.SetGlobalTexture("_DistanceLightCurveLUT", m_distanceFogCurveLUT);
                // Gives the range that the lookup texture spans, which is 100 for the default
                // curve.
                Shader.SetGlobalFloat("_DistanceLightFarPlane", GetDistanceLightFarPlane());
            }
            else
            {
                Shader.DisableKeyword("WD_DISTANCE_LIGHT");
            }

            if (m_visualizeLight)
            {
                // VISUALIZE_LIGHT is set on this component's own material, unlike the other
                // keywords here, which are global.
                m_material.EnableKeyword("VISUALIZE_LIGHT");
            } else
            {
                m_material.DisableKeyword("VISUALIZE_LIGHT");
            }

            if(m_luminanceEffect == true)
            {
                // Global keyword, so any shader that checks it sees the change, not only this
                // material.
                Shader.EnableKeyword("WD_LUMINANCE_EFFECT");
            } else
            {
                Shader.DisableKeyword("WD_LUMINANCE_EFFECT");
            }
        }

        /*====================================================================*/
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Resources are checked on every frame; on failure the source is still copied to the
            // destination, so the frame is not lost.
            if(!CheckResources())
            {
                Graphics.Blit(source, destination);
                return;
            }

            // At full fade the material pass is skipped; Approximately absorbs float error left by
            // the fade coroutines.
            if(Mathf.Approximately(m_fadeIntensity, 1f))
            {
                Graphics.Blit(source, destination);
                return;
            }

            Graphics.Blit(source, destination, m_material);
        }

        /*====================================================================*/
        private void CachePropertyIDs()
        {
            // The IDs are looked up once so the per-frame uploads pass ints instead of strings;
            // names are built by suffix, so slot 2 maps to _LightPosition2, _LightRadius2 and so
            // on.
            m_lightPositionShaderPropertyIDs = new int[MaxLights];
            m_lightRadiusShaderPropertyIDs =   new int[MaxLights];
            m_lightExponentShaderPropertyIDs = new int[MaxLights];
            m_lightStrengthShaderPropertyIDs = new int[MaxLights];
            for(int i = 0; i < MaxLights; ++i)
            {
                m_lightPositionShaderPropertyIDs[i] = Shader.PropertyToID("_LightPosition" + i);
                m_lightRadiusShaderPropertyIDs[i] =   Shader.PropertyToID("_LightRadius" + i);
                m_lightExponentShaderPropertyIDs[i] = Shader.PropertyToID("_LightExponent" + i);
                m_lightStrengthShaderPropertyIDs[i] = Shader.PropertyToID("_LightStrength" + i);
            }
        }

        /*====================================================================*/
        private bool CheckResources()
        {
            // CheckSupport runs first because it resets m_isSupported to true, and the material
            // check after it can clear the flag again.
            CheckSupport();

            // Reassigned on every call, but the existing material comes back while it is still
            // valid, so no new material is created each frame.
            m_material = CheckShaderAndCreateMaterial(m_shader, m_material);

            if (!m_isSupported)
            {
                ReportAutoDisable();
            }

            return m_isSupported;
        }

        /*====================================================================*/
        private Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
        {
            if (!s)
            {
                Debug.Log("Missing shader in " + this.ToString());
                enabled = false;
                return null;
            }

            // Reuse path: a material already built from this same supported shader is returned
            // unchanged.
            if (s.isSupported && m2Create && m2Create.shader == s)
                return m2Create;

            if (!s.isSupported)
            {
                NotSupported();
                Debug.Log("The shader " + s.ToString() + " on effect " + this.ToString() + " is not supported on this platform!");
                return null;
            }
            else
            {
                // DontSave keeps the runtime material out of saved scenes; OnDestroy destroys it.
                m2Create = new Material(s);
                m2Create.hideFlags = HideFlags.DontSave;
                if (m2Create)
                    return m2Create;
                else
                    return null;
            }
        }

        /*====================================================================*/
        void Start()
        {
            // Fetches the camera and caches the property IDs that OnPreRender relies on, and
            // creates the material before the first frame.
            m_camera = GetComponent<Camera>();
            CachePropertyIDs();

            CheckResources();
        }

        /*====================================================================*/
        void OnDisable()
        {
            //Remove the depth texture mode if it is still the one set on enable
            Camera cam = GetComponent<Camera>();
            // An exact comparison, so a mode that has since gained more flags, for example Depth
            // combined with DepthNormals, does not match and is left alone.
            if (cam.depthTextureMode == DepthTextureMode.Depth)
            {
                GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
            }

            // Global keywords outlive this component, so all of them are cleared here; otherwise
            // they would stay enabled after the effect stops.
            Shader.DisableKeyword("WD_LIGHT_0");
            Shader.DisableKeyword("WD_LIGHT_1");
            Shader.DisableKeyword("WD_LIGHT_2");
            Shader.DisableKeyword("WD_LIGHT_3");
            Shader.DisableKeyword("WD_LIGHT_4");
            Shader.DisableKeyword("WD_LIGHT_5");
            Shader.DisableKeyword("WD_LUMINANCE_EFFECT");
            Shader.DisableKeyword("WD_DISTANCE_LIGHT");
            Shader.DisableKeyword("WORLD_DARKEN");
        }

        /*====================================================================*/
        void OnEnable()
        {

            // Support is assumed again on each enable, so a component that NotSupported switched
            // off is checked again by CheckResources.
            m_isSupported = true;
            Camera cam = GetComponent<Camera>();
            //Request a depth texture if the depth flag hasn't been set yet
            if (cam.depthTextureMode == DepthTextureMode.None)
            {
                cam.depthTextureMode = DepthTextureMode.Depth;
            }

            // Balanced by the matching DisableKeyword call in OnDisable.
            Shader.EnableKeyword("WORLD_DARKEN");
        }

        /*====================================================================*/
        void Awake()
        {
            // The instance that wakes last becomes Instance, and OnDestroy on any instance clears
            // it, even when a different instance set it.
            Instance = this;
        }

        /*====================================================================*/
        void OnDestroy()
        {
            // Needed because a DontSave material is not released along with the scene.
            if (m_material)
                DestroyImmediate(m_material);

            Instance = null;
        }

        /*====================================================================*/
        private bool CheckSupport()
        {
            // Resets the flag on each call; CheckResources ignores the return value and reads
            // m_isSupported instead.
            m_isSupported = true;

            if (!SystemInfo.supportsImageEffects)
            {
                NotSupported();
                return false;
            }

            return true;
        }

        /*====================================================================*/
        private void NotSupported()
        {
            // Turning the component off stops OnRenderImage and runs OnDisable, which clears the
            // keywords.
            enabled = false;
            m_isSupported = false;

            return;
        }

        /*====================================================================*/
        private void ReportAutoDisable()
        {
            Debug.LogWarning("The image effect " + this.ToString() + " has been disabled as it's not supported on the current platform.");
        }

        /*====================================================================*/
        private void GenerateDistanceFogCurveLUT()
        {
            // Created once: 512 wide and 1 high, no mipmaps, linear so values are not
            // gamma-converted; bilinear filtering blends neighbouring samples, and clamp holds the
            // edge values for lookups outside 0..1.
            if(m_distanceFogCurveLUT == null)
            {
                m_distanceFogCurveLUT = new Texture2D(k_distanceLightCurveLUTResolution, 1, TextureFormat.ARGB32, false, true);
                m_distanceFogCurveLUT.filterMode = FilterMode.Bilinear;
                m_distanceFogCurveLUT.wrapMode = TextureWrapMode.Clamp;
            }

            // Without a curve the texture keeps whatever it last held and no snapshot is taken, so
            // the next check asks for a bake again.
            if (m_distanceLightCurve == null)
            {
                return;
            }

            Color[] colors = new Color[k_distanceLightCurveLUTResolution];
            // farPlane here is the range divided by 512, so the sample point i * 512 * farPlane
            // reduces to i times the range. Example: with range 100, i = 0.5 samples the curve at
            // 50.
            float farPlane = GetDistanceLightFarPlane() / k_distanceLightCurveLUTResolution;
            // The step is 1/511 and each sample is written to index floor(i * 511), which fills
            // texels 0 to 511 from left to right.
            for(float i = 0f; i <= 1f; i += 1f / (k_distanceLightCurveLUTResolution - 1))
            {
                // Clamped to 0..1 to fit the 8-bit channels and written to all four of them.
                float v = Mathf.Clamp(m_distanceLightCurve.Evaluate(i * k_distanceLightCurveLUTResolution * farPlane), 0f, 1f);
                colors[(int)Mathf.Floor(i * (k_distanceLightCurveLUTResolution - 1))] = new Color(v, v, v, v);
            }

            m_distanceFogCurveLUT.SetPixels(colors);
            m_distanceFogCurveLUT.Apply(false);

            //Generate a copy of our curve so we can tell if we need to regenerate our LUT
            m_lastGeneratedDistanceLightCurve = new AnimationCurve(m_distanceLightCurve.keys);
        }

        /*====================================================================*/
        private bool DoesLUTRequireRegeneration()
        {
            //If we've never generated a LUT, then we need to do it
            if(m_lastGeneratedDistanceLightCurve == null || m_lastGeneratedDistanceLightCurve.keys == null)
            {
                // Before the first bake there is no snapshot, so this returns true even when the
                // curve is null; the bake still creates the texture.
                return true;
            }

            //If we don't have a curve, then don't regenerate
            if(m_distanceLightCurve == null ||
               m_distanceLightCurve.keys == null)
            {
                // A missing curve leaves the last baked texture in use.
                return false;
            }

            //If our curves don't have the same number of keys, they are different
            if(m_lastGeneratedDistanceLightCurve.keys.Length != m_distanceLightCurve.keys.Length)
            {
                return true;
            }

            //Check if each key is the same
            for(int i = 0; i < m_distanceLightCurve.keys.Length; ++i)
            {
                Keyframe lastKey = m_lastGeneratedDistanceLightCurve.keys[i];
                Keyframe currentKey = m_distanceLightCurve.keys[i];
                // Fields are compared with Approximately so tiny float drift does not trigger a
                // rebake, while tangent modes must match exactly. Example: changing one key's
                // value from 0.5 to 0.6 returns true, and OnPreRender rebakes in that same frame.
                if(!Mathf.Approximately(lastKey.value, currentKey.value) || 
                     !Mathf.Approximately(lastKey.inTangent, currentKey.inTangent) || 
                     !Mathf.Approximately(lastKey.outTangent, currentKey.outTangent) || 
                     !Mathf.Approximately(lastKey.time, currentKey.time) ||
                     lastKey.tangentMode != currentKey.tangentMode)
                {
                    return true;
                }
            }
            return false;
        }

        /*====================================================================*/
        private float GetDistanceLightFarPlane()
        {
            // The range is the time of the last key, which is 100 for the default curve.
            if (m_distanceLightCurve == null ||
                m_distanceLightCurve.keys == null)
            {
                // With no curve the shader is given a range of 0.
                return 0f;
            }

            Keyframe lastKey = m_distanceLightCurve.keys[m_distanceLightCurve.keys.Length - 1];
            return lastKey.time;
        }
    }
}
