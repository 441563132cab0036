using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The start screen's jobs, as the host runs them: the first scene built, the player's presses delivered by name.
    public class StartScreenTests
    {
        static void FreshMachine()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")));
        }

        static List<string> Run(string stop, params string[] presses)
        {
            return Host.Boot.Run(3000, stop, presses);
        }

        // On a fresh machine the menu offers New game alone; pressing it makes the profile in the first empty slot and
        // goes on through the profile's loading to GameState_Start, which picks the intro for a first run.
        [Fact]
        public void NewGame()
        {
            FreshMachine();
            List<string> entered = Run("GameState_Intro", "NewGame");
            int slot = ProfileManager.Instance.SaveSlot;
            bool profile = ProfileManager.Instance.IsProfileLoaded;
            Host.Boot.Stop();

            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen", "GameState_Profile", "GameState_Start", "GameState_Intro" }, entered);
            Assert.Equal(0, slot);
            Assert.True(profile);
        }

        // With the Steam client's language Chinese, the settings take it as the text language and the start screen
        // shows the Chinese logo in place of the default one.
        [Fact]
        public void ChineseLogo()
        {
            FreshMachine();
            Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "schinese");
            try
            {
                Run("GameState_StartScreen");
                for (int i = 0; i < 60; i++) EngineLoop.Step(1f / 30f);
                Transform logos = StartScreenController.Instance.transform;
                bool chinese = logos.Find("m_chineseLogo").gameObject.activeSelf, english = logos.Find("m_defaultLogo").gameObject.activeSelf;
                Host.Boot.Stop();

                Assert.True(chinese);
                Assert.False(english);
            }
            finally
            {
                Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
            }
        }
    }
}
