using System;
using System.Reflection;

namespace Fentera.Settings
{
    /// <summary>
    /// Raised by SettingsManager once every group's OnApply has run.
    /// </summary>
    public delegate void OnSettingsChanged();

    /// <summary>
    /// A group of settings: its public fields are the settings, saved and loaded one by one by the settings managers.
    /// </summary>
    [Serializable]
    public abstract class BaseSettings
    {
        // The string key of the group's name and the sprite of its icon in the settings menu
        public abstract string Name { get; }
        public abstract string Icon { get; }

        // Puts the settings into effect
        public virtual void OnApply()
        {
        }

        // Sets the defaults that depend on the system (language, ...) before the saved values are read over them
        public virtual void InitializeDefaultSettings()
        {
        }

        // Called once the saved values have been read
        public virtual void PostLoad()
        {
        }

        // Takes every setting of another group of the same type
        public void Copy(BaseSettings a_other)
        {
            // Only public instance fields count as settings, so properties and private fields are
            // neither copied nor saved. a_other must be of this group's type, or GetValue throws.
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetValue(this, fields[i].GetValue(a_other));
            }
        }
    }
}
