using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The start, as host/ runs it: the loader scene loaded and built in code, frames stepped until the start screen.
    public class BootTests
    {
        // On a fresh machine (an empty persistent data folder), the loader shows its splash on its own menu manager,
        // makes its global singletons, then its loading menu, and brings in the start and UI scenes; the game then signs in to the Steam
        // stand-in (a user who owns the base game only), makes a new profile, loads the settings, unloads the loader
        // scene and enters the start screen.
        [Fact]
        public void BootGoesThroughTheLoaderToTheStartScreen()
        {
            // A folder name new to each run leaves the persistent data folder empty, which is the
            // fresh machine this test needs. It is set before Boot runs.
            string folder = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);

            List<string> entered = Host.Boot.Run(20, null);
            // The loader's menu manager is kept so that the loading menu is read from the same one
            // after the further frames.
            MenuManager loaderMenus = MenuManager.Instance;
            string splash = loaderMenus.CurrentMenu(MenuManager.StackPriority.Primary).name;
            bool bundles = AssetBundleManager.Instance != null;
            entered.AddRange(Host.Boot.Continue(45, null, new string[0]));
            string loading = loaderMenus.CurrentMenu(MenuManager.StackPriority.Primary).name;
            entered.AddRange(Host.Boot.Continue(3000, "GameState_StartScreen", new string[0]));
            // Every value is read before Stop and checked after it, so a failing assert still
            // leaves the engine stopped.
            bool loaderUnloaded = !SceneManager.GetSceneByName("loader").isLoaded;
            bool profileLoaded = ProfileManager.Instance.IsProfileLoaded;
            Host.Boot.Stop();

            Assert.Equal("Splash", splash);
            Assert.True(bundles);
            Assert.Equal("Loading", loading);
            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen" }, entered);
            Assert.True(loaderUnloaded);
            Assert.True(profileLoaded);
        }
    }
}
