using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Fentera;
using Fentera.Settings;
using Fentera.UI;
using InControl;
using Steamworks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Options and meta on the host's first scene: settings, control bindings and language kept and put into effect,
    // achievements and stats recorded, the debug menu, rule changes saved with their instance.
    public class OptionsTests : IDisposable
    {
        /// <summary>
        /// One frame at 30 fps, the same step RunEndTests.Frames takes.
        /// </summary>
        const float k_frame = 1f / 30f;

        // Each test runs on a fresh machine (its own persistent data folder) for a new user (an empty Steam cloud), and
        // leaves the cloud empty and the scene closed for the next one.
        public OptionsTests()
        {
            // Closes whatever an earlier test left running before the machine is made fresh.
            // Dispose closes again.
            Close();
            StartScreenTests.FreshMachine();
        }

        public void Dispose()
        {
            Close();
        }

        // The game closed, and its scene with it, so that a new start builds it again
        private static void Close()
        {
            Host.Boot.Stop();
        }

        // A start of the game: the prefs read from their file, the first scene built and run to the start screen, where
        // the player's presses are made.
        private static void Start(params string[] a_presses)
        {
            // Clearing the cached prefs makes the next read come from the file, as in a new
            // process.
            typeof(PlayerPrefs).GetField("s_values", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // The boot must report reaching GameState_StartScreen; the presses are made only once
            // it is there.
            Assert.Contains("GameState_StartScreen", Host.Boot.Run(3000, "GameState_StartScreen", a_presses));
        }

        private static void Restart()
        {
            RunEndTests.Frames(10); // the profile's save reaches the cloud
            Close();
            Start();
        }

        private static void AssertMixerVolumes()
        {
            UnityEngine.Audio.AudioMixer mixer = SoundManager.Instance.Mixer;
            mixer.GetFloat("MusicVolume", out float music);
            mixer.GetFloat("SFXVolume", out float effects);
            mixer.GetFloat("UIVolume", out float ui);
            // 80% music as decibels: 10 × log10(0.8) ≈ -0.969.
            Assert.Equal(10f * Mathf.Log10(0.8f), music, 3);
            Assert.Equal(-80f, effects, 3); // silenced: the mixer's floor, not minus infinity
            // The UI volume is untouched at full, and 10 × log10(1) = 0.
            Assert.Equal(0f, ui, 3);
        }

        // Settings on the start screen: the audio section opened, Cancel, Cancel goes back to the start screen; opened again,
        // the music's slider pushed left twice (a tenth each) and the effects' all the way; closed, the menu returns to the
        // start screen, and the volumes are kept and applied.
        [Fact]
        public void AudioVolumesSetInTheSettingsMenuAreKeptAndReachTheMixer()
        {
            // Ten steps of a tenth take the effects slider from its default of 100 down to 0. The
            // music takes two steps, to 80.
            string[] silenced = Enumerable.Repeat("Left", 10).ToArray();
            // The first Section(2), Cancel, Cancel round trip checks that the menu backs out to
            // the start screen before anything is changed.
            Start(new[] { "Settings", "Section(2)", "Cancel", "Cancel", "Settings", "Section(2)", "Slider(0)", "Left", "Left", "Slider(2)" }.Concat(silenced).Concat(new[] { "Cancel", "Cancel" }).ToArray());
            RunEndTests.Frames(30);
            Assert.Null(MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Secondary));
            Assert.Equal("StartScreenReady", MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Primary).name);
            AssertMixerVolumes();

            // The restart reads the prefs from file again, so 80 here shows the value was saved,
            // not just held in memory.
            Restart();
            Assert.Equal(80, SettingsManager.Instance.AudioSettings.MusicVolume);
            AssertMixerVolumes();
        }

        // The pad's press of a button: down for a frame, then up.
        private static void PadPress(InputDevice a_pad, InputControlType a_button)
        {
            // Held for exactly one frame; the frame at 0 afterwards is the release.
            a_pad.GetControl(a_button).Value = 1f;
            RunEndTests.Frames(1);
            a_pad.GetControl(a_button).Value = 0f;
            RunEndTests.Frames(1);
        }

        // Controls rebinding in the settings menu, the pad in hand: the controls section shows the pad's rows; Attack's row
        // pressed, then the pad's right stick button, binds it in place of Action3; Start pressed on the row is refused
        // (the pause is never bound) and the menu stays on the row; Action1, the menu's Select, binds Stun's row and
        // selects nothing; Cancel, Cancel, and the binding is kept across a restart.
        [Fact]
        public void ControlsRebindingIsKeptAcrossARestart()
        {
            InputDevice pad = new InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            Start("Settings");
            PadPress(pad, InputControlType.DPadDown); // the pad's first touch
            CardTableTests.Until(() => Host.Boot.Press("Section(1)"));
            RunEndTests.Frames(10);
            UserInputControl[] rows = Object.FindObjectOfType<PauseMenuSettingsContents>().GetComponentsInChildren<UserInputControl>(); // as laid out
            Assert.Equal(new[] { "Attack", "Stun", "Weapon", "Artifact", "Companion", "Counter", "Dodge", "Prone" }, rows.Select(r => r.Action.Name));
            Assert.All(rows, r => Assert.Equal(UserInputControl.ControlMethod.Controller, r.Method));
            CombatActionSet actions = Fentera.InputManager.Instance.CombatActionSet;

            CardTableTests.Until(() => Host.Boot.Press("UserInput(0)"));
            PadPress(pad, InputControlType.RightStickButton);
            // The mouse's left button stays bound. Only the pad's binding changes, from Action3 to
            // RightStickButton.
            Assert.Equal(new BindingSource[] { new MouseBindingSource(Mouse.LeftButton), new DeviceBindingSource(InputControlType.RightStickButton) }, actions.Attack.Bindings);
            Assert.Equal("RightStickButton", rows[0].GetComponentsInChildren<UILabel>().Single(l => l.name == "ControllerButtonLabel").text);
            // The same row listens a second time, and Start must end the listening without being
            // added.
            CardTableTests.Until(() => Host.Boot.Press("UserInput(0)"));
            Assert.True(actions.Attack.IsListeningForBinding);
            PadPress(pad, InputControlType.Start);
            Assert.False(actions.Attack.IsListeningForBinding);
            Assert.DoesNotContain(new DeviceBindingSource(InputControlType.Start), actions.Attack.Bindings);
            RunEndTests.Frames(30);
            Assert.Same(rows[0].Selectable, UISelectionManager.Selections.Last(s => s.IsValid && s.HoveredObject != null).HoveredObject); // the menu still up, on the row
            CardTableTests.Until(() => Host.Boot.Press("UserInput(1)"));
            PadPress(pad, InputControlType.Action1); // the menu's Select too: spent on the binding
            RunEndTests.Frames(10);
            Assert.Contains(new DeviceBindingSource(InputControlType.Action1), actions.Stun.Bindings);
            Assert.False(actions.Stun.IsListeningForBinding);
            CardTableTests.Until(() => Host.Boot.Press("Cancel"));
            RunEndTests.Frames(30);
            CardTableTests.Until(() => Host.Boot.Press("Cancel"));
            RunEndTests.Frames(30);
            Assert.Null(MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Secondary)); // the settings menu closed
            // Detached before the restart, so the bindings checked afterwards come only from what
            // was saved.
            InControl.InputManager.DetachDevice(pad);

            Restart();
            // The restart builds a new input manager, so the action set is fetched again and the
            // earlier reference is not reused.
            actions = Fentera.InputManager.Instance.CombatActionSet;
            Assert.Contains(new DeviceBindingSource(InputControlType.RightStickButton), actions.Attack.Bindings);
            Assert.DoesNotContain(new DeviceBindingSource(InputControlType.Action3), actions.Attack.Bindings);
        }

        [Fact]
        public void LanguageChosenReachesTheLanguageManagerAndIsKept()
        {
            Start();
            Fentera.Settings.Models.GeneralSettings general = SettingsManager.Instance.GeneralSettings;
            general.TextLanguage = TextLanguage.French;
            general.Subtitles = false;
            // Applied before saving. The subtitles rule takes effect while applying, and the save
            // keeps the applied values.
            SettingsManager.Instance.ApplyCurrentSettings(true);
            SettingsUtils.SaveSettings();
            Assert.Equal("fr", LanguageManager.Instance.CurrentLanguage);
            Assert.True(general.Subtitles); // French text has no French voice: subtitles come on

            Restart();
            Assert.Equal(TextLanguage.French, SettingsManager.Instance.GeneralSettings.TextLanguage);
            Assert.Equal("fr", LanguageManager.Instance.CurrentLanguage);
        }

        [Fact]
        public void AchievementUnlockedIsRecordedOnSteamAndInTheProfile()
        {
            Start();
            Achievement won = AchievementManager.Instance.GetAchievement(0); // the host's
            Assert.False(won.IsUnlocked);
            AchievementManager.Instance.UnlockAchievement(won);
            AchievementManager.Instance.UnlockAchievement(won); // unlocked twice: told to Steam again, no second voice line
            // One frame lets the unlock reach Steam and the profile before either is read.
            EngineLoop.Step(k_frame);

            Assert.True(SteamUserStats.GetAchievement("DEFEAT_SKULLS", out bool achieved) && achieved);
            Assert.True(ProfileManager.Instance.ProfileCollection.GlobalKeyData.GetInt("DEFEAT_SKULLS_complete") == 1);
            Assert.Equal("DEFEAT_SKULLS", AchievementManager.Instance.LastUnlockedId);

            StatManager.Instance.AddStat(new Stat("OPTIONS_KILLS", 3));
            // A stat registered with AddStat is written to the profile's key data. A name never
            // registered is ignored and leaves no key.
            StatManager.Instance.SetStatValue("OPTIONS_KILLS", 5);
            StatManager.Instance.SetStatValue("OPTIONS_UNKNOWN", 1);
            Assert.Equal(5, ProfileManager.Instance.Profile.KeyData.GetInt("OPTIONS_KILLS"));
            Assert.False(ProfileManager.Instance.Profile.KeyData.HasKey("OPTIONS_UNKNOWN"));
        }

        [Fact]
        public void DebugMethodRunFromTheDebugMenu()
        {
            Start();
            // Turned off so the debug method's effect can be seen: Default Control Bindings turns
            // it back on.
            SettingsManager.Instance.ControlSettings.Vibration = false;
            DebugMenu menu = Object.FindObjectOfType<DebugMenu>();
            menu.IsOpen = true;

            // On the categories' toolbar: to "Options", then down its methods to "Default Control Bindings", and run it
            DebugManager manager = DebugManager.Instance;
            menu.HandleInput(DebugGUIInputAction.Up); // already at the top: stays on the toolbar
            // One Right for each category before Options on the toolbar. Index 0 needs none.
            for (int i = manager.GetCategoriesWithActiveDebugOptions().IndexOf("Options"); i > 0; i--) menu.HandleInput(DebugGUIInputAction.Right);
            // Down is pressed index + 1 times, because the first Down leaves the toolbar for the
            // first method. A method at index 0 still takes one press.
            for (int i = manager.DebugMethods["Options"].FindIndex(m => m.Name == "Default Control Bindings"); i >= 0; i--) menu.HandleInput(DebugGUIInputAction.Down);
            menu.HandleInput(DebugGUIInputAction.Activate);
            EngineLoop.Step(k_frame);

            Assert.True(SettingsManager.Instance.ControlSettings.Vibration);
        }

        [Fact]
        public void RuleChangeIsKeptWithItsInstance()
        {
            RuleChange prefab = new GameObject("RuleChange_Options").AddComponent<RuleChange>();
            // Every instance's save records this id, as saved[1].Id shows.
            Host.Boot.Set(prefab, "m_id", "RuleChange_Options");
            RuleChange first = RuleChange.Create(prefab, null), second = RuleChange.Create(prefab, null);
            // The link points at the second instance, so after loading it must find the second
            // one, not the first.
            RuleChangeLink link = new RuleChangeLink(second);
            RuleChangeData[] saved = { first.Save(), second.Save() };
            // DestroyImmediate removes both instances at once, without a frame step, so the link
            // finds nothing before they are loaded back.
            Object.DestroyImmediate(first.gameObject);
            Object.DestroyImmediate(second.gameObject);
            Assert.Null(link.Resolve()); // its instance gone, the link finds nothing

            RuleChange loadedFirst = RuleChange.Create(prefab, saved[0]), loadedSecond = RuleChange.Create(prefab, saved[1]);
            Assert.Same(loadedSecond, link.Resolve());
            // Each loaded instance keeps its own saved id, even though both come from the same
            // prefab.
            Assert.NotEqual(loadedFirst.InstanceId, loadedSecond.InstanceId);
            Assert.Equal("RuleChange_Options", saved[1].Id);
        }
    }
}
