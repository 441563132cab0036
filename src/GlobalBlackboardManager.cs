/*
 * Keeps runtime copies of the global blackboard assets in a dedicated scene, in three dictionaries
 * keyed by asset id. Start waits for the asset manager to finish loading, then Init finds, loads
 * or creates that scene and clears its root objects. It then instantiates every asset from each
 * query under a parent object. Init writes through the static instance set in Awake, so Awake must
 * run first. The reset methods call ResetToDefault on each copy in one group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using NodeCanvas.Framework;

public class GlobalBlackboardManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// Name of the scene that holds the copies. Init and the load callback both match against it.
    /// </summary>
    private static readonly string SceneName = "globalbbs";

    private static GlobalBlackboardManager m_instance;

    private Dictionary<string, GlobalBlackboard> m_challengeBlackboards = new Dictionary<string, GlobalBlackboard>();
    private Dictionary<string, GlobalBlackboard> m_encounterBlackboards = new Dictionary<string, GlobalBlackboard>();

    private Dictionary<string, GlobalBlackboard> m_otherGlobalBlackboards = new Dictionary<string, GlobalBlackboard>();

    public static IAssetQuery<GlobalBlackboard> ChallengeBlackboardQuery
    {
        get { return AssetManager.Instance.ChallengeBlackboards; }
    }

    public static IAssetQuery<GlobalBlackboard> EncounterBlackboardQuery
    {
        get { return AssetManager.Instance.EncounterBlackboards; }
    }

    public static IAssetQuery<GlobalBlackboard> OtherGlobalBlackboardQuery
    {
        get { return AssetManager.Instance.OtherGlobalBlackboards; }
    }

    public static GlobalBlackboardManager Instance
    {
        get { return m_instance; }
    }

    public Dictionary<string, GlobalBlackboard> ChallengeBlackboards
    {
        get { return m_challengeBlackboards; }
    }

    public Dictionary<string, GlobalBlackboard> EncounterBlackboards
    {
        get { return m_encounterBlackboards; }
    }

    public Dictionary<string, GlobalBlackboard> OtherGlobalBlackboards
    {
        get { return m_otherGlobalBlackboards; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnGlobalsLoaded;
        m_instance = null;
    }

    /// <summary>
    /// Runs for every loaded scene while subscribed. It ignores other scenes, unsubscribes once the
    /// globals scene arrives, and then runs Init again with the scene loaded.
    /// </summary>
    private static void OnGlobalsLoaded( UnityEngine.SceneManagement.Scene a_scene, LoadSceneMode a_mode )
    {
        if( a_scene.name != SceneName )
        {
            return;
        }

        SceneManager.sceneLoaded -= OnGlobalsLoaded;
        Init();
    }

    /// <summary>
    /// Unity runs this Start as a coroutine, yielding a frame at a time until the asset queries can
    /// be read.
    /// </summary>
    private IEnumerator Start()
    {
        while( AssetManager.Instance == null || AssetManager.Instance.IsLoading )
        {
            yield return null;
        }

        Init();
    }

    public static void Init()
    {
        UnityEngine.SceneManagement.Scene oldScene = SceneManager.GetActiveScene();

        // If no scene by that name is known, the result is invalid and a new empty scene is
        // created instead.
        UnityEngine.SceneManagement.Scene globals = SceneManager.GetSceneByName( SceneName );
        if( globals.IsValid() )
        {
            // A scene that is known but not loaded is loaded additively, and OnGlobalsLoaded
            // repeats Init when loading finishes.
            if( !globals.isLoaded )
            {
                SceneManager.sceneLoaded += OnGlobalsLoaded;
                SceneManager.LoadScene( SceneName, LoadSceneMode.Additive );
                return;
            }
        }
        else
        {
            globals = SceneManager.CreateScene( SceneName );
        }

        GameObject[] objects = globals.GetRootGameObjects();
        // Root objects from an earlier Init are destroyed before the copies are rebuilt.
        for( int i = objects.Length - 1; i >= 0; --i )
        {
            GameObject go = objects[i];
            Destroy( go );
        }

        // New GameObjects go into the active scene, so the globals scene is made active while the
        // groups are built and then the previous scene is restored.
        SceneManager.SetActiveScene( globals );

        InitBlackboards( "Challenges", m_instance.m_challengeBlackboards, GlobalBlackboardManager.ChallengeBlackboardQuery );
        InitBlackboards( "Encounters", m_instance.m_encounterBlackboards, GlobalBlackboardManager.EncounterBlackboardQuery );
        InitBlackboards( "Other", m_instance.m_otherGlobalBlackboards, GlobalBlackboardManager.OtherGlobalBlackboardQuery );

        if( oldScene.IsValid() )
        {
            SceneManager.SetActiveScene( oldScene );
        }
    }

    private static void InitBlackboards( string a_parentName, Dictionary<string, GlobalBlackboard> a_dictionary, IAssetQuery<GlobalBlackboard> a_query )
    {
        GameObject parentGO = new GameObject( a_parentName );
        Transform parent = parentGO.transform;

        // The dictionary holds only copies from this call, and a duplicate AssetId makes Add
        // throw.
        a_dictionary.Clear();

        foreach( GlobalBlackboard challenge in a_query.Assets )
        {
            challenge.ForceSceneBB();

            GlobalBlackboard blackboard = Create( challenge );
            blackboard.transform.parent = parent;

            a_dictionary.Add( blackboard.AssetId, blackboard );
        }
    }

    private static GlobalBlackboard Create( GlobalBlackboard a_blackboard )
    {
        GlobalBlackboard blackboard = Instantiate( a_blackboard );
        // DontSave keeps the copies out of saved scenes.
        blackboard.gameObject.hideFlags = HideFlags.DontSave;

        return blackboard;
    }

    public void ResetChallenges()
    {
        foreach( var bb in m_challengeBlackboards.Values )
        {
            bb.ResetToDefault();
        }
    }

    public void ResetEncounters()
    {
        foreach( var bb in m_encounterBlackboards.Values )
        {
            bb.ResetToDefault();
        }
    }

    public bool HasInstance
    {
        // Uses Unity's implicit object-to-bool conversion, which gives false when the instance is
        // null.
        get { return m_instance; }
    }
}
