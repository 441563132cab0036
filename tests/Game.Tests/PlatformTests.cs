using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Fentera;
using Fentera.Settings;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    internal static class TempPersistentData
    {
        // The player prefs and profiles of the tests go to a folder of their own, not the user's.
        [ModuleInitializer]
        internal static void PointAtTempFolder()
        {
            // [ModuleInitializer] runs before any test code in the assembly. The process id keeps
            // test processes running at the same time from sharing prefs and profiles.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        }
    }

    // The debug menu's values are settings kept in the player prefs: the game's DebugValue saves what is set and reads it
    // back when the value is made again, within the DebugRange it is given, unless it is marked DebugDontSaveOrLoad.
    // A setting changed through the settings manager is applied, saved and read back by the next run's settings manager.
    // A Transition shows and hides a UI element over its duration, as the game's TransitionCounter drives it.
    public class PlatformTests
    {
        /// <summary>
        /// Range 0 to 10 with a step of 4: two StepUps from 0 give 8, and a third stops at 10.
        /// </summary>
        [Debug("Platform test level", "")]
        [DebugRange(0.0f, 10.0f, 4.0f)]
        private static int s_level;

        [Debug("Platform test unsaved", "")]
        [DebugDontSaveOrLoad]
        private static bool s_unsaved;

        private static DebugValue Make(string a_field)
        {
            // The prefs key the tests check is the class name followed by the field name, as in
            // "PlatformTests.s_level".
            return new DebugValue(a_field, string.Empty, null, typeof(PlatformTests).GetField(a_field, BindingFlags.Static | BindingFlags.NonPublic));
        }

        [Fact]
        public void DebugValueIsKeptAndReadBackAfterReload()
        {
            // Deleted first, so a value left over from an earlier run can't pass the read-back.
            PlayerPrefs.DeleteKey("PlatformTests.s_level");
            s_level = 0;

            // Setting Value writes both the field and the prefs. Zeroing the field afterwards
            // means only the prefs can bring the 4 back.
            Make("s_level").Value = 4;
            PlayerPrefs.Save();
            s_level = 0;

            Make("s_level");
            Assert.Equal(4, s_level);
            PlayerPrefs.DeleteKey("PlatformTests.s_level");
        }

        [Fact]
        public void DebugRangeStepsAndClampsTheValue()
        {
            s_level = 0;
            DebugValue value = Make("s_level");

            value.StepUp();
            value.StepUp();
            Assert.Equal(8, s_level);
            value.StepUp();
            Assert.Equal(10, s_level);
            // Below the range's floor, so -3 becomes 0.
            value.Value = -3;
            Assert.Equal(0, s_level);
            PlayerPrefs.DeleteKey("PlatformTests.s_level");
        }

        [Fact]
        public void DebugDontSaveOrLoadValueIsNotSaved()
        {
            PlayerPrefs.DeleteKey("PlatformTests.s_unsaved");
            // Invert flips false to true but writes no key.
            Make("s_unsaved").Invert();

            Assert.True(s_unsaved);
            Assert.False(PlayerPrefs.HasKey("PlatformTests.s_unsaved"));
            // Reset for the other tests, because the field is static.
            s_unsaved = false;
        }

        private static SettingsManager StartSettings()
        {
            SettingsManager settings = new GameObject("settings").AddComponent<SettingsManager>();
            settings.Initialize();
            return settings;
        }

        [Fact]
        public void SettingIsSavedAndReadBackAfterReload()
        {
            SettingsManager settings = StartSettings();
            settings.AudioSettings.MusicVolume = 35;
            settings.ApplyCurrentSettings(true);
            SettingsUtils.SaveSettings();
            Object.DestroyImmediate(settings.gameObject);

            // the next run reads the prefs from their file
            typeof(PlayerPrefs).GetField("s_values", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            settings = StartSettings();
            Assert.Equal(35, settings.AudioSettings.MusicVolume);

            settings.AudioSettings.MusicVolume = 80;
            // Revert goes back to the 35 that was applied and saved, not to the default.
            settings.RevertToRecordedSettings();
            Assert.Equal(35, settings.AudioSettings.MusicVolume);
            settings.RestoreSettingsToDefault(settings.AudioSettings);
            // The music volume's default is 100.
            Assert.Equal(100, settings.AudioSettings.MusicVolume);
            Object.DestroyImmediate(settings.gameObject);
        }

        [Fact]
        public void TransitionCounterHidesOnlyAfterItsLastShowIsReleased()
        {
            GameObject go = new GameObject("transition");
            Transition transition = go.AddComponent<Transition>();
            transition.DeactivateOnHide = true;
            TransitionCounter counter = go.AddComponent<TransitionCounter>();
            typeof(TransitionCounter).GetField("m_transition", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(counter, transition);
            EngineLoop.Step(0.1f);

            // Shows are counted, so two Shows need two releases.
            counter.Show(true);
            counter.Show(true);
            // The first release leaves one show outstanding, so nothing hides and the returned
            // time is 0.
            Assert.Equal(0.0f, counter.Show(false));
            Assert.True(transition.IsShowing);

            // The last release starts the hide and returns how long it lasts.
            float hideTime = counter.Show(false);
            Assert.True(hideTime > 0.0f);
            Assert.False(transition.IsShowing);
            Assert.True(transition.IsTransitioning);

            // Stepping past that time ends the transition, and DeactivateOnHide then turns the
            // object off.
            EngineLoop.Step(hideTime + 0.1f);
            Assert.False(transition.IsTransitioning);
            Assert.False(go.activeSelf);
            Object.Destroy(go);
        }
    }
}
