/*
 * Display group of the settings, with a single gamma value, an int kept to 0..100 by its range
 * attribute and saved with the group's other public fields.
 */
using System;

namespace Fentera.Settings.Models
{
    [Serializable]
    public class DisplaySettings : BaseSettings
    {
        public override string Name { get { return "Settings_Display"; } }
        public override string Icon { get { return "gui_settings_display_icon"; } }

        // Gamma in percent: 50 is neutral (0.5 to 1.5 once applied)
        [SettingName("Settings_Display_Gamma")]
        [SettingIntRange(0, 100)]
        public int GammaAdjustment = 50;
    }
}
