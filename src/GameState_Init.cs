/*
 * Boots the game. It activates the UI scene, creates singletons and waits for assets. In a normal
 * run it then shows the start-screen menus, unloads the loader scene, waits for platform sign-in,
 * loads the profile, settings, quality settings, input bindings and player, and hands off to the
 * start screen. In a dev run it loads the profile directly, picking the first filled slot,
 * initialises the player and settings, and goes to the level-in state instead. Sign-in uses a
 * one-shot handler whose result flags the Startup loop polls, retrying after each failure.
 */
using System.Collections;
using Fentera;
using Fentera.EnvironmentalStates;
using Fentera.Platform;
using Fentera.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameState_Init : GameState
{
    [SerializeField]
    private Menu m_startScreenInitMenu;

    [SerializeField]
    private Menu m_startScreenLoadingMenu;

    [SerializeField]
    private Dialogue m_signedOutDialoguePrefab;

    private bool m_isSignedIn;
    private bool m_reattemptSignIn;

    protected override void OnEnter()
    {
        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
        // Only a normal run pushes the start-screen menus, so only a normal run pops them.
        if (!Game.IsDevRun)
        {
            MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);
        }
    }

    private IEnumerator UnloadLoaderScene()
    {
        // Unloads only when a scene named loader is loaded; otherwise the coroutine ends at once.
        if (SceneManager.GetSceneByName("loader").isLoaded)
        {
            var loaderScene = SceneManager.UnloadSceneAsync("loader");
            if (loaderScene != null) // HACK: not sure why this is needed (there should never be a point where the "loader" scene is loaded but UnloadSceneAsync returns null)
            {
                while (!loaderScene.isDone)
                    yield return null;
            }
        }
    }

    private IEnumerator Startup()
    {
        // With the UI scene active, objects created by the instantiation calls below are placed in
        // it.
        if (!Game.IsDevRun)
        {
            var scene = SceneManager.GetSceneByName("UI");
            SceneManager.SetActiveScene(scene);
        }

        yield return null;

        Game.Instance.InstantiateSingletons();
        Game.Instance.InstantiateGlobalPlatformSingletons();
        Game.Instance.InstantiateGlobalSingletons();

        while (AssetManager.Instance == null || AssetManager.Instance.IsLoading) yield return null;

        if (!Game.IsDevRun)
        {
            while (!MenuManager.Instance.Push(m_startScreenInitMenu))
                yield return null;
            yield return null;

            // Hide UI_Models again, after they were shown earlier in the Push call.
            if (UIModels.Instance != null)
            {
                UIModels.Instance.Hide();
            }

            UI3D.Instance.UICamera.cachedCamera.enabled = false;

            while (MenuManager.Instance.IsTransitioning) yield return null;

            yield return StartCoroutine(StartScreenController.Instance.Preload());
            yield return StartCoroutine(UnloadLoaderScene());

            Fentera.GC.GarbageCollectionManager.InvokeGarbageCollector();

            StartScreenController.Instance.Display();

            while (!MenuManager.Instance.Push(m_startScreenLoadingMenu)) yield return null;

            var platform = PlatformLocator.GetCurrentPlatform();

            // Registered before the first sign-in attempt, so a sign-out at any later point clears
            // the scene.
            ConfigureSignOutHandling();

            // Sign-in starts only once the platform is initialised and not busy with asynchronous
            // IO.
            while (!platform.PlatformInitialized || platform.PerformingAsyncIO)
                yield return null;

            AttemptSignIn();

            // Polled once per frame; a failed attempt sets m_reattemptSignIn in the handler, so
            // the next frame tries again, with no limit on retries.
            while (!m_isSignedIn)
            {
                if (m_reattemptSignIn)
                {
                    AttemptSignIn();
                }

                yield return null;
            }


            var profileManager = ProfileManager.Instance;
            // Settings, quality, input and player setup below run only after IsProfileLoaded turns
            // true.
            profileManager.LoadAsync();

            while (!profileManager.IsProfileLoaded) yield return null;

            if (SettingsManager.Instance)
            {
                SettingsManager.Instance.Initialize();
            }

            // init unity quality settings
            if (Fentera.Quality.QualitySettingsManager.Instance)
            {
                Fentera.Quality.QualitySettingsManager.Instance.LoadSettings();
            }

            // init unity inputs
            if (InputManager.Instance != null)
            {
                InputManager.Instance.LoadBindings();
            }

            if (Player.Instance == null)
            {
                Game.Instance.InstantiatePlayer();
            }

            // HACK: Original comment: "we need to dirty some things, this breaks/save state/ etc..., temporarily. dirty_flags! will go off when all cascading updates are fired"
            yield return null;

            // If valid data in new profile, overwrite empty profile.
            if (!ProfileUtils.IsNewGame(ProfileManager.Instance.ProfileCollection))
            {
                // Runs only when the profile collection is not a new game, replacing the empty
                // profile with the most recent save.
                ProfileManager.Instance.LoadMostRecentSave();

                Debug.Log("Most recent save loaded.  Slot " + ProfileManager.Instance.SaveSlot);
            }

            yield return StartCoroutine(AssetManager.Instance.LoadModAssets());

            // SKIP
            bool skip = false;

            if (!skip)
            {
                yield return new WaitForSeconds(0.5f);

                // The start screen is told the profile is ready half a second after mod assets
                // finish loading.
                StartScreenController.Instance.OnProfileReady();
            }
        }
        else
        {
            ProfileManager.Instance.LoadAsync();

            while (!ProfileManager.Instance.IsProfileLoaded) yield return null;

            // With no profile collection the profile is reset; otherwise the first filled slot
            // becomes the player profile.
            if (ProfileManager.Instance.ProfileCollection == null)
            {
                ProfileManager.Instance.Reset();
            }
            else
            {
                int slot = ProfileUtils.GetFirstFilledSlot(ProfileManager.Instance.ProfileCollection);
                ProfileManager.Instance.SetPlayerProfile(slot);
            }

            yield return StartCoroutine(AssetManager.Instance.LoadModAssets());

            Player.Instance.Init();

            if (SettingsManager.Instance)
            {
                SettingsManager.Instance.Initialize();
                SettingsManager.Instance.LoadSettings();
            }
        }

        // HACK: wait a frame
        yield return null;

        Game.Instance.LoadAdditiveLevels();

        // HACK: wait a frame
        yield return null;

        if (Game.IsDevRun)
        {
            // Dev runs skip the start screen and go straight to the level-in state.
            Game.Instance.SetActiveGameState<GameState_Level_In>();
        }
        else
        {
            Game.Instance.SetActiveGameState<GameState_StartScreen>();
        }
    }

    private void AttemptSignIn()
    {
        var platform = PlatformLocator.GetCurrentPlatform();

        // Both flags are cleared before subscribing, so the Startup loop waits for this attempt's
        // result instead of acting on the previous one.
        m_isSignedIn = false;
        m_reattemptSignIn = false;

        PlatformUserDelegate handler = null;
        // The handler is declared null first so the lambda can refer to itself and unsubscribe
        // after its first callback, leaving one handler per attempt.
        handler = (bool a_successful, string a_message) =>
        {
            platform.OnSignIn -= handler;

            if (a_successful)
            {
                m_isSignedIn = true;
                m_reattemptSignIn = false;
            }
            else
            {
                m_isSignedIn = false;
                m_reattemptSignIn = true;
            }
        };

        platform.OnSignIn += handler;

        platform.SignIn();
    }

    private void ConfigureSignOutHandling()
    {
        var platform = PlatformLocator.GetCurrentPlatform();

        // Only a successful sign-out clears the scene; a failed one is ignored.
        PlatformUserDelegate handler = (bool a_successful, string a_message) =>
        {
            if (a_successful)
            {
                Game.Instance.ClearScene();
            }
        };

        platform.OnSignOut += handler;
    }
}
