using System;
using InControl;

namespace Fentera.Settings.Models
{
    [Serializable]
    public class ControlSettings : BaseSettings
    {
        // How the player struggles free when snared
        public enum StruggleInputMethod
        {
            /// <summary>
            /// Saved as its int value. Reordering would change what saved settings mean.
            /// </summary>
            ButtonMash,
            StickWaggle
        }

        public override string Name { get { return "Settings_Controls"; } }
        public override string Icon { get { return "gui_settings_controls_icon"; } }

        [SettingName("Settings_Controls_Vibration")]
        public bool Vibration = true;

        /// <summary>
        /// Off by default.
        /// </summary>
        [SettingName("Settings_Controls_ConfineCursor")]
        [SettingPCOnly]
        public bool ConfineCursorToWindow;

        [SettingName("Settings_Controls_Struggle")]
        public StruggleInputMethod CombatStruggleMethod;

        // The controller style whose prompts are shown: the device's own, as no override is set
        public InputDeviceStyle GetOverrideInputDeviceStyle(InputDeviceStyle a_inputDeviceStyle)
        {
            // Every style is returned unchanged.
            return a_inputDeviceStyle;
        }
    }
}
