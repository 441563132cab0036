using System;

namespace Fentera.Settings.Models
{
    [Serializable]
    public class AudioSettings : BaseSettings
    {
        public override string Name { get { return "Settings_Audio"; } }
        public override string Icon { get { return "gui_settings_audio_icon"; } }

        // Volumes in percent
        [SettingName("Settings_Audio_Music")]
        public int MusicVolume = 100;

        [SettingName("Settings_Audio_Voice")]
        public int VoiceVolume = 100;

        [SettingName("Settings_Audio_Effects")]
        public int EffectVolume = 100;

        [SettingName("Settings_Audio_UI")]
        public int UIVolume = 100;
    }
}
