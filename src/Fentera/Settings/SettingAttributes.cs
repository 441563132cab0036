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
        /// <summary>
        /// params: with no arguments this gets an empty array, not null.
        /// </summary>
        private string[] m_names;
        public SettingOptionNamesAttribute(params string[] a_names) { m_names = a_names; }
        public string[] GetNames() { return m_names; }
    }

    // The string key of the popup that asks to confirm a change of the setting
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingConfirmPopupAttribute : Attribute
    {
        /// <summary>
        /// The popup is shown before the change is made.
        /// </summary>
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
        /// <summary>
        /// params: with no arguments this gets an empty array, not null.
        /// </summary>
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

    // A setting that is neither saved nor loaded: it keeps its default
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingDontSaveOrLoadAttribute : Attribute
    {
    }

    // The key a setting is saved under, in place of "<settings type>.<field>"
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingSerializeAsAttribute : Attribute
    {
        /// <summary>
        /// A fixed key keeps saved values reachable if the field is renamed or moved to another
        /// group.
        /// </summary>
        private string m_key;
        public SettingSerializeAsAttribute(string a_key) { m_key = a_key; }
        public string GetKey() { return m_key; }
    }

    // A setting the GPU must support the shader model of (41 for 4.1, 50 for 5.0, …)
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingRequiresShaderModelAttribute : Attribute
    {
        private int m_shaderModel;
        public SettingRequiresShaderModelAttribute(int a_shaderModel) { m_shaderModel = a_shaderModel; }
        public int GetShaderModel() { return m_shaderModel; }
    }

    /// <summary>
    /// Bounds for an int setting, such as 0 and 100 for volumes and gamma.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingIntRangeAttribute : Attribute
    {
        /// <summary>
        /// Stored as given. Nothing here checks that min ≤ max.
        /// </summary>
        private int m_min;
        private int m_max;
        public SettingIntRangeAttribute(int a_min, int a_max) { m_min = a_min; m_max = a_max; }
        public int GetMin() { return m_min; }
        public int GetMax() { return m_max; }
    }

    /// <summary>
    /// Bounds for a float setting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingFloatRangeAttribute : Attribute
    {
        private float m_min;
        private float m_max;
        public SettingFloatRangeAttribute(float a_min, float a_max) { m_min = a_min; m_max = a_max; }
        public float GetMin() { return m_min; }
        public float GetMax() { return m_max; }
    }

    // An int setting that holds an index into the display's refresh rates
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingRerfeshRateAttribute : Attribute
    {
    }

    // A setting that holds the controller binding of an action
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingControllerBindingAttribute : Attribute
    {
    }

    // A setting that holds the keyboard and mouse binding of an action
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingKBMBindingAttribute : Attribute
    {
    }
}
