/*
 * Audio group of the settings: four volumes, each kept to 0..100 by its range attribute and saved
 * as a public field. OnApply initializes every channel of SoundManager again so they take up the
 * values.
 */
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
        [SettingIntRange(0, 100)]
        public int MusicVolume = 100;

        [SettingName("Settings_Audio_Voice")]
        [SettingIntRange(0, 100)]
        public int VoiceVolume = 100;

        [SettingName("Settings_Audio_Effects")]
        [SettingIntRange(0, 100)]
        public int EffectVolume = 100;

        [SettingName("Settings_Audio_UI")]
        [SettingIntRange(0, 100)]
        public int UIVolume = 100;

        // The sound channels read the volumes once, at SoundManager's Awake, before the settings are loaded: hand them on
        public override void OnApply()
        {
            // Nothing is handed on before the SoundManager exists.
            if (SoundManager.Instance == null)
                return;

            // Every SoundChannel.Type is visited; a type that GetChannelByType has no channel for
            // is skipped.
            foreach (SoundChannel.Type type in Enum.GetValues(typeof(SoundChannel.Type)))
            {
                SoundChannel channel = SoundManager.Instance.GetChannelByType(type);
                if (channel != null)
                    channel.Init();
            }
        }
    }
}
