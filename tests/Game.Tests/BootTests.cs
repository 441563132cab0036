using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    // The start, as host/ runs it: the first scene built in code, frames stepped until the start screen.
    public class BootTests
    {
        // On a fresh machine (an empty persistent data folder), the boot signs in to the Steam stand-in (a
        // user who owns the base game only), makes a new profile, loads the settings and enters the start screen.
        [Fact]
        public void BootGoesFromInitToTheStartScreen()
        {
            string folder = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);

            List<string> entered = Host.Boot.Run(3000, "GameState_StartScreen");
            bool profileLoaded = ProfileManager.Instance.IsProfileLoaded;
            Host.Boot.Stop();

            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen" }, entered);
            Assert.True(profileLoaded);
        }
    }
}
