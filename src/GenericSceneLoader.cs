/*
 * Loads and unloads scenes from asset bundles through coroutines and reports completion through
 * IsLoaded. It keeps the last load operation so that AllowSceneActivation can be changed while
 * that load is in progress. Load skips the bundle request when a scene with the same name is
 * already in the SceneManager list. Unload only starts an unload when such a scene is present. A
 * static Instance is created lazily on first access.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GenericSceneLoader
{
    public bool HasInstance
    {
        get { return m_instance != null; }
    }
    private static GenericSceneLoader m_instance;

    /// <summary>
    /// The getter creates a new loader whenever the field is null, so setting it to null makes the
    /// next read build a fresh one.
    /// </summary>
    public static GenericSceneLoader Instance
    {
        get { 
            if (m_instance == null)
            {
                m_instance = new GenericSceneLoader();
            }
            return m_instance;
        }
        set { m_instance = value; }
    }

    /// <summary>
    /// Only affects the most recent load, and only when it is an AssetBundleLoadLevelOperation; at
    /// any other time the value is dropped.
    /// </summary>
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

    public bool IsLoaded
    {
        get { return m_isLoaded; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// IsLoaded is false while this runs. It turns true right away when the scene is already
    /// present, when the bundle manager returns no operation, or once MoveNext reports the
    /// operation finished.
    /// </summary>
    public IEnumerator Load(Scene a_scene, bool a_isAdditive, bool a_allowSceneActivation)
    {
        m_isLoaded = false;
        string sceneName = a_scene.SceneName;

        if (IsSceneInManager(sceneName))
        {
            m_isLoaded = true;
            yield break;
        }

        m_load = AssetBundleManager.Instance.LoadLevelAsync(a_scene.SceneReference, a_isAdditive, a_allowSceneActivation);
        if (m_load != null)
        {
            while (m_load.MoveNext())
            {
                yield return null;
            }
        }

        m_isLoaded = true;
    }

    /// <summary>
    /// Leaves IsLoaded false afterwards. A null unload operation ends the coroutine without
    /// waiting.
    /// </summary>
    public IEnumerator Unload(Scene a_scene)
    {
        m_isLoaded = false;
        string sceneName = a_scene.SceneName;
        if (IsSceneInManager(sceneName))
        {
            AsyncOperation unload = SceneManager.UnloadSceneAsync(sceneName);
            if (unload == null)
                yield break;

            while (!unload.isDone)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Matches SceneManager's scene name against the wrapper's SceneName.
    /// </summary>
    bool IsSceneInManager(string sceneName)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == sceneName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Stops at the first same-named scene that SetActiveScene accepts; when none matches, the
    /// active scene is left as is.
    /// </summary>
    public void SetActiveScene(Scene a_scene)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            var scene = SceneManager.GetSceneAt(i);
            if (scene.name == a_scene.SceneName && SceneManager.SetActiveScene(scene))
                break;
        }
    }

    private AssetBundleLoadOperation m_load;
    private bool m_isLoaded;
}
