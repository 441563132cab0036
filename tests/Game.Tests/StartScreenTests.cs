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
        // A machine where the game never ran: no profile in the Steam cloud or on disk, no achievement on Steam, no player prefs.
        internal static void FreshMachine()
        {
            Steamworks.SteamRemoteStorage.FileDelete(ProfileUtils.PlayerProfileName + ".profile");
            // The true argument resets achievements as well as stats.
            Steamworks.SteamUserStats.ResetAllStats(true);
            // Only files directly under the folder are deleted; subfolders and their files stay.
            foreach (string file in Directory.GetFiles(Application.persistentDataPath)) File.Delete(file);
            // The private static s_values is set to null so prefs held in memory by an earlier
            // test don't carry over. The field is found by its name, so if it is renamed, GetField
            // returns null and SetValue throws.
            typeof(PlayerPrefs).GetField("s_values", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }

        // A player who has played: New game's profile, saved in its slot.
        static void SavedNewGame()
        {
            // Saved data outlives Stop. Each call fills one more slot, so two calls fill slots 0
            // and 1.
            Host.Boot.Run(3000, "GameState_Intro", new[] { "NewGame", "Save" });
            Host.Boot.Stop();
        }

        static string Menu()
        {
            return MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Primary).name;
        }

        // With one slot filled, New game makes the profile in the empty slot and goes on through the profile's
        // loading to GameState_Start, which picks the intro for a first run.
        [Fact]
        public void NewGame()
        {
            FreshMachine();
            SavedNewGame();
            List<string> entered = Host.Boot.Run(3000, "GameState_Intro", new[] { "NewGame" });
            // State is read before Stop and asserted after it, so a failed assert can't skip Stop.
            int slot = ProfileManager.Instance.SaveSlot;
            bool firstKept = ProfileManager.Instance.ProfileCollection.Slots[0].ProfileData != null;
            Host.Boot.Stop();

            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen", "GameState_Profile", "GameState_Start", "GameState_Intro" }, entered);
            // Slot 0 already holds the save from SavedNewGame, so New game takes slot 1.
            Assert.Equal(1, slot);
            Assert.True(firstKept);
        }

        // Load game lists the slots; backing out of the list returns to the menu, and the slot chosen is the one loaded
        // (not the most recent, which the start screen had loaded).
        [Fact]
        public void LoadGame()
        {
            FreshMachine();
            SavedNewGame();
            SavedNewGame();
            // After two saves the start screen has loaded slot 1, so LoadSlot(0) is the only way
            // slot 0 ends up loaded.
            List<string> entered = Host.Boot.Run(3000, "GameState_Start", new[] { "LoadGame", "SlotsBack", "LoadGame", "LoadSlot(0)" });
            int slot = ProfileManager.Instance.SaveSlot;
            Host.Boot.Stop();

            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen", "GameState_Profile", "GameState_Start" }, entered);
            Assert.Equal(0, slot);
        }

        // An empty slot on Load game asks clone or new (a slot is filled: clone is offered), then mods or not, makes the
        // new save in that slot and returns to the list, where the slot is loaded.
        [Fact]
        public void EmptySlotMadeIntoANewSaveAndLoaded()
        {
            FreshMachine();
            SavedNewGame();
            // The first LoadSlot(2) hits the empty slot and starts the prompts. The second one
            // loads the save just made there.
            List<string> entered = Host.Boot.Run(3000, "GameState_Start", new[] { "LoadGame", "LoadSlot(2)", "New", "NoMods", "LoadSlot(2)" });
            int slot = ProfileManager.Instance.SaveSlot;
            bool made = ProfileManager.Instance.ProfileCollection.Slots[2].ProfileData != null;
            Host.Boot.Stop();

            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen", "GameState_Profile", "GameState_Start" }, entered);
            Assert.Equal(2, slot);
            Assert.True(made);
        }

        [Fact]
        public void Continue()
        {
            FreshMachine();
            SavedNewGame();
            List<string> entered = Host.Boot.Run(3000, "GameState_Start", new[] { "Continue" });
            bool loaded = ProfileManager.Instance.IsProfileLoaded && ProfileManager.Instance.SaveSlot == 0;
            Host.Boot.Stop();

            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen", "GameState_Profile", "GameState_Start" }, entered);
            Assert.True(loaded);
        }

        [Fact]
        public void Mods()
        {
            FreshMachine();
            SavedNewGame();
            Host.Boot.Run(300, null, new[] { "Mods" });
            string open = Menu();
            CardTableTests.Until(() => Host.Boot.Press("Cancel"));
            // The menu is read 90 frames after Cancel, giving the dialog time to close.
            RunEndTests.Frames(90);
            string back = Menu();
            Host.Boot.Stop();

            Assert.Equal("ModDialog", open);
            Assert.Equal("StartScreenReady", back);
        }

        // Store opens the add-on content with the one add-on listed, and Cancel comes back to the menu.
        [Fact]
        public void Store()
        {
            FreshMachine();
            SavedNewGame();
            Host.Boot.Run(300, null, new[] { "Store" });
            string open = Menu();
            int listed = UnityEngine.Object.FindObjectsOfType<AddonContentUIItem>().Length;
            CardTableTests.Until(() => Host.Boot.Press("Cancel"));
            RunEndTests.Frames(90);
            string back = Menu();
            Host.Boot.Stop();

            Assert.Equal("AddonContent", open);
            Assert.Equal(1, listed);
            Assert.Equal("StartScreenReady", back);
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
                Host.Boot.Run(3000, "GameState_StartScreen");
                RunEndTests.Frames(60);
                Transform logos = StartScreenController.Instance.transform;
                // Find returns null if a logo child is renamed, and gameObject then throws.
                bool chinese = logos.Find("m_chineseLogo").gameObject.activeSelf, english = logos.Find("m_defaultLogo").gameObject.activeSelf;
                Host.Boot.Stop();

                Assert.True(chinese);
                Assert.False(english);
            }
            finally
            {
                // The variable is process-wide. Setting it to null removes it, so later tests
                // don't boot in Chinese.
                Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
            }
        }
    }
}
