/*
 * Owns the scene's visual environment: a chosen environment state is turned into render settings,
 * global shader values, a sun light, height fog, terrain grass waving and notifications to
 * dependent components, or an environment state scene is loaded additively instead. Callers pick a
 * state by name, flag type, caravan type, region, at random or as the first entry, and every
 * plain-state path ends in ChangeState(EnvironmentState), which stores the state before SetUpState
 * applies it. Scene states go through a coroutine that unloads the previous additive scene, then
 * starts an asset bundle load. Awake or FindEnvironmentComponents must fill the dependency lists
 * before a state change can reach probes, dependencies and terrains. Timed water and fog curves
 * run as coroutines that read CurrentState each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

using Fentera.Cameras;
using Fentera.Environment;

namespace Fentera.EnvironmentalStates
{
    /// <summary>
    /// Runs in the editor as well as in play mode, so the lifecycle methods below also fire while
    /// editing. One instance is reachable through the static Instance property, which holds
    /// whichever manager most recently ran Awake or OnEnable.
    /// </summary>
    [ExecuteInEditMode]
    public class EnvironmentStateManager : MonoBehaviour
    {    
        /// <summary>
        /// Set by Awake and OnEnable and cleared by OnDisable or OnDestroy only when it still
        /// points at this object, so a newer manager is not unregistered by an older one shutting
        /// down.
        /// </summary>
        private static EnvironmentStateManager s_instance;
        public static EnvironmentStateManager Instance { get { return s_instance; } }

        [SerializeField]
        private bool m_enableDebugUI = false;
        public bool EnableDebugUI
        {
            get { return m_enableDebugUI; }
            set { m_enableDebugUI = value; }
        }

        [SerializeField]
        private bool m_forceStateRefresh = false;

        /// <summary>
        /// Plain states that are applied directly to render and shader settings; the selection
        /// methods use this array only when no state scenes are set, except ChangeState(string) and
        /// ChangeState(EnvironmentStateRegion).
        /// </summary>
        [SerializeField]
        private EnvironmentState[] m_environmentStates;
        public EnvironmentState[] EnvironmentStates
        {
            get { return m_environmentStates; }
            set { m_environmentStates = value; }
        }

        /// <summary>
        /// States that are realised by loading a scene additively; whenever this array is
        /// non-empty, the type, caravan, first and random selection methods choose from it and
        /// ignore m_environmentStates.
        /// </summary>
        [SerializeField]
        private EnvironmentStateScene[] m_environmentStateScenes;
        public EnvironmentStateScene[] EnvironmentStateScenes
        {
            get { return m_environmentStateScenes; }
            set { m_environmentStateScenes = value; }
        }

        /// <summary>
        /// Holds the instance created from the current state's sun light prefab, parented under
        /// this manager; SetUpSunRealTime and RemoveCurrentState destroy it before it is replaced
        /// or cleared.
        /// </summary>
        [SerializeField]
        private GameObject m_sunLightGO;    
        /// <summary>
        /// Assigned before SetUpState runs, because the curve coroutines and the dependency loops
        /// read the state through this field rather than through a parameter.
        /// </summary>
        private EnvironmentState m_currentState;
        public EnvironmentState CurrentState
        {
            get { return m_currentState; }
        }

        /// <summary>
        /// Only stored and broadcast by ChangeFaction; nothing in this class changes visuals based
        /// on it.
        /// </summary>
        [SerializeField]
        private EnvironmentStateFaction m_currentFaction;
        public EnvironmentStateFaction CurrentFaction
        {
            get { return m_currentFaction; }
        }

        /// <summary>
        /// Raised after the new state has been fully applied, and raised with null by
        /// RemoveCurrentState.
        /// </summary>
        [NonSerialized]
        public Action<EnvironmentState> OnCurrentStateChanged;    
        [NonSerialized]
        public Action<EnvironmentStateFaction> OnCurrentFactionChanged;

        /// <summary>
        /// Only ever receives the result of GetComponent in SetUpReflectionProbe, which then
        /// removes that component.
        /// </summary>
        [SerializeField]
        private ReflectionProbe m_reflectionProbe;
        /// <summary>
        /// Props register and unregister themselves through AddWindAffectedProp and
        /// RemoveWindAffectedProp and are ticked in Update; unlike the lists below, this one is not
        /// cleared in OnDisable.
        /// </summary>
        private List<EnvironmentStateWindAffectedProp> m_windAffectedProps = new List<EnvironmentStateWindAffectedProp>(10);
        /// <summary>
        /// These four lists are rebuilt by FindEnvironmentComponents and cleared in OnDisable;
        /// OnEnable does not refill them, so after a disable and enable they stay empty until
        /// FindEnvironmentComponents is called again.
        /// </summary>
        private List<EnvironmentStateReflectionProbe> m_reflectionProbes = new List<EnvironmentStateReflectionProbe>(2);
        private List<EnvironmentStateTypeDependency> m_typeDependencies = new List<EnvironmentStateTypeDependency>(5);
        private List<EnvironmentStateCaravanTypeDependency> m_caravanTypeDependencies = new List<EnvironmentStateCaravanTypeDependency>(5);
        private List<Terrain> m_terrains = new List<Terrain>(5);

        // variables for environment scenes.
        private EnvironmentStateScene m_currentStateScene;
        public EnvironmentStateScene CurrentStateScene
        {
            get { return m_currentStateScene; }
            set { m_currentStateScene = value; }
        }

        /// <summary>
        /// The most recent additive scene load started by ChangeStateSceneAsync; it is kept after
        /// completion, so IsLoadingAdditiveState reads false once IsDone reports true.
        /// </summary>
        AssetBundleLoadOperation m_loadOperation;

        /// <summary>
        /// Returns true if we're currently loading an environment state in additive mode.
        /// </summary>
        public bool IsLoadingAdditiveState
        {
            // False when no load has ever been started; otherwise true exactly while the stored
            // operation reports it is not done.
            get
            {
                if (m_loadOperation == null)
                {
                    return false;
                }
                return !m_loadOperation.IsDone();
            }
        }

        /// <summary>
        /// Re-registers the singleton after a disable and removes any ReflectionProbe on this
        /// object, but does not rescan for environment components.
        /// </summary>
        void OnEnable()
        {
            s_instance = this;        
            SetUpReflectionProbe();
        }

        /// <summary>
        /// Clearing the dependency lists stops a later state change from calling into components
        /// that may belong to a scene being torn down.
        /// </summary>
        void OnDisable()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }

            m_reflectionProbes.Clear();
            m_typeDependencies.Clear();
            m_caravanTypeDependencies.Clear();
            m_terrains.Clear();
        }

        /// <summary>
        /// Awake runs before the first OnEnable, so the first activation both scans for components
        /// and registers the singleton.
        /// </summary>
        void Awake()
        {
            s_instance = this;        
            FindEnvironmentComponents();
            SetUpReflectionProbe();
        }

        /// <summary>
        /// Guarded the same way as OnDisable so that destroying an older manager leaves a newer
        /// Instance untouched.
        /// </summary>
        void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }    
        
        /// <summary>
        /// Rebuilds the probe, dependency and terrain lists from scratch, keeping only objects
        /// whose scene equals this manager's scene, so components in other loaded scenes (such as
        /// an additive state scene) are never driven by this manager.
        /// </summary>
        public void FindEnvironmentComponents()
        {
            m_reflectionProbes.Clear();
            // FindObjectsOfType returns only active, loaded objects, so inactive probes are not
            // collected here.
            EnvironmentStateReflectionProbe[] reflections = FindObjectsOfType(typeof(EnvironmentStateReflectionProbe)) as EnvironmentStateReflectionProbe[];
            for (var i = 0; i < reflections.Length; i++)
            {
                if (reflections[i].gameObject.scene == gameObject.scene)
                {
                    m_reflectionProbes.Add(reflections[i]);
                }
            }

            m_typeDependencies.Clear();
            // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as
            // prefabs; the scene comparison below discards anything not placed in this manager's
            // scene, which keeps inactive dependencies so they still receive state changes.
            EnvironmentStateTypeDependency[] dependencies = Resources.FindObjectsOfTypeAll(typeof(EnvironmentStateTypeDependency)) as EnvironmentStateTypeDependency[];
            for (var i = 0; i < dependencies.Length; i++)
            {
                if (dependencies[i].gameObject.scene == gameObject.scene)
                {
                    m_typeDependencies.Add(dependencies[i]);
                }
            }

            m_caravanTypeDependencies.Clear();
            EnvironmentStateCaravanTypeDependency[] caravanDependencies = Resources.FindObjectsOfTypeAll(typeof(EnvironmentStateCaravanTypeDependency)) as EnvironmentStateCaravanTypeDependency[];
            for (var i = 0; i < caravanDependencies.Length; i++)
            {
                if (caravanDependencies[i].gameObject.scene == gameObject.scene)
                {
                    m_caravanTypeDependencies.Add(caravanDependencies[i]);
                }
            }

            m_terrains.Clear();
            // Terrains are gathered with the active-only search, like reflection probes, so a
            // disabled terrain keeps its previous grass waving settings.
            Terrain[] terrains = FindObjectsOfType(typeof(Terrain)) as Terrain[];
            for(int i = 0; i < terrains.Length; i++)
            {
                if(terrains[i].gameObject.scene == gameObject.scene)
                {
                    m_terrains.Add(terrains[i]);
                }
            }
        }

        /// <summary>
        /// Stores the faction and notifies listeners; no render or shader state is touched.
        /// </summary>
        public void ChangeFaction(EnvironmentStateFaction a_faction)
        {
            Debug.Log("Changing environment faction to: " + a_faction);
            m_currentFaction = a_faction;
            if (OnCurrentFactionChanged != null)
            {
                OnCurrentFactionChanged(m_currentFaction);
            }
        }

        /// <summary>
        /// Matches the name against plain states first and then against state scenes, with the
        /// first match in each array winning and a log entry when neither matches.
        /// </summary>
        public void ChangeState(string a_stateName)
        {
            // The early return happens only when both arrays are null or empty; if either one has
            // entries the search continues.
            if (EnvironmentStates == null || EnvironmentStates.Length == 0)
            {
                if (EnvironmentStateScenes == null || EnvironmentStateScenes.Length == 0)
                {
                    Debug.LogError("Could not change environmental state to [" + a_stateName + "] as no environmental states currently exists.");
                    return;
                }
            }

            bool foundState = false;
            // A match here is applied synchronously through ChangeState(EnvironmentState) before
            // the scene array is searched.
            for (int i = 0; i < EnvironmentStates.Length; i++)
            {
                EnvironmentState state = EnvironmentStates[i];

                if( state == null )
                {
                    Debug.LogError("Null environment state in environment state manager");
                    continue;                
                }

                if (state.Name == a_stateName)
                {
                    Debug.Log("Changing environment state to: " + state.Name);                
                    ChangeState(state);
                    foundState = true;
                    break;
                }
            }

            // search for  states.
            for (int i = 0; i < EnvironmentStateScenes.Length; i++)
            {
                // The scene search runs even when a plain state already matched, so a name present
                // in both arrays applies the plain state and also starts the additive scene load.
                EnvironmentStateScene state = EnvironmentStateScenes[i];

                if (state.Name == a_stateName)
                {
                    StartCoroutine(ChangeStateSceneAsync(state));
                    foundState = true;
                    break;
                }
            }
            
            // Only logs; the current state and scene are left as they were.
            if (!foundState)
            {
                Debug.LogError("Could not find environment state: " + a_stateName );
            }
        }

        /// <summary>
        /// Loads an additive scene for the given environment state.
        /// </summary>
        IEnumerator ChangeStateSceneAsync( EnvironmentStateScene a_environmentStateScene)
        {
            // we are already the current state scene!
            if (m_currentStateScene == a_environmentStateScene)
            {
                // Leaving here avoids unloading and reloading the scene that is already active.
                yield break;
            }

            // Unload environment state scene if we have one.
            yield return UnloadStateScene();

            // RefToBundleAndAsset splits the scene reference into bundle and asset parts; only the
            // asset part is used, reduced to a bare scene name, for example an asset path of
            // Scenes/Rain.unity gives Rain.
            string bundleName;
            string assetName;
            AssetBundleManager.RefToBundleAndAsset(a_environmentStateScene.AdditiveScene, out bundleName, out assetName );
            string sceneName = System.IO.Path.GetFileNameWithoutExtension( assetName );
            // if there is already a scene with this name then do not attempt to load it additively.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                // If a scene with that name is already loaded the coroutine stops;
                // m_currentStateScene was cleared by UnloadStateScene above, so it remains null in
                // this case.
                if (SceneManager.GetSceneAt(i).name == sceneName)
                {
                    yield break;
                }
            }

            // load the new state scene.
            m_currentStateScene = a_environmentStateScene;
            // The current scene is assigned before the load starts, so a repeated request for the
            // same scene during loading returns at the first check; the stored operation is what
            // IsLoadingAdditiveState reports on.
            m_loadOperation = AssetBundleManager.Instance.LoadLevelAsync( a_environmentStateScene.AdditiveScene, loadAdditive: true, unloadAllLoadedObjects: true );
            yield return m_loadOperation;
        }

        /// <summary>
        /// Starts an asynchronous unload of the current state scene by its SceneName, or returns
        /// null when there is nothing to unload; yielding a null result in a coroutine just waits
        /// one frame.
        /// </summary>
        public AsyncOperation UnloadStateScene()
        {
            if( m_currentStateScene != null )
            {
                string scene = m_currentStateScene.SceneName;
                // Cleared before the unload begins so that the manager never reports a scene that
                // is on its way out as current.
                m_currentStateScene = null;
                if( scene != null )
                {
                    return SceneManager.UnloadSceneAsync( scene );
                }
            }
            return null;
        }

        /// <summary>
        /// With state scenes present, picks randomly among scenes whose Type equals the requested
        /// value exactly, falling back to the first scene; otherwise picks among plain states whose
        /// Type flags are all contained in the request, falling back to SetFirstState.
        /// </summary>
        public void ChangeState(EnvironmentStateType a_stateType)
        {
            if ( m_environmentStateScenes != null && m_environmentStateScenes.Length > 0 )
            {
                List<EnvironmentStateScene> potentialStates = new List<EnvironmentStateScene>();
                for( int i = 0; i < m_environmentStateScenes.Length; ++i )
                {
                    EnvironmentStateScene state = m_environmentStateScenes[i];
                    // Scenes use plain equality, unlike the flag containment test applied to plain
                    // states further down.
                    if( state.Type == a_stateType )
                    {
                        potentialStates.Add( state );
                    }
                }

                if( potentialStates.Count > 0 )
                {
                    // Count is positive inside this branch, so the index comes from Random.Range
                    // with integer bounds, which excludes the upper bound and yields 0 to Count
                    // minus 1.
                    int index = potentialStates.Count <= 0 ? 0 : UnityEngine.Random.Range( 0, potentialStates.Count );
                    StartCoroutine( ChangeStateSceneAsync( potentialStates[index] ) );
                }
                else
                {
                    // No scene matched the type, so the first configured scene is loaded rather
                    // than leaving the current one.
                    StartCoroutine( ChangeStateSceneAsync( m_environmentStateScenes[0] ) );
                }
            }
            else
            {
                if (EnvironmentStates == null || EnvironmentStates.Length == 0)
                {
                    Debug.LogError("Could not change environmental state to [" + a_stateType + "] as no environmental states currently exists.");
                    return;
                }

                List<EnvironmentState> viableStates = new List<EnvironmentState>(1);
                for (int i = 0; i < EnvironmentStates.Length; i++)
                {
                    if (EnvironmentStates[i] == null)
                    {
                        Debug.LogError("Null environment state in environment state manager");
                        continue;
                    }

                    // A state qualifies when every flag in its Type is also set in the request;
                    // for a request of A|B, a state typed A qualifies, while one typed A|C does
                    // not because C is missing from the request.
                    if ((a_stateType & EnvironmentStates[i].Type) == EnvironmentStates[i].Type)
                    {
                        viableStates.Add(EnvironmentStates[i]);
                    }
                }

                // One match is used directly; several matches are chosen between uniformly at
                // random.
                if (viableStates.Count == 1)
                {
                    ChangeState(viableStates[0]);
                }
                else if (viableStates.Count > 1)
                {
                    int index = UnityEngine.Random.Range(0, viableStates.Count);
                    ChangeState(viableStates[index]);
                }
                else
                {
                    Debug.LogError("Could not find environment state with type: " + a_stateType);
                    // After logging, the first scene or plain state is applied so the world still
                    // ends up with some environment.
                    SetFirstState();
                }
            }
        }

        /// <summary>
        /// Same selection scheme as the EnvironmentStateType overload, keyed on CaravanType, with
        /// extra logging of each candidate and the chosen state.
        /// </summary>
        public void ChangeState(EnvironmentStateCaravanType a_stateType)
        {
            Debug.Log("Changing Caravan State to " + a_stateType);

            if (m_environmentStateScenes != null && m_environmentStateScenes.Length > 0)
            {
                List<EnvironmentStateScene> potentialStates = new List<EnvironmentStateScene>();
                for (int i = 0; i < m_environmentStateScenes.Length; ++i)
                {
                    EnvironmentStateScene state = m_environmentStateScenes[i];
                    // Scene matching on caravan type is exact equality.
                    if (state.CaravanType == a_stateType)
                    {
                        potentialStates.Add(state);
                    }
                }

                if (potentialStates.Count > 0)
                {
                    int index = potentialStates.Count <= 0 ? 0 : UnityEngine.Random.Range(0, potentialStates.Count);
                    StartCoroutine(ChangeStateSceneAsync(potentialStates[index]));
                }
                else
                {
                    // Falls back to the first configured scene when no scene has the requested
                    // caravan type.
                    StartCoroutine(ChangeStateSceneAsync(m_environmentStateScenes[0]));
                }
            }
            else
            {
                if (EnvironmentStates == null || EnvironmentStates.Length == 0)
                {
                    Debug.LogError("Could not change environmental state to [" + a_stateType + "] as no environmental states currently exists.");
                    return;
                }

                List<EnvironmentState> viableStates = new List<EnvironmentState>(1);
                for (int i = 0; i < EnvironmentStates.Length; i++)
                {
                    if (EnvironmentStates[i] == null)
                    {
                        Debug.LogError("Null environment state in environment state manager");
                        continue;
                    }

                    // States marked with caravan type None are skipped outright; any other state
                    // qualifies when all of its caravan flags are present in the requested value.
                    if (EnvironmentStates[i].CaravanType != EnvironmentStateCaravanType.None
                     && (a_stateType & EnvironmentStates[i].CaravanType) == EnvironmentStates[i].CaravanType)
                    {
                        Debug.Log("Found viable environment state: " + EnvironmentStates[i].Name);
                        viableStates.Add(EnvironmentStates[i]);
                    }
                }

                if (viableStates.Count == 1)
                {
                    Debug.Log("Changing environment state to: " + viableStates[0].Name);
                    ChangeState(viableStates[0]);
                }
                else if (viableStates.Count > 1)
                {
                    int index = UnityEngine.Random.Range(0, viableStates.Count);
                    Debug.Log("Changing environment state to: " + viableStates[index].Name);
                    ChangeState(viableStates[index]);
                }
                else
                {
                    Debug.LogError("Could not find environment state with type: " + a_stateType);
                    Debug.Log("Setting first state");
                    SetFirstState();
                }
            }
        }

        /// <summary>
        /// Applies the first plain state whose Region equals the request, with no random choice and
        /// no state scene lookup; if nothing matches, it only logs.
        /// </summary>
        public void ChangeState(EnvironmentStateRegion a_stateRegion)
        {
            if (EnvironmentStates == null || EnvironmentStates.Length == 0)
            {
                Debug.LogError("Could not change environmental state to [" + a_stateRegion + "] as no environmental states currently exists.");
                return;
            }

            for (int i = 0; i < EnvironmentStates.Length; i++)
            {
                if (EnvironmentStates[i] == null)
                {
                    Debug.LogError("Null environment state in environment state manager");
                    continue;
                }

                if (EnvironmentStates[i].Region == a_stateRegion)
                {
                    Debug.Log("Changing environment state to: " + EnvironmentStates[i].Name);
                    ChangeState(EnvironmentStates[i]);
                    return;
                }
            }

            Debug.LogError("Could not find environment state with region: " + a_stateRegion);
        }

        /// <summary>
        /// The order matters: the field is set first because SetUpState, its coroutines and the
        /// dependency callbacks read m_currentState, and listeners are told only after everything
        /// has been applied.
        /// </summary>
        public void ChangeState( EnvironmentState a_state )
        {
            m_currentState = a_state;
            SetUpState( m_currentState );       

            if (OnCurrentStateChanged != null)
            {
                OnCurrentStateChanged(m_currentState);
            }
        }

        /// <summary>
        /// Clears the current state and restores neutral global settings: no skybox or sun, zeroed
        /// water and sand values, all effect flags off, distance fog off, camera height fog
        /// disabled, wind off and lightning disabled.
        /// </summary>
        public void RemoveCurrentState()
        {
            m_currentState = null;

            if (OnCurrentStateChanged != null)
            {
                OnCurrentStateChanged(null);
            }

            // Listeners have already been told the state is null by this point, so they run before
            // these globals are reset.
            RenderSettings.skybox = null;
            if (m_sunLightGO != null)
            {
                // DestroyImmediate is used, which also works while the manager runs in edit mode.
                DestroyImmediate(m_sunLightGO);
            }
            Shader.SetGlobalFloat("_gWaterLevelHeight", 0);
            Shader.SetGlobalFloat("_gSandHeight", 0);

            Shader.SetGlobalColor("_gWaterColor", Color.white);
            Shader.SetGlobalFloat("_gWetness", 0);

            // Black here corresponds to a global tint of white under the inversion applied in
            // SetUpState.
            Shader.SetGlobalColor("_gEnvironmentTint", Color.black);

            Shader.SetGlobalInt("_gWaterEnabled", 0);
            Shader.SetGlobalInt("_gSecondaryEnabled", 0);
            Shader.SetGlobalInt("_gSnowEnabled", 0);
            Shader.SetGlobalInt("_gWaterDropsEnabled", 0);

            RenderSettings.fog = false;
            RenderSettings.fogColor = Color.white;
            RenderSettings.fogDensity = 0.01f;

            // The player camera is preferred and the 3D UI camera is the fallback; with neither
            // present the height fog is left untouched.
            Camera cam = null;
            if (PlayerCamera.Instance != null)
            {
                cam = PlayerCamera.Instance.GetComponent<Camera>();
            }

            if (cam == null && UICamera3D.Instance != null)
            {
                cam = UICamera3D.Instance.GetComponent<Camera>();
            }

            if (cam != null)
            {
                DistanceAndHeightFog camFog = cam.GetComponent<DistanceAndHeightFog>();
                if (camFog != null)
                {
                    camFog.enabled = false;
                }
            }

            // Minus one for both wind values matches what SetUpState writes for a state with no
            // wind.
            Shader.SetGlobalFloat("_gWindIntensity", -1.0f);
            Shader.SetGlobalFloat("_gWindScale", -1.0f);

            if (LightningManager.Instance)
            {
                LightningManager.Instance.DisableLightning();
            }
        }

        /// <summary>
        /// Applies every part of a state in turn: render settings, sun light, lightning, terrain
        /// grass, global shader values and textures, camera height fog, wind, dynamic GI, and
        /// finally the probe and dependency callbacks; a null state is logged and ignored.
        /// </summary>
        private void SetUpState( EnvironmentState a_state )
        {
            if (a_state == null)
            {
                Debug.LogError("Attempting to set state to null state");
                return;
            }

            Camera cam = null;
            if (PlayerCamera.Instance != null)
            {
                cam = PlayerCamera.Instance.GetComponent<Camera>();
            }

            if (cam == null && UICamera3D.Instance != null)
            {            
                cam = UICamera3D.Instance.GetComponent<Camera>();
            }

            // Stops water curve, fog curve and GI coroutines left over from an earlier state so
            // they cannot overwrite the values set below; it also stops any scene coroutine
            // started by this manager that is still running.
            StopAllCoroutines();
            // Removes any ReflectionProbe on this object each time a state is applied, including
            // one added after enabling.
            SetUpReflectionProbe();
            SetRenderSettings( a_state );
            SetUpSunRealTime(a_state);      

            if (LightningManager.Instance)
            {
                if (a_state.Lightning)
                {
                    LightningManager.Instance.LightningAmount = a_state.LightningAmount;
                    if (m_sunLightGO)
                    {
                        LightningManager.Instance.MainLight = m_sunLightGO.GetComponent<Light>();
                    }
                    else
                    {
                        LightningManager.Instance.MainLight = null;
                    }
                    LightningManager.Instance.EnableLightning();
                }
                else
                {
                    LightningManager.Instance.DisableLightning();
                }
            }
            else if (a_state.Lightning)
            {
                Debug.LogError("Environment state wants lightning, but no lightning manager instance exists.");
            }

            // Grass amount and speed are fixed; only strength follows the wind level (0, 0.25, 0.5
            // or 0.75 from None to High), and any other value leaves strength at its previous
            // setting.
            for (int i = 0; i < m_terrains.Count; i++)
            {
                m_terrains[i].terrainData.wavingGrassAmount = 0.35f;
                m_terrains[i].terrainData.wavingGrassSpeed = 4.0f;
                switch (a_state.WindAmount)
                {
                    case EnvironmentStateWindAmount.None:
                    {
                        m_terrains[i].terrainData.wavingGrassStrength = 0.0f;
                        break;
                    }
                    case EnvironmentStateWindAmount.Low:
                    {
                        m_terrains[i].terrainData.wavingGrassStrength = 0.25f;
                        break;
                    }
                    case EnvironmentStateWindAmount.Medium:
                    {
                        m_terrains[i].terrainData.wavingGrassStrength = 0.5f;
                        break;
                    }
                    case EnvironmentStateWindAmount.High:
                    {
                        m_terrains[i].terrainData.wavingGrassStrength = 0.75f;
                        break;
                    }
                }
            }

            Shader.SetGlobalFloat("_gWaterLevelHeight", a_state.WaterLevel);
            Shader.SetGlobalFloat("_gWaterDropRippleStrength", a_state.WaterDropRippleStrength );
            Shader.SetGlobalFloat("_gSandHeight", a_state.SecondaryLevel);

            Shader.SetGlobalColor("_gWaterColor", a_state.WaterColor );
            Shader.SetGlobalFloat("_gWetness", a_state.Wetness );
            Shader.SetGlobalFloat("_gWaterTiling", a_state.WaterTiling );
            Shader.SetGlobalFloat("_gWaterRippleTiling", a_state.WaterRippleTiling);
            Shader.SetGlobalFloat("_gWaterWaveSpeed", a_state.WaterWaveSpeed);
            Shader.SetGlobalFloat("_gWaterWaveStrength", a_state.WaterWaveStrength);
            Shader.SetGlobalFloat("_gWaterWaveDirection", a_state.WaterWaveDirection);        
            Shader.SetGlobalFloat("_gSandTiling", a_state.SecondaryTiling);

            // The enum is passed as its integer value, so the shader receives the channel index
            // rather than a name.
            Shader.SetGlobalInt("_gVertexColorSecondary", (int)a_state.SecondaryChannel);

            // Each tint channel is inverted and alpha is 1; a tint of (0.2, 0.5, 1.0) is sent as
            // (0.8, 0.5, 0.0).
            Shader.SetGlobalColor("_gEnvironmentTint", new Color(1 - a_state.GlobalTint.r, 1 - a_state.GlobalTint.g, 1 - a_state.GlobalTint.b));

            // The curve coroutine runs its first step immediately, so water level and wetness are
            // overwritten with curve-scaled values within this same call.
            if (a_state.UseWaterCurve)
            {
                StartCoroutine(ApplyWaterCurve());
            }

            // Each texture is set only when the state supplies one, so a state without it keeps
            // whatever texture a previous state bound globally.
            if (a_state.GlobalWaterWaveNormaMap != null)
            {
                Shader.SetGlobalTexture("_gWaterWaveNormalMap", a_state.GlobalWaterWaveNormaMap );
            }

            if ( a_state.GlobalWaterDropRippleMap != null )
            {
                Shader.SetGlobalTexture("_gWaterDropRippleMap", a_state.GlobalWaterDropRippleMap );
            }

            if (a_state.GlobalSecondaryMap != null)
            {
                Shader.SetGlobalTexture("_gSandMap", a_state.GlobalSecondaryMap );
            }

            if (a_state.GlobalSecondaryMetallicMap != null)
            {
                Shader.SetGlobalTexture( "_gSandMetallicGlossMap", a_state.GlobalSecondaryMetallicMap);
            }        

            if (a_state.GlobalSecondaryNormalMap != null)
            {
                Shader.SetGlobalTexture("_gSandNormalMap", a_state.GlobalSecondaryNormalMap);
            }

            // Water turns on when either the level or the wetness is positive; with level 0 and
            // wetness 0.3 the water keyword is enabled, but the drop check below stays off because
            // it needs a positive level.
            if ( a_state.WaterLevel > 0 || a_state.Wetness > 0 )
            {
                Shader.EnableKeyword("_WATER");
                Shader.SetGlobalInt("_gWaterEnabled", 1);
            }
            else
            {
                Shader.DisableKeyword("_WATER");
                Shader.SetGlobalInt("_gWaterEnabled", 0);
            }

            // Drops need both a positive water level and a positive ripple strength.
            if ( a_state.WaterLevel > 0 && a_state.WaterDropRippleStrength > 0)
            {
                Shader.SetGlobalInt("_gWaterDropsEnabled", 1);
            }
            else
            {
                Shader.SetGlobalInt("_gWaterDropsEnabled", 0);
            }

            if (a_state.SecondaryLevel > 0)
            {
                Shader.SetGlobalInt("_gSecondaryEnabled", 1);
            }
            else
            {
                Shader.SetGlobalInt("_gSecondaryEnabled", 0);
            }

            // The keyword selects shader variants while the integer flag gives the same
            // information to shaders that read a value.
            if (a_state.EnableSnow)
            {
                Shader.EnableKeyword("SNOW_ON");
                Shader.SetGlobalInt("_gSnowEnabled", 1);
            }
            else
            {
                Shader.DisableKeyword("SNOW_ON");
                Shader.SetGlobalInt("_gSnowEnabled", 0);
            }

            if (cam != null)
            {
                DistanceAndHeightFog fog = cam.GetComponent<DistanceAndHeightFog>();
                if (fog != null)
                {
                    // The layered fog component is enabled or disabled by the state and always
                    // receives both layers' heights, densities, start distances and colours.
                    fog.enabled = a_state.UseHeightFog;
                    fog.height = a_state.FogHeight0;
                    fog.height1 = a_state.FogHeight1;
                    fog.heightDensity = a_state.FogHeightDensity0;
                    fog.heightDensity1 = a_state.FogHeightDensity1;
                    fog.startDistance = a_state.FogStartDistance0;
                    fog.startDistance1 = a_state.FogStartDistance1;
                    fog.heightFogColor = a_state.FogColor0;
                    fog.heightFogColor1 = a_state.FogColor1;                
                    // Reset on every state so that sun contribution only applies when the checks
                    // below succeed.
                    fog.sunContribution = false;

                    // Sun input needs the state to have a sun prefab, an instantiated sun object
                    // and a Light on it; the state's SunContribution flag then decides whether the
                    // fog uses it.
                    if (a_state.SunLight != null && m_sunLightGO != null)
                    {
                        Light sun = m_sunLightGO.GetComponent<Light>();
                        if (sun != null)
                        {
                            fog.SunTransform = m_sunLightGO.transform;
                            fog.SunColor = sun.color;
                            if (a_state.SunContribution)
                            {
                                fog.sunContribution = true;
                            }
                        }
                    }
                    else
                    {
                        // Reached when the state has no sun prefab or no sun instance exists, so
                        // the fog no longer follows a destroyed or outdated transform.
                        fog.SunTransform = null;
                    }

                    // if we should apply the fog density curve to this fog
                    if (a_state.UseFogDensityCurve)
                    {
                        // The coroutine captures the densities just assigned above and the
                        // distance density written by SetRenderSettings, then scales them over
                        // time.
                        StartCoroutine(ApplyFogIntensityCurve(fog));
                    }
                }
                else
                {
                    Debug.LogWarning("Could not apply layered fog");
                }
            }
            else
            {
                Debug.LogWarning("Could not apply layered fog");
            }

            // Wind intensity goes -1, 0, 0.25, 0.5 from None to High, while the scale is -1 for
            // None and 0 otherwise.
            switch (a_state.WindAmount)
            {
                case EnvironmentStateWindAmount.None:
                {
                    Shader.SetGlobalFloat("_gWindIntensity", -1.0f);
                    Shader.SetGlobalFloat("_gWindScale", -1.0f);
                    break;
                }
                case EnvironmentStateWindAmount.Low:
                {
                    Shader.SetGlobalFloat("_gWindIntensity", 0.0f);
                    Shader.SetGlobalFloat("_gWindScale", 0.0f);
                    break;
                }
                case EnvironmentStateWindAmount.Medium:
                {
                    Shader.SetGlobalFloat("_gWindIntensity", 0.25f);
                    Shader.SetGlobalFloat("_gWindScale", 0.0f);
                    break;
                }
                case EnvironmentStateWindAmount.High:
                {
                    Shader.SetGlobalFloat("_gWindIntensity", 0.5f);
                    Shader.SetGlobalFloat("_gWindScale", 0.0f);
                    break;
                }
            }

            // Started after all lighting inputs have changed so the environment GI update picks up
            // the new skybox and ambient settings.
            StartCoroutine(UpdateDynamicGI());

            // update the reflection probe
            for (int i = 0; i < m_reflectionProbes.Count; i++)
            {
                // m_currentState equals a_state here because ChangeState assigns the field before
                // calling this method.
                m_reflectionProbes[i].UpdateProbe(m_currentState);
            }

            for(int i = 0; i < m_typeDependencies.Count; i++)
            {
                m_typeDependencies[i].OnStateChanged(m_currentState);
            }

            for(int i = 0; i < m_caravanTypeDependencies.Count; i++)
            {
                m_caravanTypeDependencies[i].OnStateChanged(m_currentState);
            }
        }

        /// <summary>
        /// Forces an environment lighting refresh by allowing GI updates at any change for a
        /// quarter second, then sets the threshold to float.MaxValue so realtime GI stops reacting
        /// to later small changes.
        /// </summary>
        IEnumerator UpdateDynamicGI()
        {
            DynamicGI.updateThreshold = 0;
            DynamicGI.synchronousMode = false;
            DynamicGI.UpdateEnvironment();
            yield return new WaitForSeconds(0.25f);
            DynamicGI.updateThreshold = float.MaxValue;
        }

        /// <summary>
        /// Replaces the sun: the old instance is destroyed and, in play mode, a new copy of the
        /// state's sun prefab is created; a state without a sun prefab is only logged and keeps the
        /// old sun.
        /// </summary>
        private void SetUpSunRealTime(EnvironmentState a_state)
        {
            if(a_state.SunLight != null)
            {
                if (m_sunLightGO != null)
                {
                    DestroyImmediate(m_sunLightGO);
                }

                if (Application.isPlaying)
                {
                    m_sunLightGO = GameObject.Instantiate<GameObject>( a_state.SunLight );
                }
                // The sun is parented under the manager so it travels with it and so the reference
                // stays with this object's hierarchy.
                Transform xform = m_sunLightGO.GetComponent<Transform>();
                xform.parent = transform;
                Light light = m_sunLightGO.GetComponent<Light>();
                // Shadow resolution is taken from the quality settings and strength is clamped to
                // the 0 to 1 range, so a prefab value of 1.4 becomes 1.
                light.shadowResolution = UnityEngine.Rendering.LightShadowResolution.FromQualitySettings;
                light.shadowStrength = Mathf.Clamp01(light.shadowStrength);
            }
            else
            {
                Debug.LogError("Environmental State does not have a light [" + a_state.Name + "]" );
            }
        }

        /// <summary>
        /// Static, so it can push a state's ambient, skybox and distance fog settings without an
        /// instance; a missing skybox is logged and leaves the previous skybox in place.
        /// </summary>
        public static void SetRenderSettings( EnvironmentState a_state )
        {        
            RenderSettings.ambientIntensity = a_state.EnvironmentLightingIntensity;

            if (a_state.Skybox != null)
            {
                RenderSettings.skybox = a_state.Skybox;
            }
            else
            {
                Debug.LogError("Environmental State does not have a skybox [" + a_state.Name + "]");
            }

            // Custom mode with no cubemap means default reflections do not come from the skybox.
            RenderSettings.defaultReflectionMode = UnityEngine.Rendering.DefaultReflectionMode.Custom;
            RenderSettings.customReflection = null;
            
            RenderSettings.fog = a_state.UseDistanceFog;
            RenderSettings.fogColor = a_state.FogDistanceColor;
            // Fog is always exponential, so the density alone sets how quickly it thickens with
            // distance.
            RenderSettings.fogMode = FogMode.Exponential;
            RenderSettings.fogDensity = a_state.FogDistanceDensity;


            RenderSettings.ambientSkyColor = a_state.AmbientSkyColor;
            RenderSettings.ambientEquatorColor = a_state.AmbientEquatorColor;
            RenderSettings.ambientGroundColor = a_state.AmbientGroundColor;
            RenderSettings.ambientMode = a_state.AmbientMode;
        }


        /// <summary>
        /// Prefers the first state scene; otherwise applies the first plain state, and only logs
        /// when neither array has entries.
        /// </summary>
        public void SetFirstState()
        {
            if (m_environmentStateScenes != null && m_environmentStateScenes.Length > 0)
            {
                StartCoroutine(ChangeStateSceneAsync( m_environmentStateScenes[0] ) );
            }
            else if (m_environmentStates.Length > 0)
            {
                ChangeState(m_environmentStates[0]);
            }
            else
            {
                Debug.LogError("Could not set first environment state, as there are no states set");
            }
        }

        /// <summary>
        /// Chooses uniformly among states of any type except Corruption, using scenes when any
        /// exist and plain states otherwise; when every candidate is Corruption, or no plain states
        /// are set, SetFirstState is called and an error logged.
        /// </summary>
        public void SetRandomState()
        {
            if (m_environmentStateScenes != null && m_environmentStateScenes.Length > 0)
            {
                List<EnvironmentStateScene> validStates = new List<EnvironmentStateScene>();
                validStates.AddRange(m_environmentStateScenes);

                // do not allow random states to be corruption, it will be forced
                for (int i = validStates.Count - 1; i >= 0; i--)
                {
                    // Iterating backwards keeps the remaining indices valid while entries are
                    // removed.
                    if (validStates[i].Type == EnvironmentStateType.Corruption)
                    {
                        validStates.RemoveAt(i);
                    }
                }

                if (validStates.Count > 0)
                {
                    StartCoroutine( ChangeStateSceneAsync( validStates[UnityEngine.Random.Range(0, validStates.Count)] ) );
                }
                else
                {
                    // SetFirstState may still apply a Corruption entry, since it takes the first
                    // element whatever its type.
                    SetFirstState();
                    Debug.LogError("Could not set random environment state scene, corruption is not a valid random choice!");
                }
            }
            else if( m_environmentStates.Length > 0 )
            {
                List<EnvironmentState> validStates = new List<EnvironmentState>();
                validStates.AddRange(m_environmentStates);

                // do not allow random states to be corruption, it will be forced
                for( int i = validStates.Count - 1; i >= 0; i-- )
                {
                    if( validStates[i].Type == EnvironmentStateType.Corruption )
                    {
                        validStates.RemoveAt( i );
                    }
                }

                if( validStates.Count > 0 )
                {
                    ChangeState( validStates[UnityEngine.Random.Range( 0, validStates.Count )] );
                }
                else
                {
                    SetFirstState();
                    Debug.LogError( "Could not set random environment state, corruption is not a valid random choice!" );
                }
            }
            else
            {
                SetFirstState();
                Debug.LogError( "Could not set random environment state, as there are no states set" );
            }
        }

        /// <summary>
        /// No duplicate check is made, so a prop added twice is updated twice per frame; Remove
        /// takes out only one occurrence.
        /// </summary>
        public void AddWindAffectedProp( EnvironmentStateWindAffectedProp a_prop )
        {
            m_windAffectedProps.Add( a_prop );
        }

        public void RemoveWindAffectedProp( EnvironmentStateWindAffectedProp a_prop )
        {
            m_windAffectedProps.Remove( a_prop );
        }

        /// <summary>
        /// Looks up a ReflectionProbe on this object and destroys it immediately if present,
        /// leaving the field pointing at the destroyed component.
        /// </summary>
        private void SetUpReflectionProbe()
        {
            m_reflectionProbe = gameObject.GetComponent<ReflectionProbe>();
            if (m_reflectionProbe)
            {
                DestroyImmediate(m_reflectionProbe);
            }
        }

        /// <summary>
        /// Moves each registered prop every frame, skipping disabled ones without removing them
        /// from the list.
        /// </summary>
        void Update()
        {
            for ( int i = 0; i < m_windAffectedProps.Count; i++ )
            {
                if( m_windAffectedProps[i].enabled )
                {
                    m_windAffectedProps[i].UpdateMovement();
                }
            }
        }

        /// <summary>
        /// Ramps water level and wetness over time by scaling the state's values with
        /// GlobalWaterCurve, starting at the first frame delta and ending one step past the latest
        /// key.
        /// </summary>
        IEnumerator ApplyWaterCurve()
        {
            float lastTime = 0;
            // lastTime becomes the largest key time, or stays 0 for an empty curve or one whose
            // keys sit at or before 0.
            for (int i = 0; i < CurrentState.GlobalWaterCurve.keys.Length; i++)
            {
                if (CurrentState.GlobalWaterCurve.keys[i].time > lastTime)
                {
                    lastTime = CurrentState.GlobalWaterCurve.keys[i].time;
                }
            }

            float currentTime = 0;

            // Time advances before evaluation, so the loop ends on the first frame where elapsed
            // time exceeds the last key; with a last key at 2 seconds and 60 frames per second
            // that takes about 121 frames.
            while( currentTime <= lastTime )
            {
                currentTime += Time.deltaTime;

                float currentValue = CurrentState.GlobalWaterCurve.Evaluate(currentTime);

                // The curve value multiplies the state's targets; a curve value of 0.5 with
                // WaterLevel 4 and Wetness 0.6 gives a height of 2 and wetness of 0.3.
                Shader.SetGlobalFloat( "_gWaterLevelHeight", CurrentState.WaterLevel * currentValue);
                Shader.SetGlobalFloat( "_gWetness", CurrentState.Wetness * currentValue);

                yield return null;
            }

            Debug.Log("Finished applying water curve");
        }

        /// <summary>
        /// Scales both height fog densities and the distance fog density by FogDensityCurve over
        /// time, in the same timing as the water curve; a null fog component ends the coroutine
        /// immediately.
        /// </summary>
        IEnumerator ApplyFogIntensityCurve(DistanceAndHeightFog a_fog)
        {
            if (a_fog == null)
            {
                yield break;
            }

            // The starting densities are read once, when the coroutine starts, so each frame
            // multiplies the values the state set rather than compounding earlier frames' results.
            float originalHeightDensity = a_fog.heightDensity;
            float originalHeightDensity1 = a_fog.heightDensity1;
            float originalDistanceDensity = RenderSettings.fogDensity;

            float lastTime = 0;
            for (int i = 0; i < CurrentState.FogDensityCurve.keys.Length; i++)
            {
                if (CurrentState.FogDensityCurve.keys[i].time > lastTime)
                {
                    lastTime = CurrentState.FogDensityCurve.keys[i].time;
                }
            }

            float currentTime = 0;

            // The loop ends one frame after elapsed time passes the curve's last key, leaving the
            // densities at the curve value for that final time multiplied by the originals.
            while (currentTime <= lastTime)
            {
                currentTime += Time.deltaTime;

                float currentValue = CurrentState.FogDensityCurve.Evaluate(currentTime);

                a_fog.heightDensity = originalHeightDensity * currentValue;
                a_fog.heightDensity1 = originalHeightDensity1 * currentValue;
                RenderSettings.fogDensity = originalDistanceDensity * currentValue;

                yield return null;
            }

            Debug.Log("Finished applying fog intensity curve");
        }
    }
}
