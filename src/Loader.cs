/*
 * Drives startup. Start sets up singletons and the warning panel, shows splash menus, then begins
 * additive loads of the start and UI scenes with activation held back. Splash menus are pushed one
 * at a time by NextSplash, and Update advances to the next once the current one has been shown for
 * m_timerInterval. After the last splash the loading menu is pushed. Scene activation is released
 * either by OnLoadingTransitionComplete or by Start, depending on which runs first, and
 * m_transitionComplete records whether the loading menu has already shown.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loader : MonoBehaviour
{
    [SerializeField]
    private Scene m_uiScene;

    [SerializeField]
    private Scene m_cardTableScene;

    [SerializeField]
    private Scene m_startScene;

    [SerializeField]
    private List<SplashMenu> m_splashSequence = new List<SplashMenu>();

    [SerializeField]
    private float m_timerInterval = 2.0f;

    [SerializeField]
    private Menu m_loadingMenu;

    [SerializeField]
    private GameObject[] m_globalSingletonPrefabs;

    [SerializeField]
    private Game.PlatformDescriptor[] m_globalPlatformSingletonPrefabs;

    [SerializeField]
    private UICamera m_uiCamera;

    [SerializeField]
    private MenuManager m_loaderMenuManager;

    [SerializeField]
    private UIPanel m_chineseHealthWarning;

    IEnumerator Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;

        // Fixed to PC, so only splash entries whose DisplayPlatforms include the PC flag are
        // shown.
        m_currentPlatform = SplashPlatform.PC;

        // The health-warning panel is active only for Chinese or ChineseSimplified system
        // languages.
        m_chineseHealthWarning.gameObject.SetActive(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified);

        Game.InstantiateSingletons(m_globalSingletonPrefabs);
        Game.InstantiateGlobalPlatformSingletons(m_globalPlatformSingletonPrefabs);

        if (m_loadingMenu != null)
        {
            m_loadingMenu.OnTransitionsComplete += OnLoadingTransitionComplete;
        }

        NextSplash();

        // With the default 2.0 interval this waits 1 second before any bundle work.
        yield return new WaitForSeconds(m_timerInterval * 0.5f);

        while (AssetBundleManager.Instance == null || !AssetBundleManager.Instance.IsInitialized())
        {
            yield return null;
        }

        // The false argument holds back scene activation until the loading menu has shown. The
        // as-cast gives null when the operation is not a level operation.
        m_startSceneLoadOperation = AssetBundleManager.Instance.LoadLevelAsync(m_startScene.SceneReference, true, false) as AssetBundleLoadLevelOperation;

        // up front assets
        AssetBundleManager.Instance.LoadAsset<UIAtlas>("shared_uiatlas", "Assets/Sprite Atlases/UIAtlas.prefab");

        m_uiSceneLoadOperation = AssetBundleManager.Instance.LoadLevelAsync(m_uiScene.SceneReference, true, false) as AssetBundleLoadLevelOperation;

        // Covers the case where the loading menu finished showing before these operations existed,
        // when its handler had nothing to release.
        if (m_transitionComplete)
        {
            m_uiSceneLoadOperation.AllowSceneActivation = true;
            m_startSceneLoadOperation.AllowSceneActivation = true;
        }

        // The start scene is driven to completion before the UI scene, and each operation's
        // Current is forwarded.
        if (m_startSceneLoadOperation != null)
        {
            while(m_startSceneLoadOperation.MoveNext())
            {
                yield return m_startSceneLoadOperation.Current;
            }
        }

        if (m_uiSceneLoadOperation != null)  
        {
            while (m_uiSceneLoadOperation.MoveNext())
            {
                yield return m_uiSceneLoadOperation.Current;   
            }
        }
    }

    /// <summary>
    /// The timer only runs while a splash is current, which is after its show transition completed,
    /// so each splash stays up a full interval once visible.
    /// </summary>
    private void Update()
    {
        if (!m_splashComplete)
        {
            if (m_currentSplashMenu != null && m_splashSequence.Count > 0)
            {
                m_menuTimer += RealTime.deltaTime;
                if (m_menuTimer >= m_timerInterval)
                {
                    NextSplash();
                }
            }
        }
    }

    /// <summary>
    /// Entries for other platforms are skipped by recursion, and the index advances in both
    /// branches. For example, with entries [PC, Console, PC] on PC, the second call skips the
    /// Console entry and pushes the third.
    /// </summary>
    void NextSplash()
    {
        if (m_splashIndex < m_splashSequence.Count)
        {
            // Cleared so that Update stops timing until the newly pushed menu reports it has
            // shown.
            m_currentSplashMenu = null;
            SplashMenu splashMenuEntry = m_splashSequence[m_splashIndex];
            if ((splashMenuEntry.DisplayPlatforms & m_currentPlatform) == m_currentPlatform)
            {
                splashMenuEntry.Menu.OnTransitionsComplete += OnSplashTransitionComplete;
                m_loaderMenuManager.Push(splashMenuEntry.Menu);

                m_splashIndex++;
            }
            else
            {
                m_splashIndex++;
                NextSplash();
            }
        }
        else
        {
            // done with splash, set the timer up for the loading screen
            if (m_loadingMenu != null)
            {
                // Pushed once. m_splashComplete then stops Update from calling NextSplash again.
                m_loaderMenuManager.Push(m_loadingMenu);
            }

            m_splashComplete = true;
        }
        m_menuTimer = 0;
    }

    /// <summary>
    /// Unsubscribes after the first show, so each pushed splash reports only once.
    /// </summary>
    void OnSplashTransitionComplete(Menu a_menu, bool a_showing)
    {
        if (a_showing)
        {
            m_currentSplashMenu = a_menu;
            a_menu.OnTransitionsComplete -= OnSplashTransitionComplete;
        }
    }

    /// <summary>
    /// Disables the loader's UI camera and releases activation on whichever load operations already
    /// exist.
    /// </summary>
    void OnLoadingTransitionComplete(Menu a_menu, bool a_showing)
    {
        if (a_showing)
        {
            m_transitionComplete = true;
            m_uiCamera.enabled = false;
            if (m_startSceneLoadOperation != null)
            {
                m_startSceneLoadOperation.AllowSceneActivation = true;
            }

            if (m_uiSceneLoadOperation != null)
            {
                m_uiSceneLoadOperation.AllowSceneActivation = true;
            }
        }
    }

    private int m_splashIndex = 0;
    private Menu m_currentSplashMenu;
    private float m_menuTimer = 0;
    private SplashPlatform m_currentPlatform;
    private AssetBundleLoadLevelOperation m_uiSceneLoadOperation;
    private AssetBundleLoadLevelOperation m_startSceneLoadOperation;
    private bool m_transitionComplete = false;
    private bool m_splashComplete = false;
}
