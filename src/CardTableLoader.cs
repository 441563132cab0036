/*
 * Keeps track of which card-table scene is current and swaps it at runtime. Awake builds a lookup
 * from the serialized scene definitions and makes the Default entry the current scene.
 * AssignChallengeScene only changes the bookkeeping. SetScene runs the full swap: it shows the
 * loading menu, fades to black, unloads the old scene, loads the new one through LoadRoutine,
 * restores the camera and fades the loading menu away. Both methods compare against
 * m_currentSceneType and do nothing when the requested type is already current.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CardTableLoader : MonoBehaviour, IGlobalSingleton
{
    public enum CardTableSceneType
    {
        Default,
        Forest
    }

    [Serializable]
    public struct CardTableSceneDef
    {
        public CardTableSceneType SceneType;
        public Scene Scene;
    }

    [SerializeField]
    private CardTableSceneDef[] m_cardTableScenes;

    [SerializeField]
    private Scene m_cardTableScene;
    public Scene CardTableScene { get { return m_cardTableScene; } }

    public bool IsDefault
    {
        get { return m_currentSceneType == CardTableSceneType.Default; }
    }

    public bool HasInstance { get { return m_instance != null; } }
    private static CardTableLoader m_instance;

    private Dictionary<CardTableSceneType, Scene> m_cardTableScenesDict;
    /// <summary>
    /// Starts as Default whatever is actually loaded, so a SetScene(Default) before any other
    /// switch returns at once.
    /// </summary>
    private CardTableSceneType m_currentSceneType = CardTableSceneType.Default;
    /// <summary>
    /// Filled by TryGetValue; a failed lookup resets it to the default Scene value.
    /// </summary>
    private Scene m_nextScene;

    public static CardTableLoader Instance
    {
        get => m_instance;
        set => m_instance = value;
    }

    private void Awake()
    {
        // Assigned unconditionally, so the most recently awakened loader becomes Instance.
        m_instance = this;
        m_cardTableScenesDict = new Dictionary<CardTableSceneType, Scene>();
        foreach (var sceneDef in m_cardTableScenes)
        {
            m_cardTableScenesDict.Add(sceneDef.SceneType, sceneDef.Scene);
            if(sceneDef.SceneType == CardTableSceneType.Default)
            {
                m_cardTableScene = sceneDef.Scene;
            }
        }
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

	[ContextMenu("Test Default")]
	public void TestDefault()
	{
		StartCoroutine(SetScene(CardTableSceneType.Default));
	}

    [ContextMenu("Test Forest")]
    public void TestForest()
    {
        StartCoroutine(SetScene(CardTableSceneType.Forest));
    }

    /// <summary>
    /// Walks the dictionary and returns the first defined scene name that SceneManager reports as
    /// loaded, or an empty string when none is.
    /// </summary>
    public string CurrentLoadedCardTable()
    {
        foreach (var c in m_cardTableScenesDict)
        {
            string name = c.Value.SceneName;
            if (SceneManager.GetSceneByName(name).isLoaded)
                return name;
        }
        return string.Empty;
    }

    /// <summary>
    /// Switches type and scene without loading or unloading anything. UnLoad reads
    /// m_cardTableScene, so an unload of the previous table has to happen before this call.
    /// </summary>
    public bool AssignChallengeScene(Challenge a_challenge)
    {
        var sceneType = a_challenge.ChallengeSetup.CardTableScene;
        if (SceneChangeRequired(sceneType))
        {
            Debug.Log("[CardTableLoader] Scene change required");
            // A type with no entry in the dictionary leaves the current type unchanged and returns
            // false.
            if (m_cardTableScenesDict.TryGetValue(sceneType, out m_nextScene))
            {
                m_currentSceneType = sceneType;
                m_cardTableScene = m_nextScene;
                Debug.Log("[CardTableLoader] Change succeeded");
                return true;
            }
        }
        return false;
    }

    public bool SceneChangeRequired(CardTableSceneType a_sceneType)
    {
        return m_currentSceneType != a_sceneType;
    }

    /// <summary>
    /// The coroutine must be driven to completion. a_postLoadActions runs after the new table is
    /// shown and before the loading menu is removed. a_onLoadComplete runs last.
    /// </summary>
    public IEnumerator SetScene(CardTableSceneType a_sceneType, IEnumerator a_postLoadActions = null, Action a_onLoadComplete = null)
    {
        if (m_currentSceneType == a_sceneType) 
            yield break;

        if (!m_cardTableScenesDict.TryGetValue(a_sceneType, out m_nextScene))
            yield break;

        // Retries every frame until MenuManager accepts the loading menu.
        while (!MenuManager.Instance.Push(MenuManager.Instance.LoadingMenu))
            yield return null;

        // The wait matches the 0.5 s fade, so the UI camera is turned off only once the screen is
        // black.
        UI3D.Instance.UICameraFade.FadeToColor(Color.black, 0.5f);
        yield return new WaitForSeconds(0.5f);
        UI3D.Instance.UICamera.enabled = false;

        Debug.Log("[CardTableLoader] Unloading");
        // Runs while m_cardTableScene still holds the old scene, so the old table is the one
        // unloaded.
        yield return StartCoroutine(UnLoad());
        Debug.Log("[CardTableLoader] Unload Complete");

        // Updated between the unload and the load so that LoadRoutine targets the new scene.
        m_currentSceneType = a_sceneType;
        m_cardTableScene = m_nextScene;

        Debug.Log("[CardTableLoader] Loading");
        // Steps LoadRoutine by hand and forwards each yielded value, so the load finishes inside
        // this coroutine.
        var cardTableLoad = LoadRoutine();
        if (cardTableLoad != null)
        {
            while (cardTableLoad.MoveNext())
            {
                yield return cardTableLoad.Current;
            }
        }
        Debug.Log("[CardTableLoader] Unload Complete");

        yield return new WaitForSeconds(0.25f);
        if (Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance != null)
        {
            Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance.Show();
        }

        // Map pins are shown only when the Default table has just been loaded.
        if (IsDefault)
        {
            ChallengeMap.Instance.ShowPins();
        }

        yield return null;
        UI3D.Instance.UICamera.enabled = true;
	    Dealer.Instance.PlayAnimation(Dealer.Animation.Idle);

        if (a_postLoadActions != null)
        {
            Debug.Log("[CardTableLoader] Post Load Actions");
            yield return StartCoroutine(a_postLoadActions);
            Debug.Log("[CardTableLoader] Post Load Actions Complete");
        }
        yield return null;

        // fade away the loading menu
        if (MenuManager.Instance.LoadingMenu.isActiveAndEnabled)
        {
            // The fade-out starts only after the spinner has finished transitioning. The 2 s wait
            // matches the 2 s fade. Pop is then retried every frame until it succeeds, and the
            // menu transitions are allowed to finish.
            MenuManager.Instance.LoadSpinner.SetAutoHide(false);
            while (MenuManager.Instance.LoadSpinner.IsTransitioning)
            {
                yield return null;
            }

            UI3D.Instance.UICameraFade.FadeOut(2f);
            yield return new WaitForSeconds(2);
            while (!MenuManager.Instance.Pop(MenuManager.Instance.LoadingMenu.Priority))
            {
                yield return null;
            }

            while (MenuManager.Instance.IsTransitioning)
            {
                yield return null;
            }
        }

        // Called even when the loading menu was not active and the fade-out was skipped.
        if (a_onLoadComplete != null)
        {
            Debug.Log("[CardTableLoader] On Load Complete");
            a_onLoadComplete();
        }
    }

    public void Load()
    {
        StartCoroutine(LoadRoutine());
    }

    /// <summary>
    /// Compares names only, against every scene currently in the SceneManager list.
    /// </summary>
    public bool IsLoaded()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == m_cardTableScene.SceneName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// A null operation skips the frame-by-frame wait. The bundle is unloaded only when asked, and
    /// its name comes from the scene's SceneReference.
    /// </summary>
    public IEnumerator UnLoad(bool a_unloadBundle = false)
    {
        AsyncOperation unload = SceneManager.UnloadSceneAsync(m_cardTableScene.SceneName);
        if (unload != null)
        {
            while (!unload.isDone)
            {
                Debug.Log("Unloading: " + Time.deltaTime);
                yield return null;
            }
        }
        if (a_unloadBundle)
        {
            string bundleName;
            string sceneAsset;
            AssetBundleManager.RefToBundleAndAsset(m_cardTableScene.SceneReference, out bundleName, out sceneAsset);
            AssetBundleManager.Instance.UnloadAssetBundle(bundleName, false, true);
        }
    }

    /// <summary>
    /// Returns early when a scene with the same name is already present; otherwise it asks
    /// AssetBundleManager for a non-coroutine level load.
    /// </summary>
    public void LoadRoutineSync()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == m_cardTableScene.SceneName)
                return;
        }
        AssetBundleManager.Instance.LoadLevel(m_cardTableScene.SceneReference, true, true);
    }

    /// <summary>
    /// Uses the same name check as LoadRoutineSync. It then yields one frame per MoveNext until the
    /// bundle load operation reports it is finished; a null operation ends the routine.
    /// </summary>
    public IEnumerator LoadRoutine()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == m_cardTableScene.SceneName)
                yield break;
        }
        AssetBundleLoadOperation load = AssetBundleManager.Instance.LoadLevelAsync(m_cardTableScene.SceneReference, true, true);
        if (load == null)
            yield break;

        while (load.MoveNext())
        {
            yield return null;
        }
    }
}
