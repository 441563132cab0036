/*
 * Static helpers that support the settings system in two ways. Reflection helpers read attributes
 * on settings fields and types. They decide whether a setting shows on the current platform, what
 * name, description, option labels, slider range and confirmation key it has, and whether the
 * GPU's shader level meets its requirement. Key-value helpers route reads and writes between the
 * loaded profile's GlobalKeyData and Unity's PlayerPrefs. Any non-PC platform uses the profile
 * only; on PC, the SettingStorageMethod picks which store is written and which is read first, with
 * the other as fallback. SaveSettings then flushes whichever stores are in use.
 */
using System;
using System.Reflection;
using UnityEngine;
using Fentera.Quality;

namespace Fentera.Settings
{
    using Platform = Fentera.Quality.Platform;
    public static class SettingsUtils
    {
        /// <summary>
        /// Debug switch exposed through the debug attributes. While it is true, both availability
        /// checks report every setting as available, including settings marked disabled.
        /// </summary>
        [Debug("Show all options on console", "Shows all options on console"), DebugCategory("Options")]
        public static bool ShowAllOptionsOnConsole { get; set; }

        /// <summary>
        /// Works out a field's visibility from its attributes in a fixed order. The debug override
        /// comes first. Then the disabled, PC-only and console-only checks can each hide the field.
        /// Last comes an optional platform whitelist. Example: a field whose only attribute is a
        /// whitelist listing PC is shown on PC and hidden elsewhere, and a field with no attributes
        /// is always shown.
        /// </summary>
        public static bool IsSettingFieldAvailableOnCurrentPlatform(FieldInfo a_fieldInfo)
        {
            if (ShowAllOptionsOnConsole)
                return true;

            SettingDisabledAttribute disabled = GetAttribute<SettingDisabledAttribute>(a_fieldInfo);
            SettingPCOnlyAttribute pcOnly = GetAttribute<SettingPCOnlyAttribute>(a_fieldInfo);
            SettingConsoleOnlyAttribute consoleOnly = GetAttribute<SettingConsoleOnlyAttribute>(a_fieldInfo);
            SettingPlatformOnlyAttribute platformOnly = GetAttribute<SettingPlatformOnlyAttribute>(a_fieldInfo);

            // The platform is read once, so the PC-only and console-only tests below agree on it.
            bool isConsole = IsConsole();

            // If PC only ; Game is run on console
            // or Console only ; Game is run on PC
            // or disabled then not available on current platform
            if ((pcOnly != null && isConsole) || (consoleOnly != null && !isConsole) || (disabled != null))
                return false;

            // A whitelist with a null or empty list hides the field on every platform. Otherwise
            // the field shows only if the current platform appears in the list.
            if (platformOnly != null)
            {
                Platform platform = QualitySettingsManager.GetPlatform();

                if (platformOnly.Platforms == null || platformOnly.Platforms.Length == 0)
                    return false;

                for (int i = 0; i < platformOnly.Platforms.Length; i++)
                {
                    if (platformOnly.Platforms[i] == platform)
                        return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same rules as the field version, in the same order, to the attributes on a
        /// whole settings type.
        /// </summary>
        public static bool IsSettingAvailableOnCurrentPlatform(Type a_type)
        {
            if (ShowAllOptionsOnConsole)
                return true;

            SettingDisabledAttribute disabled = GetAttribute<SettingDisabledAttribute>(a_type);
            SettingPCOnlyAttribute pcOnly = GetAttribute<SettingPCOnlyAttribute>(a_type);
            SettingConsoleOnlyAttribute consoleOnly = GetAttribute<SettingConsoleOnlyAttribute>(a_type);
            SettingPlatformOnlyAttribute platformOnly = GetAttribute<SettingPlatformOnlyAttribute>(a_type);

            bool isConsole = IsConsole();

            // If PC only ; Game is run on console
            // or Console only ; Game is run on PC
            if ((pcOnly != null && isConsole) || (consoleOnly != null && !isConsole) || (disabled != null))
                return false;

            if (platformOnly != null)
            {
                Platform platform = QualitySettingsManager.GetPlatform();

                if (platformOnly.Platforms == null || platformOnly.Platforms.Length == 0)
                    return false;

                for (int i = 0; i < platformOnly.Platforms.Length; i++)
                {
                    if (platformOnly.Platforms[i] == platform)
                        return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the label shown for a field: the name from SettingNameAttribute if present,
        /// otherwise the raw field name.
        /// </summary>
        public static string GetNameOfSettingField(FieldInfo a_fieldInfo)
        {
            SettingNameAttribute nameAttribute = GetAttribute<SettingNameAttribute>(a_fieldInfo);

            if (nameAttribute != null)
                return nameAttribute.GetName();

            return a_fieldInfo.Name;
        }

        /// <summary>
        /// Returns an empty string when there is no description attribute, so callers can draw the
        /// result without a null check.
        /// </summary>
        public static string GetDescriptionOfSettingField(FieldInfo a_fieldInfo)
        {
            SettingDescriptionAttribute descriptionAttribute = GetAttribute<SettingDescriptionAttribute>(a_fieldInfo);

            if (descriptionAttribute != null)
                return descriptionAttribute.GetDescription();

            return string.Empty;
        }

        /// <summary>
        /// Returns the option labels for an enum field, in this order of precedence: names from the
        /// field's own attribute, then names from an attribute on the enum type, then the enum's
        /// constant names. A non-enum field yields an empty array.
        /// </summary>
        public static string[] GetOptionsOfSettingField(FieldInfo a_fieldInfo)
        {
            if (!a_fieldInfo.FieldType.IsEnum)
            {
                return new string[0];
            }

            SettingOptionNamesAttribute nameAttribute = GetAttribute<SettingOptionNamesAttribute>(a_fieldInfo);

            if (nameAttribute != null)
                return nameAttribute.GetNames();

            nameAttribute = GetAttribute<SettingOptionNamesAttribute>(a_fieldInfo.FieldType);

            if (nameAttribute != null)
                return nameAttribute.GetNames();

            // Enum.GetNames orders names by underlying value. For an enum with values 0 to n-1,
            // entry j therefore labels value j, which matches the index the UI writes when option
            // j is clicked.
            return Enum.GetNames(a_fieldInfo.FieldType);
        }

        /// <summary>
        /// Returns the key of the confirmation popup text, or an empty string when the field has no
        /// SettingConfirmPopupAttribute.
        /// </summary>
        public static string GetConfirmationDescriptionKey(FieldInfo a_fieldInfo)
        {
            SettingConfirmPopupAttribute confirmPopupAttribute = GetAttribute<SettingConfirmPopupAttribute>(a_fieldInfo);

            if (confirmPopupAttribute != null)
                return confirmPopupAttribute.GetKey();

            return string.Empty;
        }

        /// <summary>
        /// Checks only a shader model requirement; fields without
        /// SettingRequiresShaderModelAttribute are always supported. The required value is compared
        /// with SystemInfo.graphicsShaderLevel, which uses the same encoding as the cases below (50
        /// for shader model 5.0). Example: a requirement of 50 on a device reporting 45 returns
        /// false with the 5.0 message, while a requirement of 30 on that device passes.
        /// </summary>
        public static bool IsSettingFieldSupported(FieldInfo a_fieldInfo, out string a_reason)
        {
            SettingRequiresShaderModelAttribute shaderModelAttribute = GetAttribute<SettingRequiresShaderModelAttribute>(a_fieldInfo);

            if (shaderModelAttribute != null)
            {
                int shaderVersion = shaderModelAttribute.GetShaderModel();
                int currentShaderVersion = SystemInfo.graphicsShaderLevel;
                
                if (shaderVersion > currentShaderVersion)
                {
                    // A requirement without a listed case still fails, but its reason is an empty
                    // string.
                    switch (shaderVersion)
                    {
                        case 41:
                            a_reason = "Requires a GPU with shader model 4.1 (DX10.1) support";
                            break;
                        case 40:
                            a_reason = "Requires a GPU with shader model 4.0 (DX10.0) support";
                            break;
                        case 50:
                            a_reason = "Requires a GPU with shader model 5.0 (DX11.0) support";
                            break;
                        case 30:
                            a_reason = "Requires a GPU with shader model 3.0 support";
                            break;
                        case 20:
                            a_reason = "Requires a GPU with shader model 2.x support";
                            break;
                        default:
                            a_reason = string.Empty;
                            break;
                    }

                    return false;
                }
            }

            // On success the reason is null, not empty. The settings UI reads it only when the
            // result is false.
            a_reason = null;
            return true;
        }

        /// <summary>
        /// Returns the slider bounds from SettingIntRangeAttribute as (min, max) in a Vector2.
        /// Without the attribute the range falls back to (0, 1).
        /// </summary>
        public static Vector2 GetIntRangeOfSettingField(FieldInfo a_fieldInfo)
        {
            SettingIntRangeAttribute intRangeAttribute = GetAttribute<SettingIntRangeAttribute>(a_fieldInfo);

            if (intRangeAttribute != null)
                return new Vector2(intRangeAttribute.GetMin(), intRangeAttribute.GetMax());

            return new Vector2(0, 1);
        }

        /// <summary>
        /// Float counterpart of GetIntRangeOfSettingField, with the same (0, 1) fallback.
        /// </summary>
        public static Vector2 GetFloatRangeOfSettingField(FieldInfo a_fieldInfo)
        {
            SettingFloatRangeAttribute floatRangeAttribute = GetAttribute<SettingFloatRangeAttribute>(a_fieldInfo);

            if (floatRangeAttribute != null)
                return new Vector2(floatRangeAttribute.GetMin(), floatRangeAttribute.GetMax());

            return new Vector2(0, 1);
        }

        /// <summary>
        /// Returns true if any attribute on the field is a T or a subclass of T, stopping at the
        /// first match.
        /// </summary>
        public static bool DoesSettingFieldContainAttribute<T>(FieldInfo a_fieldInfo) where T : Attribute
        {
            object[] attributes = a_fieldInfo.GetCustomAttributes(false);

            for (int i = 0; i < attributes.Length; i++)
            {
                if (attributes[i] is T attribute)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first attribute on the field that is a T, subclasses included, or null. With
        /// several matches, which one is returned depends on the order GetCustomAttributes yields
        /// them.
        /// </summary>
        public static T GetAttribute<T>(FieldInfo a_fieldInfo) where T : Attribute
        {
            object[] attributes = a_fieldInfo.GetCustomAttributes(false);

            for (int i = 0; i < attributes.Length; i++)
            {
                if (attributes[i] is T attribute)
                {
                    return attribute;
                }
            }

            return null;
        }

        /// <summary>
        /// Type overload. Passing false leaves out attributes inherited from base types, so only
        /// attributes declared on this type itself count.
        /// </summary>
        public static T GetAttribute<T>(Type a_type) where T : Attribute
        {
            object[] attributes = a_type.GetCustomAttributes(false);

            for (int i = 0; i < attributes.Length; i++)
            {
                if (attributes[i] is T attribute)
                {
                    return attribute;
                }
            }

            return null;
        }

        /// <summary>
        /// Every platform other than PC counts as a console. Any other Platform value is therefore
        /// handled by the console rules for availability and storage.
        /// </summary>
        public static bool IsConsole()
        {
            Platform platform = QualitySettingsManager.GetPlatform();
            return platform != Platform.PC;
        }

        public static bool IsPC()
        {
            return !IsConsole();
        }

        /// <summary>
        /// Storage routing depends on this. On a console, every key lives in the profile's
        /// GlobalKeyData and PlayerPrefs is never read or written.
        /// </summary>
        public static bool CurrentPlatformStoresSettingsInProfile()
        {
            return IsConsole();
        }

        /// <summary>
        /// Flushes both stores that may hold settings. The profile is saved asynchronously whenever
        /// one is loaded, on any platform. PlayerPrefs is saved to disk only on PC.
        /// </summary>
        public static void SaveSettings()
        {
            if (ProfileManager.Instance && ProfileManager.Instance.IsProfileLoaded)
            {
                ProfileManager.Instance.SaveAsync(false);
            }

            if (!CurrentPlatformStoresSettingsInProfile())
            {
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Looks up a key in the same order the getters use. On a console it checks the profile
        /// only. On PC with PlayerProfile it checks the profile first, then PlayerPrefs. On PC with
        /// LocalDevice it checks PlayerPrefs first, then the profile. Example: on PC, a key stored
        /// only in the profile is found under both storage methods.
        /// </summary>
        public static bool HasKey(string a_key, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            if (CurrentPlatformStoresSettingsInProfile())
            {
                if (ProfileManager.Instance != null)
                {
                    // Console branch: the profile is the only store here. A missing
                    // ProfileManager, collection or GlobalKeyData makes the key count as absent.
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null && profile.GlobalKeyData != null)
                    {
                        return profile.GlobalKeyData.HasKey(a_key);
                    }
                }
            }
            else
            {
                // If ProfileManager or its data is missing in this branch, the PlayerPrefs
                // fallback is never reached, and the method ends at the final return false.
                if (a_storageMethod == SettingStorageMethod.PlayerProfile)
                {
                    if (ProfileManager.Instance != null)
                    {
                        var profile = ProfileManager.Instance.ProfileCollection;

                        if (profile != null && profile.GlobalKeyData != null)
                        {
                            bool hasKey = profile.GlobalKeyData.HasKey(a_key);

                            if (!hasKey)
                            {
                                hasKey = PlayerPrefs.HasKey(a_key);
                            }

                            return hasKey;
                        }
                    }
                }
                else
                {
                    bool hasKey = PlayerPrefs.HasKey(a_key);

                    if (!hasKey)
                    {
                        if (ProfileManager.Instance != null)
                        {
                            var profile = ProfileManager.Instance.ProfileCollection;

                            if (profile != null && profile.GlobalKeyData != null)
                            {
                                return profile.GlobalKeyData.HasKey(a_key);
                            }
                        }
                    }

                    return hasKey;
                }
            }

            // Reached when a branch needs profile data that isn't there.
            return false;
        }

        /// <summary>
        /// Reads an int, using the same store order as HasKey. a_defaultValue is returned when the
        /// chosen store lacks the key, or when a branch needs profile data that isn't available.
        /// Example: on PC with LocalDevice and the key only in the profile, the PlayerPrefs check
        /// fails and the profile value is returned.
        /// </summary>
        public static int GetInt(string a_key, int a_defaultValue, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            if (CurrentPlatformStoresSettingsInProfile())
            {
                if (ProfileManager.Instance != null)
                {
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null && profile.GlobalKeyData != null)
                    {
                        return profile.GlobalKeyData.GetInt(a_key, a_defaultValue);
                    }
                }
            }
            else
            {
                if (a_storageMethod == SettingStorageMethod.PlayerProfile)
                {
                    if (ProfileManager.Instance != null)
                    {
                        var profile = ProfileManager.Instance.ProfileCollection;

                        if (profile != null && profile.GlobalKeyData != null)
                        {
                            // HasKey is checked first, so a key missing from the profile falls
                            // through to PlayerPrefs instead of returning the default straight
                            // away.
                            if (profile.GlobalKeyData.HasKey(a_key))
                            {
                                return profile.GlobalKeyData.GetInt(a_key, a_defaultValue);
                            }
                            else
                            {
                                return PlayerPrefs.GetInt(a_key, a_defaultValue);
                            }
                        }
                    }
                }
                else
                {
                    // PlayerPrefs.GetInt alone can't tell a stored value from the default. HasKey
                    // therefore decides whether to fall back to the profile.
                    if (PlayerPrefs.HasKey(a_key))
                    {
                        return PlayerPrefs.GetInt(a_key, a_defaultValue);
                    }
                    else
                    {
                        if (ProfileManager.Instance != null)
                        {
                            var profile = ProfileManager.Instance.ProfileCollection;

                            if (profile != null && profile.GlobalKeyData != null)
                            {
                                return profile.GlobalKeyData.GetInt(a_key, a_defaultValue);
                            }
                        }
                    }
                }
            }

            return a_defaultValue;
        }

        /// <summary>
        /// Float version of GetInt, with the same store order and defaults.
        /// </summary>
        public static float GetFloat(string a_key, float a_defaultValue, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            if (CurrentPlatformStoresSettingsInProfile())
            {
                if (ProfileManager.Instance != null)
                {
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null && profile.GlobalKeyData != null)
                    {
                        return profile.GlobalKeyData.GetFloat(a_key, a_defaultValue);
                    }
                }
            }
            else
            {
                if (a_storageMethod == SettingStorageMethod.PlayerProfile)
                {
                    if (ProfileManager.Instance != null)
                    {
                        var profile = ProfileManager.Instance.ProfileCollection;

                        if (profile != null && profile.GlobalKeyData != null)
                        {
                            if (profile.GlobalKeyData.HasKey(a_key))
                            {
                                return profile.GlobalKeyData.GetFloat(a_key, a_defaultValue);
                            }
                            else
                            {
                                return PlayerPrefs.GetFloat(a_key, a_defaultValue);
                            }
                        }
                    }
                }
                else
                {
                    if (PlayerPrefs.HasKey(a_key))
                    {
                        return PlayerPrefs.GetFloat(a_key, a_defaultValue);
                    }
                    else
                    {
                        if (ProfileManager.Instance != null)
                        {
                            var profile = ProfileManager.Instance.ProfileCollection;

                            if (profile != null && profile.GlobalKeyData != null)
                            {
                                return profile.GlobalKeyData.GetFloat(a_key, a_defaultValue);
                            }
                        }
                    }
                }
            }

            return a_defaultValue;
        }

        /// <summary>
        /// String version of GetInt, with the same store order and defaults.
        /// </summary>
        public static string GetString(string a_key, string a_defaultValue, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            if (CurrentPlatformStoresSettingsInProfile())
            {
                if (ProfileManager.Instance != null)
                {
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null)
                    {
                        return profile.GlobalKeyData.GetString(a_key, a_defaultValue);
                    }
                }
            }
            else
            {
                if (a_storageMethod == SettingStorageMethod.PlayerProfile)
                {
                    if (ProfileManager.Instance != null)
                    {
                        var profile = ProfileManager.Instance.ProfileCollection;

                        if (profile != null && profile.GlobalKeyData != null)
                        {
                            if (profile.GlobalKeyData.HasKey(a_key))
                            {
                                return profile.GlobalKeyData.GetString(a_key, a_defaultValue);
                            }
                            else
                            {
                                return PlayerPrefs.GetString(a_key, a_defaultValue);
                            }
                        }
                    }
                }
                else
                {
                    if (PlayerPrefs.HasKey(a_key))
                    {
                        return PlayerPrefs.GetString(a_key, a_defaultValue);
                    }
                    else
                    {
                        if (ProfileManager.Instance != null)
                        {
                            var profile = ProfileManager.Instance.ProfileCollection;

                            if (profile != null && profile.GlobalKeyData != null)
                            {
                                return profile.GlobalKeyData.GetString(a_key, a_defaultValue);
                            }
                        }
                    }
                }
            }

            return a_defaultValue;
        }

        /// <summary>
        /// Each write goes to exactly one store: the profile on a console or when PlayerProfile is
        /// requested, otherwise PlayerPrefs. With no profile data, the write is dropped without
        /// error. Saving the stores to storage is left to SaveSettings.
        /// </summary>
        public static void SetInt(string a_key, int a_value, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            // A PC write with PlayerProfile bypasses PlayerPrefs, so any existing PlayerPrefs copy
            // of the key stays. Reads with PlayerProfile look in the profile first and find the
            // new value there.
            if (CurrentPlatformStoresSettingsInProfile() || a_storageMethod == SettingStorageMethod.PlayerProfile)
            {
                if (ProfileManager.Instance != null)
                {
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null && profile.GlobalKeyData != null)
                    {
                        profile.GlobalKeyData.SetInt(a_key, a_value);
                    }
                }
            }
            else
            {
                PlayerPrefs.SetInt(a_key, a_value);
            }
        }

        /// <summary>
        /// Float version of SetInt, with the same routing.
        /// </summary>
        public static void SetFloat(string a_key, float a_value, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            if (CurrentPlatformStoresSettingsInProfile() || a_storageMethod == SettingStorageMethod.PlayerProfile)
            {
                if (ProfileManager.Instance != null)
                {
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null && profile.GlobalKeyData != null)
                    {
                        profile.GlobalKeyData.SetFloat(a_key, a_value);
                    }
                }
            }
            else
            {
                PlayerPrefs.SetFloat(a_key, a_value);
            }
        }

        /// <summary>
        /// String version of SetInt, with the same routing.
        /// </summary>
        public static void SetString(string a_key, string a_value, SettingStorageMethod a_storageMethod = SettingStorageMethod.LocalDevice)
        {
            if (CurrentPlatformStoresSettingsInProfile() || a_storageMethod == SettingStorageMethod.PlayerProfile)
            {
                if (ProfileManager.Instance != null)
                {
                    var profile = ProfileManager.Instance.ProfileCollection;

                    if (profile != null)
                    {
                        profile.GlobalKeyData.SetString(a_key, a_value);
                    }
                }
            }
            else
            {
                PlayerPrefs.SetString(a_key, a_value);
            }
        }
    }
}
