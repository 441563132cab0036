/*
 * A scene-persistent singleton owns four settings models and keeps them in SettingsModels in the
 * order General, Control, Audio, Display. Initialize has each model set its defaults and snapshots
 * them. It then loads stored values, saves them back, applies them and snapshots the result as the
 * "recorded" state. Recorded copies back revert and per-field comparison, and default copies back
 * restore-to-default. The static SaveSettings and LoadSettings walk a model's public instance
 * fields by reflection and key each one as TypeName.FieldName or by a SettingSerializeAs key. They
 * pick profile or system storage by attribute and handle bool, enum, int and float. Awake must run
 * before Initialize, because it builds SettingsModels.
 */
using System;
using System.Reflection;
using Fentera.Settings.Models;
using UnityEngine;

namespace Fentera.Settings
{
    public class SettingsManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance's Awake and cleared in OnDestroy only by that same instance.
        /// </summary>
        public static SettingsManager Instance { get; private set; }

        /// <summary>
        /// Invoked by ApplyCurrentSettings after every model's OnApply, and only if a handler is
        /// attached.
        /// </summary>
        public OnSettingsChanged OnSettingsChanged;

        #region Settings 

        /// <summary>
        /// Each model field starts with a new instance, so all four exist by the time Awake builds
        /// SettingsModels from the properties.
        /// </summary>
        [SerializeField]
        private DisplaySettings m_displaySettings = new DisplaySettings();

        public DisplaySettings DisplaySettings
        {
            get { return m_displaySettings; }
            set { m_displaySettings = value; }
        }

        [SerializeField]
        private Models.AudioSettings m_audioSettings = new Models.AudioSettings();

        public Models.AudioSettings AudioSettings
        {
            get { return m_audioSettings; }
            set { m_audioSettings = value; }
        }

        [SerializeField]
        private GeneralSettings m_generalSettings = new GeneralSettings();

        public GeneralSettings GeneralSettings
        {
            get { return m_generalSettings; }
            set {m_generalSettings = value;}
        }

        [SerializeField]
        private ControlSettings m_controlSettings = new ControlSettings();

        public ControlSettings ControlSettings
        {
            get { return m_controlSettings; }
            set { m_controlSettings = value; }
        }

        /// <summary>
        /// The recorded and default snapshot arrays are built with the same length and order as
        /// this array, and RevertToRecordedSettings relies on that index alignment.
        /// </summary>
        private BaseSettings[] m_settingsModels;
        public BaseSettings[] SettingsModels
        {
            get { return m_settingsModels; }
            set { m_settingsModels = value; }
        }
        /// <summary>
        /// m_recordedSettings holds the last loaded, saved or reverted state, and m_defaultSettings
        /// the state right after InitializeDefaultSettings; both hold separate objects from the
        /// live models.
        /// </summary>
        private BaseSettings[] m_recordedSettings;
        private BaseSettings[] m_defaultSettings;

        private bool m_settingsHaveBeenLoaded = false;
        public bool SettingsHaveBeenLoaded
        {
            get { return m_settingsHaveBeenLoaded; }
            set { m_settingsHaveBeenLoaded = value; }
        }

        #endregion

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // The first instance survives scene loads. A later duplicate logs an error and
                // destroys its whole GameObject, not just this component.
                DontDestroyOnLoad(this);

                SettingsModels = new BaseSettings[] { GeneralSettings, ControlSettings, AudioSettings, DisplaySettings };
            }
            else
            {
                Debug.LogError("SettingsManager instance destroyed. Singleton instance already exists.");
                DestroyImmediate(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        /// <summary>
        /// The order matters: defaults must be computed and snapshotted before LoadSettings
        /// overwrites the models with stored values.
        /// </summary>
        public void Initialize()
        {
            InitializeDefaultSettings();
            RecordDefaultSettings();
            LoadSettings(true);
        }

        /// <summary>
        /// Each model's OnApply runs in array order, then the change event fires. Passing false
        /// leaves saving and recording to the caller, as LoadSettings does.
        /// </summary>
        public void ApplyCurrentSettings(bool a_saveAndRecordCurrentSettings = true)
        {
            for (int i = 0; i < SettingsModels.Length; ++i)
            {
                SettingsModels[i].OnApply();
            }

            if (OnSettingsChanged != null)
                OnSettingsChanged();

            if(a_saveAndRecordCurrentSettings)
                SaveAndRecordCurrentSettings();
        }

        public void SaveAndRecordCurrentSettings()
        {
            SaveSettings();
            RecordCurrentSettings();
        }

        /// <summary>
        /// Copies each recorded snapshot into the live model at the same index. If the lengths
        /// differ, it logs and returns with no model changed. When applying, it passes true, so the
        /// reverted state is saved and re-recorded.
        /// </summary>
        public void RevertToRecordedSettings(bool a_applySettings = true)
        {
            if (m_recordedSettings.Length != m_settingsModels.Length)
            {
                Debug.LogError("Attemping to revert settings from recorded settings which don't match current settings");
                return;
            }

            //update the models
            for (int i = 0; i < m_recordedSettings.Length; ++i)
            {
                m_settingsModels[i].Copy(m_recordedSettings[i]);
            }

            if (a_applySettings)
                ApplyCurrentSettings(true);
        }

        /// <summary>
        /// Finds the first recorded snapshot of the same runtime type and compares the field's
        /// boxed values with Equals. If no snapshot has that type, the result is false. Example: a
        /// bool field that is true in both compares true.Equals(true) and returns true.
        /// </summary>
        public bool DoesSettingFieldMatchRecordedSetting(FieldInfo a_field, BaseSettings a_settings)
        {
            BaseSettings foundModel = null;
            for (int i = 0; i < m_recordedSettings.Length; ++i)
            {
                if (a_settings.GetType() == m_recordedSettings[i].GetType())
                {
                    foundModel = m_recordedSettings[i];
                    break;
                }
            }

            if (foundModel == null)
                return false;

            if (a_field.GetValue(a_settings).Equals(a_field.GetValue(foundModel)))
                return true;

            return false;
        }

        /// <summary>
        /// Each snapshot is a new instance of the model's runtime type, so every model type needs a
        /// parameterless constructor for Activator.CreateInstance, and it is filled through Copy.
        /// </summary>
        private void RecordCurrentSettings()
        {
            m_recordedSettings = new BaseSettings[m_settingsModels.Length];
            for (int i = 0; i < m_recordedSettings.Length; ++i)
            {
                var type = m_settingsModels[i].GetType();
                m_recordedSettings[i] = (BaseSettings)Activator.CreateInstance(type);
                m_recordedSettings[i].Copy(m_settingsModels[i]);
            }
        }

        /// <summary>
        /// Each model is passed as its own default. Keys missing from storage therefore fall back
        /// to the model's field values after the static overload re-runs InitializeDefaultSettings
        /// on it.
        /// </summary>
        public void LoadSettings(bool a_applyLoadedSettings = true)
        {
            for (int i = 0; i < SettingsModels.Length; ++i)
            {
                LoadSettings(SettingsModels[i], SettingsModels[i]);
            }

            m_settingsHaveBeenLoaded = true;

            // Saving right after loading writes every key, fallback values included. That is why
            // the apply below passes false and avoids a second save.
            SaveSettings();

            if(a_applyLoadedSettings)
                ApplyCurrentSettings(false); //Dont save these settings as we have saved them above

            RecordCurrentSettings();
        }

        private void SaveSettings()
        {
            for (int i = 0; i < SettingsModels.Length; ++i)
            {
                SaveSettings(SettingsModels[i]);
            }
        }

        /// <summary>
        /// Each model computes its own defaults in place on the live instance.
        /// </summary>
        private void InitializeDefaultSettings()
        {
            //Ask settings to initialize their default settings
            m_defaultSettings = new BaseSettings[m_settingsModels.Length];
            for (int i = 0; i < m_settingsModels.Length; ++i)
            {
                m_settingsModels[i].InitializeDefaultSettings();
            }
        }

        /// <summary>
        /// The snapshot is taken from the live models right after their defaults are set, so later
        /// loads do not change it.
        /// </summary>
        private void RecordDefaultSettings()
        {
            m_defaultSettings = new BaseSettings[m_settingsModels.Length];
            for (int i = 0; i < m_defaultSettings.Length; ++i)
            {
                var type = m_settingsModels[i].GetType();
                m_defaultSettings[i] = (BaseSettings)Activator.CreateInstance(type);
                m_defaultSettings[i].Copy(m_settingsModels[i]);
            }
        }

        /// <summary>
        /// Only the model whose runtime type matches a default snapshot is reset, and an unmatched
        /// type returns silently. The apply step still runs OnApply on every model.
        /// </summary>
        public void RestoreSettingsToDefault(BaseSettings a_settings, bool a_apply = true, bool a_saveAndRecord = true)
        {
            BaseSettings foundModel = null;
            for (int i = 0; i < m_defaultSettings.Length; ++i)
            {
                if (a_settings.GetType() == m_defaultSettings[i].GetType())
                {
                    foundModel = m_defaultSettings[i];
                    break;
                }
            }

            if (foundModel == null)
                return;

            a_settings.Copy(foundModel);

            if(a_apply)
                ApplyCurrentSettings(true);
            if(a_saveAndRecord)
                SaveAndRecordCurrentSettings();
        }

        #region Static Methods

        /// <summary>
        /// Example: GeneralSettings.HitPause has no SettingSerializeAs attribute, so its key is
        /// "GeneralSettings.HitPause". Its value true is written as int 1, in profile storage
        /// because of SettingStoredInProfile.
        /// </summary>
        public static void SaveSettings(BaseSettings a_settings)
        {
            var fields = a_settings.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            string structTypeName = a_settings.GetType().Name;
            for (int i = 0; i < fields.Length; i++)
            {
                // Fields marked to skip saving or marked disabled are left untouched in storage.
                if (SettingsUtils.DoesSettingFieldContainAttribute<SettingDontSaveOrLoadAttribute>(fields[i]))
                {
                    continue;
                }

                if (SettingsUtils.DoesSettingFieldContainAttribute<SettingDisabledAttribute>(fields[i]))
                {
                    continue;
                }

                var storedInProfileAttribute = SettingsUtils.GetAttribute<SettingStoredInProfileAttribute>(fields[i]);

                var storeMethod = storedInProfileAttribute != null ? SettingStorageMethod.PlayerProfile : SettingStorageMethod.System;
                var serializeAs = SettingsUtils.GetAttribute<SettingSerializeAsAttribute>(fields[i]);

                var value_type = fields[i].FieldType;
                string serializeKey;
                if (serializeAs != null)
                {
                    serializeKey = serializeAs.GetKey();
                }
                else
                {
                    serializeKey = structTypeName + "." + fields[i].Name;
                }


                if (value_type == typeof(bool))
                {
                    SettingsUtils.SetInt(serializeKey, (bool)fields[i].GetValue(a_settings) ? 1 : 0, storeMethod);
                }
                else if (value_type.IsEnum)
                {
                    // Unboxing a boxed enum straight to int only succeeds when the enum's
                    // underlying type is int.
                    SettingsUtils.SetInt(serializeKey, (int)fields[i].GetValue(a_settings), storeMethod);
                }
                else if (value_type == typeof(int))
                {
                    SettingsUtils.SetInt(serializeKey, (int)fields[i].GetValue(a_settings), storeMethod);
                }
                else if (value_type == typeof(float))
                {
                    SettingsUtils.SetFloat(serializeKey, (float)fields[i].GetValue(a_settings), storeMethod);
                }
                else
                {
                    // Fields of any other type, such as strings or structs, are skipped with a
                    // warning rather than stored.
                    Debug.LogWarning("Failed to save settings field because it is not an enum, bool or int: " + fields[i].Name);
                }
            }
        }

        public static void LoadSettings(BaseSettings a_settings, BaseSettings a_default)
        {
            // On a type mismatch, nothing is loaded and PostLoad is not called.
            if (a_settings.GetType() != a_default.GetType())
            {
                Debug.LogError("Failed to load settings from player prefs, as supplied default settings type(" + a_default.GetType() + ") does not match target type(" + a_settings.GetType() + ")");
                return;
            }

            //Make sure the provided default settings are refreshed, based on system (i.e. like language)
            a_default.InitializeDefaultSettings();

            var fields = a_settings.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            string structTypeName = a_settings.GetType().Name;
            for (int i = 0; i < fields.Length; i++)
            {
                if (SettingsUtils.DoesSettingFieldContainAttribute<SettingDontSaveOrLoadAttribute>(fields[i]))
                {
                    continue;
                }

                if (SettingsUtils.DoesSettingFieldContainAttribute<SettingDisabledAttribute>(fields[i]))
                {
                    continue;
                }

                var storedInProfileAttribute = SettingsUtils.GetAttribute<SettingStoredInProfileAttribute>(fields[i]);

                var storeMethod = storedInProfileAttribute != null ? SettingStorageMethod.PlayerProfile : SettingStorageMethod.System;
                var serializeAs = SettingsUtils.GetAttribute<SettingSerializeAsAttribute>(fields[i]);

                var value_type = fields[i].FieldType;
                string serializeKey;
                if (serializeAs != null)
                {
                    serializeKey = serializeAs.GetKey();
                }
                else
                {
                    serializeKey = structTypeName + "." + fields[i].Name;
                }

                if (value_type == typeof(bool))
                {
                    // The default bool becomes 0 or 1 as the fallback. Convert.ToBoolean turns any
                    // nonzero stored int into true, so a stored 2 also loads as true.
                    int defaultA_setting = Convert.ToInt32( (bool)fields[i].GetValue(a_default) );
                    fields[i].SetValue(a_settings, Convert.ToBoolean(SettingsUtils.GetInt(serializeKey, defaultA_setting, storeMethod)));
                }
                else if (value_type.IsEnum)
                {
                    //Current = Loaded, Default = A_default
                    int defaultA_setting = Convert.ToInt32(fields[i].GetValue(a_default));
                    // Example: for an enum with values 0 to 2, a stored 5 fails the IsDefined
                    // check below, so the default value is used and a warning is logged.
                    int cachedA_setting = SettingsUtils.GetInt(serializeKey, defaultA_setting, storeMethod);

                    //Make sure the enum is actually one of the defined enumerators. Someone might add/remove an enumerator later and old settings would be loaded
                    if (Enum.IsDefined(value_type, cachedA_setting))
                    {
                        object enumValue = Enum.ToObject(value_type, cachedA_setting);
                        fields[i].SetValue(a_settings, enumValue);
                    }
                    else
                    {
                        Debug.LogWarning("Loaded value for setting enum is not valid: " + fields[i].Name + "-" + cachedA_setting + ". Reverting to default");
                        object enumValue = Enum.ToObject(value_type, defaultA_setting);
                        fields[i].SetValue(a_settings, enumValue);
                    }
                }
                else if (value_type == typeof(int))
                {
                    // Int and float fields read the stored value, or the default model's field
                    // when the key is absent.
                    fields[i].SetValue(a_settings, SettingsUtils.GetInt(serializeKey, (int)fields[i].GetValue(a_default), storeMethod));
                }
                else if (value_type == typeof(float))
                {
                    fields[i].SetValue(a_settings, SettingsUtils.GetFloat(serializeKey, (float)fields[i].GetValue(a_default), storeMethod));
                }
                else
                {
                    Debug.LogWarning("Failed to load settings field because it is not an enum, bool or int: " + fields[i].Name);
                }
            }

            // PostLoad runs only after every field is loaded, so model-specific adjustments such
            // as GeneralSettings' language check see the loaded values.
            a_settings.PostLoad();
        }

        #endregion
    }
}
