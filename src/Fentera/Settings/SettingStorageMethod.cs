namespace Fentera.Settings
{
    // Where a setting is kept: on the device (player prefs) or in the player's profile
    public enum SettingStorageMethod
    {
        LocalDevice,
        /// <summary>
        /// System is the same value as LocalDevice, so it reads and writes the same store.
        /// </summary>
        System = LocalDevice,
        PlayerProfile
    }
}
