/*
 * Tracks the active Level and starts asset-bundle scene loads. PreLoadLevelAsync stores the
 * requested Scene and the load operation, then OnLevelLoaded uses that Scene to pick a spawn set,
 * clears it and counts the load. Load progress and scene activation both go through the stored
 * operation.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour, IGlobalSingleton
{
  [SerializeField]
  GloryCamera m_gloryCameraPrefab;

  [SerializeField]
  GloryCamera m_deathCameraPrefab;

  [SerializeField]
  GloryCamera m_portalCameraPrefab;


  /// <summary>
  /// Set in Awake and cleared in OnDestroy, so Instance is null before this object wakes and after
  /// it is destroyed.
  /// </summary>
  private static LevelManager m_instance;
  public static LevelManager Instance
  {
    get { return m_instance; }
  }

  private Level m_currentLevel;
  private Scene m_scene;
  /// <summary>
  /// Holds the operation from the latest PreLoadLevelAsync; progress and activation only act on it
  /// when it is a level load operation.
  /// </summary>
  private AssetBundleLoadOperation m_load;
  /// <summary>
  /// Incremented once per OnLevelLoaded call and never reset here.
  /// </summary>
  private int m_loadCounter = 0;

  public int LoadCounter
  {
    get { return m_loadCounter; }
  }

  public string LastLoadedSceneName { get; private set; }
  public string LastLoadedSceneAssetBundle { get; private set; }

  public GloryCamera GloryCameraPrefab
  {
    get { return m_gloryCameraPrefab; }
  }

  public GloryCamera DeathCameraPrefab
  {
    get { return m_deathCameraPrefab; }
  }

  public GloryCamera PortalCameraPrefab
  {
    get { return m_portalCameraPrefab; }
  }

  public int CurrentLevelLoadProgress
  {
    get
    {
      AssetBundleLoadLevelOperation load = m_load as AssetBundleLoadLevelOperation;
      if (load != null)
      {
        AsyncOperation op = load.Request;
        if (op != null)
        {
          // Scales the 0..1 progress to a truncated percentage, e.g. 0.457 becomes 45.
          return (int)(op.progress*100);
        }
      }

      // Returns 0 when no level load is tracked or its request is not available.
      return 0;
    }
  }

  public bool AllowSceneActivation
  {
    set
    {
      AssetBundleLoadLevelOperation load = m_load as AssetBundleLoadLevelOperation;
      if (load != null)
      {
        load.AllowSceneActivation = value;
      }
    }
  }

  public Level CurrentLevel
  {
    get { return m_currentLevel; }
  }

  void Awake()
  {
    m_instance = this;
  }

  void OnDestroy()
  {
    m_instance = null;
  }

  public void OnLevelLoaded(Level a_level)
  {
    m_currentLevel = a_level;

    // m_scene is only set by PreLoadLevelAsync, so a level loaded without a preceding preload
    // skips spawn-set selection.
    if (m_scene != null)
    {
      int setIndex = m_scene.GetRandomSpawnSet(m_currentLevel.SpawnSetCount);
      m_currentLevel.SpawnSet = setIndex;
      m_scene.Use(setIndex);

      // Cleared so a later OnLevelLoaded without a new preload does not pick a spawn set again.
      m_scene = null;
    }

    m_loadCounter++;
  }

  public AssetBundleLoadLevelOperation PreLoadLevelAsync(Scene a_scene, bool a_isAdditive, bool a_allowSceneActivation)
  {
    string assetBundleName;
    string sceneName;
    AssetBundleManager.RefToBundleAndAsset(a_scene.SceneReference, out assetBundleName, out sceneName);
    string baseName = System.IO.Path.GetFileNameWithoutExtension(sceneName);

    m_scene = a_scene;

    Debug.Log("Loading " + baseName + " from bundle ");

    m_load = AssetBundleManager.Instance.LoadLevelAsync(assetBundleName, baseName, a_isAdditive, a_allowSceneActivation);
    LastLoadedSceneName = baseName;
    LastLoadedSceneAssetBundle = assetBundleName;
    
    return m_load as AssetBundleLoadLevelOperation;
  }

  public bool HasInstance
  {
    get
    {
      return m_instance != null;
    }
  }
}
