using System;

namespace Fentera.Settings
{
    // The string key of a setting's name
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingNameAttribute : Attribute
    {
        private string m_name;
        public SettingNameAttribute(string a_name) { m_name = a_name; }
        public string GetName() { return m_name; }
    }

    // The string key of a setting's description
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingDescriptionAttribute : Attribute
    {
        private string m_description;
        public SettingDescriptionAttribute(string a_description) { m_description = a_description; }
        public string GetDescription() { return m_description; }
    }

    // The string keys of an enum setting's options, in the order of the enum's values
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
    public class SettingOptionNamesAttribute : Attribute
    {
        private string[] m_names;
        public SettingOptionNamesAttribute(params string[] a_names) { m_names = a_names; }
        public string[] GetNames() { return m_names; }
    }

    // The string key of the popup that asks to confirm a change of the setting
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingConfirmPopupAttribute : Attribute
    {
        private string m_key;
        public SettingConfirmPopupAttribute(string a_key) { m_key = a_key; }
        public string GetKey() { return m_key; }
    }

    // A setting kept in the player's profile rather than on the device
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingStoredInProfileAttribute : Attribute
    {
    }

    // Settings shown on PC only
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public class SettingPCOnlyAttribute : Attribute
    {
    }

    // Settings shown on consoles only
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public class SettingConsoleOnlyAttribute : Attribute
    {
    }

    // Settings shown on the given platforms only
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public class SettingPlatformOnlyAttribute : Attribute
    {
        public Fentera.Quality.Platform[] Platforms;
        public SettingPlatformOnlyAttribute(params Fentera.Quality.Platform[] a_platforms) { Platforms = a_platforms; }
    }

    // A setting that is not offered on any platform
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public class SettingDisabledAttribute : Attribute
    {
    }

    // An int setting that holds an index into the display's resolutions
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingResolutionAttribute : Attribute
    {
    }
}
