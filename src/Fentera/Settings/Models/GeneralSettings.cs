/*
 * Holds the general gameplay options as attribute-tagged bool and enum fields, which
 * SettingsManager reads by reflection to save, load and copy them. OnApply pushes the values into
 * game-wide systems: gore effects, the player's combat mode, health bars, text language,
 * voice-over, subtitles and console vsync. InitializeDefaultSettings and PostLoad take the text
 * language from the platform. SetLanguageDefaults then brings voice-over and subtitles in line
 * with that language. PostLoad stores the platform language in the profile, so a later change of
 * system language overrides the saved choice.
 */
using System;
using Fentera.Settings;
using Fentera.Platform;
using Fentera.Quality;
using Fentera.Graphics;

namespace Fentera.Settings.Models
{
    [Serializable]
    public class GeneralSettings : BaseSettings
    {
        public override string Name => "aba17245-dcd3-4744-b823-855212216147";

        public override string Icon => "gui_settings_gameplay_icon";

        /// <summary>
        /// Marked as stored in the profile, so SettingsManager saves and loads it with
        /// SettingStorageMethod.PlayerProfile; fields without that attribute use System storage.
        /// </summary>
        [SettingName("b92f70a7-4f6f-405b-9ebf-2dac4ee85717")] // No Blood
        [SettingStoredInProfile]
        public bool NoBlood;

        #region Apprentice Mode

        /// <summary>
        /// OnApply only ever sets ApprenticeCombat to true, and only while a level is playing or
        /// paused; clearing this field does not reset it there.
        /// </summary>
        [SettingName("28340559-579b-4c25-896a-8a8105e8d731")]
        [SettingDescription("94fc53bc-b810-4c32-a503-0e9262132a54")]
        [SettingStoredInProfile]
        [SettingConfirmPopup("d15d7a47-5638-44b5-a346-465ab47fed4d")]
        public bool ApprenticeMode;

        #endregion

        #region Language

        [SettingName("f5457831-dacd-41bd-8302-c5c5c9169da9")]
        [SettingStoredInProfile]
        [SettingOptionNames("d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe", "d9109677-68e6-40f7-b0a5-dbc6192117fe" )]
        public TextLanguage TextLanguage;

        /// <summary>
        /// Has no profile attribute, so it is kept in System storage, and SetLanguageDefaults
        /// overwrites it whenever the text language changes.
        /// </summary>
        [SettingName("25ee3e1c-d32a-421f-8818-d4320e6c034d")]
        [SettingOptionNames("920d0645-3f77-4f96-8e49-b106e067ed40", "7728fc18-b61b-43bd-bb63-8bb6c325e450")] // English, Chinese (Simplified)
        public VoiceOverLanguage VoiceOverLanguage;

        /// <summary>
        /// ChineseSimplified maps to the ChineseSimplified voice-over; every other text language,
        /// English included, falls back to English.
        /// </summary>
        public VoiceOverLanguage TextLanguageToVoiceOverLanguage(TextLanguage a_textLangage)
        {
            switch (a_textLangage)
            {
                case TextLanguage.ChineseSimplified: 
                    return VoiceOverLanguage.ChineseSimplified;
                default: 
                    return VoiceOverLanguage.English;
            }
        }

        /// <summary>
        /// Returns true only for the two matching pairs. Any other text language returns false,
        /// which SetLanguageDefaults treats as a voice-over mismatch.
        /// </summary>
        public bool TextLanguageEqualsVoiceOverLanguage(TextLanguage a_textLangage, VoiceOverLanguage a_voiceOverLanguage)
        {
            switch (a_textLangage)
            {
                case TextLanguage.ChineseSimplified:
                    return a_voiceOverLanguage == VoiceOverLanguage.ChineseSimplified;
                case TextLanguage.English: 
                    return a_voiceOverLanguage == VoiceOverLanguage.English;
                default:
                    return false;
            }
        }

        [SettingName("a54a746f-6137-4e9c-9b16-90d73a2f4b56")]
        [SettingStoredInProfile]
        public bool Subtitles;

        [SettingName("997d3e2d-d5b9-4ba8-8f60-1bf6dc5e9fe1")]
        [SettingStoredInProfile]
        public ColorBlindMode ColorBlind;

        [SettingName("f5cfd030-4941-42af-98ec-6202aa65df84")]
        [SettingStoredInProfile]
        public ColorBlindModePendulum ColorBlindPendulum;

        #endregion

        #region Console Specific

        [SettingName("9b3276d7-a82c-496a-a3a8-0bedace371f5")]
        [SettingPlatformOnly(Fentera.Quality.Platform.XboxOneScorpio)]
        [SettingConsoleOnly]
        public bool PreferFramerateOverResolution;

        #endregion

        [SettingName("9bf4821f-9f2e-4e86-afb5-be100c990199")] // Hit Pause
        [SettingStoredInProfile]
        public bool HitPause = true;

        [SettingName("51dbec5e-be1e-40c8-9106-1da0ce6e54fe")] // Health Bars
        [SettingStoredInProfile]
        public bool HealthBars = true;

        [SettingName("16e6a185-a0b3-4816-b68b-1cf1edb9696e")]
        [SettingConsoleOnly]
        public bool ConsoleUnlockFramerate = true;

        public override void OnApply()
        {
            // Gore effects are disabled exactly when NoBlood is set.
            Effect.DisableGoreEffects = this.NoBlood;

            // Both singletons are null-checked before the active game state is read.
            if (this.ApprenticeMode && Player.Instance != null && Game.Instance != null)
            {
                if (Game.Instance.ActiveGameState is GameState_Level_Play ||
                    Game.Instance.ActiveGameState is GameState_Level_Pause)
                {
                    Player.Instance.ApprenticeCombat = true;
                }
            }

            // true maps to Fade_Out_Most and false to Off; there is no other mode reachable from
            // this field.
            FloatingHealthBar.BarMode = this.HealthBars ? FloatingHealthBar.HealthBarMode.Fade_Out_Most : FloatingHealthBar.HealthBarMode.Off;

            // LanguageManager.Instance is tested through its implicit bool conversion, so a
            // missing manager skips the whole language step.
            if (LanguageManager.Instance)
            {
                var newCode = LanguageManager.TextLanguageToCode(this.TextLanguage);
                // The switch and SetLanguageDefaults run only when the code differs, so reapplying
                // the same language keeps the user's voice-over and subtitle choices. They run
                // before the next lines read VoiceOverLanguage and Subtitles, so the new defaults
                // take effect in this same apply.
                if (LanguageManager.Instance.CurrentLanguage != newCode)
                {
                    LanguageManager.Instance.CurrentLanguage = newCode;
                    SetLanguageDefaults();
                }
            }

            VoiceClip.Language = this.VoiceOverLanguage;

            if (UIManager.Instance)
                UIManager.Instance.ShowSubs = Subtitles;

            // On consoles, adaptive vsync is turned on either way. ConsoleUnlockFramerate picks
            // full refresh-rate sync when true and half refresh-rate sync when false.
            if (SettingsUtils.IsConsole())
            {
                if (ConsoleUnlockFramerate)
                {
                    VsyncManager.AdaptiveVsync = true;
                    VsyncManager.Mode = VsyncManager.VSyncMode.Refresh;
                }
                else
                {
                    VsyncManager.AdaptiveVsync = true;
                    VsyncManager.Mode = VsyncManager.VSyncMode.HalfRefresh;
                }
            }
        }

        /// <summary>
        /// This method can turn subtitles on but never off. For example, a text language other than
        /// English or ChineseSimplified maps to English voice-over, the equality check returns
        /// false, and Subtitles becomes true.
        /// </summary>
        private void SetLanguageDefaults()
        {
            //forcefully set voice language to be the same as language
            VoiceOverLanguage = TextLanguageToVoiceOverLanguage(TextLanguage);

            //if voice over is not matching the selected language, active subtitles by default
            if (TextLanguageEqualsVoiceOverLanguage(TextLanguage, VoiceOverLanguage) == false
                && Subtitles == false)
            {
                Subtitles = true;
            }
        }

        /// <summary>
        /// The platform object is asked first. Any exception from it falls back to Unity's
        /// Application.systemLanguage, mapped by LanguageManager. SetLanguageDefaults then derives
        /// voice-over and subtitles from the result.
        /// </summary>
        public override void InitializeDefaultSettings()
        {
            try
            {
                //grab the language from the current platform object we are checking
                TextLanguage = PlatformLocator.GetCurrentPlatform().GetTextLanguage();
            }
            catch (Exception)
            {
                //If the platform is not supported, map the unity to the text language
                TextLanguage = LanguageManager.SystemLanguageToTextLanguage(UnityEngine.Application.systemLanguage);
            }

            SetLanguageDefaults();
        }

        public override void PostLoad()
        {
            try
            {
                //grab the language from the current platform object we are checking
                var platformLang = PlatformLocator.GetCurrentPlatform().GetTextLanguage();

                // -1 is the fallback when the key is absent. Unless -1 is a defined TextLanguage,
                // previousLang stays equal to platformLang, so a first run is not treated as a
                // change.
                int previousLaunchInt =
                    SettingsUtils.GetInt("SYSTEM_LANGUAGE", -1, SettingStorageMethod.PlayerProfile);

                //Default to the platform's language if we have not run this code yet
                TextLanguage previousLang = platformLang; 

                //Use the stored language if we have seen it before
                if (Enum.IsDefined(typeof(TextLanguage), previousLaunchInt))
                {
                    previousLang = (TextLanguage) previousLaunchInt;
                }

                // The loaded TextLanguage is replaced only when the platform language differs from
                // the one stored last launch. Otherwise the user's saved choice is kept, even if
                // it differs from the platform.
                if (platformLang != previousLang)
                {
                    UnityEngine.Debug.Log("Previous Launch Language: " + previousLang);
                    UnityEngine.Debug.Log("Current Launch Language: " + platformLang);
                    UnityEngine.Debug.Log(
                        "System language has changed since previous launch. Changing loaded settings language.");

                    TextLanguage = platformLang;
                    SetLanguageDefaults();
                }

                // The current platform language is written on every successful load, so the next
                // launch compares against it.
                SettingsUtils.SetInt("SYSTEM_LANGUAGE", (int) platformLang,
                    SettingStorageMethod.PlayerProfile);
            }
            catch (Exception exc)
            {
                // Any exception, including one from the platform lookup, is only logged. The
                // loaded TextLanguage is kept and the stored language is not rewritten.
                UnityEngine.Debug.LogException(exc);
            }
        }
    }
}
