/*
 * Keeps one live set of quality settings for the game, chooses its starting values, applies them
 * and persists them. On Awake the first instance registers itself as Instance, bundles the camera
 * and general models into SettingsModels and, unless disabled, loads. It uses saved values where
 * the platform may store them; otherwise it uses a QualityLevel chosen by platform or by measured
 * GPU performance. ApplyCurrentQualitySettings runs each model's OnApply, raises OnSettingsChanged
 * and, by default, saves and snapshots the models so RevertToRecordedSettings can restore them.
 * The current level index is -1 whenever values are custom rather than a preset.
 */
using System;
using System.Linq;
using System.Reflection;

using UnityEngine;
using Fentera.Settings;

namespace Fentera.Quality
{
    /// <summary>
    /// A preset the manager can copy into the live models. It is found by reference in the default
    /// levels array, and its index there is what gets saved.
    /// </summary>
    [Serializable]
    public class QualityLevel
    {
        public string Name;
        public string LocalizationKey;
        /// <summary>
        /// Compared against the measured performance by DetectQualityLevel, which only considers
        /// levels with AllowAutoDetection set.
        /// </summary>
        public SystemPerformance RequiredSystemPerformanceForAutoDetect;
        public bool AllowAutoDetection;
        public Platform[] DefaultOnPlatform; //Platform which, when no other system performance can be detected, use this as the default setting
        public Quality.Models.CameraQualitySettings DefaultCameraQuality;
        public Quality.Models.GeneralQualitySettings DefaultGeneralQuality;
        public bool ShowInMenu = true;
    }

    public class QualitySettingsManager : MonoBehaviour
    {
        public OnSettingsChanged OnSettingsChanged;

        /// <summary>
        /// Flag key written with value 1 on every save; LoadSettings treats its absence as no saved
        /// settings.
        /// </summary>
        private const string k_qualitySettingsKey = "HasQualitySettingsSaved";

        [SerializeField] private bool m_autoLoadSettingsOnAwake = true;

        [SerializeField] private QualityLevel[] m_defaultQualityLevels;

        [SerializeField] private Platform[] m_saveAndLoadSettingsOnPlatforms;
        [SerializeField] private Platform[] m_automaticallyDetectQualityLevelOnPlatforms;

        /// <summary>
        /// Index into m_defaultQualityLevels of the active preset, or -1 for custom values; saved
        /// and restored as CurrentQualityLevelIndex.
        /// </summary>
        [SerializeField] private int m_currentQualityLevelIndex = -1;
        [SerializeField] private Quality.Models.CameraQualitySettings m_cameraSettings;
        [SerializeField] private Quality.Models.GeneralQualitySettings m_generalSettings;


        /// <summary>
        /// Order is fixed in Awake as camera, then general. Recording and reverting pair entries by
        /// position, so this order must not change between them.
        /// </summary>
        private BaseSettings[] m_settingsModels;
        private bool m_settingsHaveBeenLoaded = false;

        //----------------------------------------
        private BaseSettings[] m_recordedSettings;
        /// <summary>
        /// Level index captured together with the recorded settings array by RecordCurrentSettings;
        /// RevertToRecordedSettings restores both.
        /// </summary>
        private int m_recordedQualityLevelIndex = -1;

        //----------------------------------------
        public static QualitySettingsManager Instance { get; private set; }
        public QualityLevel[] DefaultQualityLevels { get { return m_defaultQualityLevels; } }
        public int CurrentQualityLevelIndex { get { return m_currentQualityLevelIndex; } }

        public Quality.Models.CameraQualitySettings CameraSettings
        {
            get { return m_cameraSettings; }
            set { m_cameraSettings = value; }
        }

        public Quality.Models.GeneralQualitySettings GeneralSettings
        {
            get { return m_generalSettings; }
            set { m_generalSettings = value; }
        }

        public BaseSettings[] SettingsModels
        {
            get { return m_settingsModels; }
            set { m_settingsModels = value; }
        }
        public bool SettingsHaveBeenLoaded
        {
            get { return m_settingsHaveBeenLoaded; }
            set { m_settingsHaveBeenLoaded = value; }
        }

        //---------------------------------------
        public void Initialize()
        {
            LoadSettings(true, true);
        }

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // Built before any load, so Initialize and later applies have models to work on
                // even when auto-loading is off.
                m_settingsModels = new BaseSettings[] { CameraSettings, GeneralSettings };

                if (m_autoLoadSettingsOnAwake)
                {
                    Initialize();
                }
                DontDestroyOnLoad(this);
            }
            else if (Instance == this)
            {
                // Only reached if Awake runs again on the registered instance; it reloads without
                // re-registering.
                Initialize();
            }
            else
            {
                Debug.LogError("SettingsManager instance destroyed. Singleton instance already exists.");
                // The duplicate's whole GameObject is destroyed at once, so a second manager never
                // runs alongside the registered one.
                DestroyImmediate(gameObject);
            }
        }

        //---------------------------------------

        void OnDestroy()
        {
            // Clears Instance only for the registered manager, letting a new one register later; a
            // destroyed duplicate leaves it alone.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Represents the quality level settings set to custom
        /// </summary>
        public void QualityLevelChanged()
        {
            // Saving -1 later makes LoadSettings restore each field individually instead of a
            // preset.
            m_currentQualityLevelIndex = -1;
        }

        /// <summary>
        /// Call to set the quality level settings and saves it for next time
        /// </summary>
        public void SetQualityLevelDefaultSettings(QualityLevel a_qualityLevel, bool a_applySettings = true, bool a_saveAndRecordCurrentSettings = true)
        {
            // Gives -1 for a level not found in m_defaultQualityLevels, so applying such a level
            // is saved as custom values.
            m_currentQualityLevelIndex = GetIndexForQualityLevel(a_qualityLevel);
            // The model objects themselves are kept and filled from the preset via Copy, so
            // SettingsModels still points at them.
            CameraSettings.Copy(a_qualityLevel.DefaultCameraQuality);
            GeneralSettings.Copy(a_qualityLevel.DefaultGeneralQuality);

            if (a_applySettings)
            {
                ApplyCurrentQualitySettings(a_saveAndRecordCurrentSettings);
            }
        }

        /// <summary>
        /// When no preset fits the platform, this only logs an error and leaves current values
        /// unapplied.
        /// </summary>
        public void SetDefaultSettingForPlatform(bool a_applySettings = true, bool a_saveAndRecordCurrentSettings = true)
        {
            Platform targetBuildPlatform = GetPlatform();

            Debug.Log("Loading default quality settings for platform: " + targetBuildPlatform);

            QualityLevel defaultSetting = GetDefaultSettingsForPlatform();

            if (defaultSetting != null)
            {
                Debug.Log("Loading: " + defaultSetting.Name);
                SetQualityLevelDefaultSettings(defaultSetting, a_applySettings, a_saveAndRecordCurrentSettings);
            }
            else
            {
                Debug.LogError("No default quality settings set for this platform. Doing nothing: " + targetBuildPlatform);
            }
        }

        /// <summary>
        /// Call this to apply the current quality settings, pulled from the various sub settings
        /// </summary>
        public void ApplyCurrentQualitySettings(bool a_saveAndRecordCurrentSettings = true)
        {
            // Applies in SettingsModels order, camera first, before listeners hear of the change.
            for (int index = 0; index < SettingsModels.Length; ++index)
            {
                SettingsModels[index].OnApply();
            }

            if (OnSettingsChanged != null)
            {
                OnSettingsChanged();
            }

            // Within this method, saving and recording come after the apply, so the snapshot
            // matches what was just applied.
            if (a_saveAndRecordCurrentSettings)
            {
                SaveAndRecordCurrentSettings();
            }
        }

        //----------------------------------------
        //Platform determination
        public static Platform GetPlatform()
        {
            // Editor runtimes map to the same value as their desktop players, so editor play uses
            // PC settings; unlisted runtimes give Other.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.LinuxPlayer:
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.WebGLPlayer:
                case RuntimePlatform.WSAPlayerX64:
                case RuntimePlatform.WSAPlayerX86:
                    {
                        return Platform.PC;
                    }
                case RuntimePlatform.Switch:
                    {
                        return Platform.Switch;
                    }
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.WSAPlayerARM:
                case RuntimePlatform.TizenPlayer:
                case RuntimePlatform.PSM:
                    {
                        return Platform.Mobile;
                    }
                case RuntimePlatform.PSP2:
                    {
                        return Platform.PSVita;
                    }
                case RuntimePlatform.PS4:
                    {
                        return Platform.PS4;
                    }
                case RuntimePlatform.XboxOne:
                    {
                        return Platform.XboxOne;
                    }
                default:
                    {
                        return Platform.Other;
                    }
            }
        }

        //--------------------------------------------
        QualityLevel GetDefaultSettingsForPlatform()
        {
            // Auto-detecting platforms return the detection result even when it is null;
            // per-platform defaults are consulted only on other platforms.
            Platform targetBuildPlatform = GetPlatform();

            //Check for system performance override
            if (CanCurrentPlatformDetectQualitySettings())
            {
                return DetectQualityLevel();
            }
            else
            {//Standard platform based loader
                // The first level in array order whose DefaultOnPlatform lists this platform wins;
                // levels with a null list are skipped.
                for (int index1 = 0; index1 < m_defaultQualityLevels.Length; ++index1)
                {
                    if (m_defaultQualityLevels[index1].DefaultOnPlatform != null)
                    {
                        for (int index2 = 0; index2 < m_defaultQualityLevels[index1].DefaultOnPlatform.Length; ++index2)
                        {
                            if (m_defaultQualityLevels[index1].DefaultOnPlatform[index2] == targetBuildPlatform)
                            {
                                return m_defaultQualityLevels[index1];
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the auto-detectable level with the highest requirement not above the measured
        /// performance, comparing by underlying enum value. Because of &gt;=, a later level with an
        /// equal requirement replaces an earlier one. For example, with requirements 0, 1 and 2 and
        /// a measured 1, index 1 is chosen. If the measurement is below every requirement, nothing
        /// qualifies and null is returned.
        /// </summary>
        QualityLevel DetectQualityLevel()
        {
            SystemPerformance performance = SystemPerformanceEvaluator.EvalulateSystemPerformance();

            int currentIndex = -1;
            // Starts at 0, so a level whose requirement has a negative underlying value can never
            // be picked.
            int currentPerformance = 0;

            for (int index = 0; index < m_defaultQualityLevels.Length; ++index)
            {
                QualityLevel curLevel = m_defaultQualityLevels[index];
                if (curLevel.AllowAutoDetection)
                {
                    if (performance >= curLevel.RequiredSystemPerformanceForAutoDetect && (int)curLevel.RequiredSystemPerformanceForAutoDetect >= currentPerformance)
                    {
                        currentIndex = index;
                        currentPerformance = (int)curLevel.RequiredSystemPerformanceForAutoDetect;
                    }
                }
            }

            if (currentIndex != -1)
            {
                return m_defaultQualityLevels[currentIndex];
            }
            else
            {
                Debug.LogError("No quality level found which matches system performance: " + performance);
            }

            return null;
        }

        //--------------------------------------------
        private bool CanCurrentPlatformDetectQualitySettings()
        {
            Platform targetBuildPlatform = GetPlatform();

            // Linear membership test; an empty array means no platform auto-detects.
            for (int index = 0; index < m_automaticallyDetectQualityLevelOnPlatforms.Length; ++index)
            {
                if (targetBuildPlatform == m_automaticallyDetectQualityLevelOnPlatforms[index])
                {
                    return true;
                }
            }
            return false;
        }

        //--------------------------------------------
        int GetIndexForQualityLevel(QualityLevel a_qualityLevel)
        {
            for (int index = 0; index < m_defaultQualityLevels.Length; ++index)
            {
                if (m_defaultQualityLevels[index] == a_qualityLevel)
                {
                    return index;
                }
            }
            return -1;
        }
        //--------------------------------------------
        //Settings saving
        private bool CanCurrentPlatformSaveAndLoadSettings()
        {
            Platform targetBuildPlatform = GetPlatform();

            for (int index = 0; index < m_saveAndLoadSettingsOnPlatforms.Length; ++index)
            {
                if (m_saveAndLoadSettingsOnPlatforms[index] == targetBuildPlatform)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Persists and snapshots without applying; the snapshot is taken even when the platform
        /// cannot save.
        /// </summary>
        public void SaveAndRecordCurrentSettings()
        {
            SaveSettings();
            RecordCurrentSettings();
        }

        /// <summary>
        /// Needs a prior snapshot, since the recorded array is only assigned by
        /// RecordCurrentSettings. The level index is restored before the length check, so it
        /// changes even when the copy is refused.
        /// </summary>
        public void RevertToRecordedSettings(bool a_applySettings = true)
        {
            m_currentQualityLevelIndex = m_recordedQualityLevelIndex;

            if (m_recordedSettings.Length != m_settingsModels.Length)
            {
                Debug.LogError("Attemping to revert settings from recorded settings which don't match current settings");
                return;
            }

            for (int index = 0; index < m_recordedSettings.Length; ++index)
            {
                // Copies snapshot values back into the live models by position.
                m_settingsModels[index].Copy(m_recordedSettings[index]);
            }

            if (a_applySettings)
            {
                // Reapplying with the default argument also saves and takes a fresh snapshot of
                // the restored values.
                ApplyCurrentQualitySettings();
            }
        }

        /// <summary>
        /// Finds the first snapshot entry with the same runtime type as a_settings, then compares
        /// the field's boxed values with Equals. A type with no snapshot entry counts as not
        /// matching. Requires a prior snapshot.
        /// </summary>
        public bool DoesSettingFieldMatchRecordedSetting(FieldInfo a_field, BaseSettings a_settings)
        {
            BaseSettings recordedSettings = null;
            for (int index = 0; index < m_recordedSettings.Length; ++index)
            {
                if (a_settings.GetType() == m_recordedSettings[index].GetType())
                {
                    recordedSettings = m_recordedSettings[index];
                    break;
                }
            }

            if (recordedSettings == null)
            {
                return false;
            }

            if (a_field.GetValue(a_settings).Equals(a_field.GetValue(recordedSettings)))
            {
                return true;
            }

            return false;
        }

        private void RecordCurrentSettings()
        {
            m_recordedQualityLevelIndex = m_currentQualityLevelIndex;

            // Each entry is a separate object of the model's runtime type, made with its
            // parameterless constructor and filled by Copy.
            m_recordedSettings = new BaseSettings[m_settingsModels.Length];
            for (int index = 0; index < m_recordedSettings.Length; ++index)
            {
                Type type = m_settingsModels[index].GetType();
                m_recordedSettings[index] = Activator.CreateInstance(type) as BaseSettings;
                m_recordedSettings[index].Copy(m_settingsModels[index]);
            }
        }

        /// <summary>
        /// Falls back to platform defaults when the platform may not store settings or nothing was
        /// saved yet. Otherwise, a saved preset index reloads that preset. A saved -1 means custom
        /// values, loaded field by field with the default preset passed alongside, then applied and
        /// saved. Every path sets SettingsHaveBeenLoaded, even when no default preset exists.
        /// </summary>
        public void LoadSettings(bool a_applyLoadedSettings = true, bool a_saveAndRecordCurrentSettings = true)
        {
            if (!CanCurrentPlatformSaveAndLoadSettings())
            {
                Debug.LogWarning("Current platform cannot save and load quality settings.");
                SetDefaultSettingForPlatform(a_applyLoadedSettings, a_saveAndRecordCurrentSettings);
                m_settingsHaveBeenLoaded = true;
                return;
            }

            if (SettingsUtils.HasKey(k_qualitySettingsKey, SettingStorageMethod.LocalDevice) == false)
            {
                Debug.LogWarning("No saved quality settings found");
                SetDefaultSettingForPlatform(a_applyLoadedSettings, a_saveAndRecordCurrentSettings);
                m_settingsHaveBeenLoaded = true;
                return;
            }

            // The default preset supplies the custom branch with fallback values, and a null
            // result sends every case down the defaults path.
            QualityLevel defaultSetting = GetDefaultSettingsForPlatform();

            if (defaultSetting != null)
            {//Load from Player Prefs
                m_currentQualityLevelIndex = SettingsUtils.GetInt("CurrentQualityLevelIndex", -1, SettingStorageMethod.LocalDevice);

                if (m_currentQualityLevelIndex != -1)
                {
                    // Guards against a level array that shrank since saving: with three levels, a
                    // stored 7 becomes 2 and a stored -3 becomes 0.
                    m_currentQualityLevelIndex = Mathf.Clamp(m_currentQualityLevelIndex, 0, m_defaultQualityLevels.Length - 1);
                    SetQualityLevelDefaultSettings(m_defaultQualityLevels[m_currentQualityLevelIndex], a_applyLoadedSettings, a_saveAndRecordCurrentSettings);

                    m_settingsHaveBeenLoaded = true;
                }
                else
                {
                    SettingsManager.LoadSettings(m_cameraSettings, defaultSetting.DefaultCameraQuality);
                    SettingsManager.LoadSettings(m_generalSettings, defaultSetting.DefaultGeneralQuality);

                    m_settingsHaveBeenLoaded = true;

                    if (a_applyLoadedSettings)
                    {
                        ApplyCurrentQualitySettings(a_saveAndRecordCurrentSettings);
                    }

                    // Writes again after the apply, so values are stored even when the apply was
                    // skipped or told not to save.
                    SaveSettings();
                }
            }
            else
            {
                Debug.LogError("Failed to apply settings from player prefs. There is no default settings for this platform");
                SetDefaultSettingForPlatform(a_applyLoadedSettings, a_saveAndRecordCurrentSettings);
                m_settingsHaveBeenLoaded = true;
            }
        }

        /// <summary>
        /// Writes each model, then the level index, then the flag, and flushes. Once this has run,
        /// LoadSettings takes the saved-data path on this platform.
        /// </summary>
        private void SaveSettings()
        {
            if (!CanCurrentPlatformSaveAndLoadSettings())
            {
                Debug.LogWarning("Current platform cannot save and load quality settings.");
                return;
            }

            for (int index = 0; index < SettingsModels.Length; ++index)
            {
                SettingsManager.SaveSettings(SettingsModels[index]);
            }

            SettingsUtils.SetInt("CurrentQualityLevelIndex", m_currentQualityLevelIndex, SettingStorageMethod.LocalDevice);
            SettingsUtils.SetInt(k_qualitySettingsKey, 1, SettingStorageMethod.LocalDevice);
            SettingsUtils.SaveSettings();
        }
    }
}
