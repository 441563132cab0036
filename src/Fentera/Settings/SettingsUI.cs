/*
 * Draws an in-game settings panel with Unity's immediate-mode GUI, shown or hidden with Ctrl+M,
 * that edits settings objects through reflection. OnGUI picks a tab and passes the matching
 * settings object from SettingsManager or QualitySettingsManager to DrawSettings. DrawSettings
 * walks that object's public fields and sends each one to a drawer chosen by the field's type and
 * attributes. Each drawer reads the field, draws a control, writes back any changed value through
 * FieldInfo.SetValue and then invokes a change callback, which applies the settings through the
 * owning manager. Tab indices and scroll offsets are kept in fields so they persist from frame to
 * frame.
 */
using UnityEngine;
using System;
using System.Reflection;
using Fentera.Quality;

namespace Fentera.Settings
{
    using Action = System.Action;
    public class SettingsUI : MonoBehaviour
    {
        /// <summary>
        /// All drawing in OnGUI depends on this flag. Update toggles it at runtime, and because it
        /// is public Unity also serializes it, so it can start enabled from the inspector.
        /// </summary>
        public bool EnableDebugUI;
        /// <summary>
        /// Scroll offset of the outer panel. It must be stored between frames because
        /// GUILayout.BeginScrollView only returns the new offset and keeps no state of its own.
        /// </summary>
        private Vector2 m_scrollPosition = Vector2.zero;
        /// <summary>
        /// The inner graphics list has its own offset, so scrolling it doesn't move the outer
        /// panel.
        /// </summary>
        private Vector2 m_qualityScrollPosition = Vector2.zero;
        /// <summary>
        /// Index of the selected tab in m_settingsToolbarStrings. OnGUI's switch maps 0–3 to
        /// SettingsManager objects and 4 to the quality page.
        /// </summary>
        private int m_settingsToolbarInt;
        private readonly string[] m_settingsToolbarStrings = new string[] { "Gameplay Settings", "Control Settings", "Audio Settings", "Display Settings", "Graphics Settings" };
        /// <summary>
        /// Index of the selected tab in m_graphicsToolbarStrings. 0 draws the general quality
        /// settings and 1 draws the camera settings.
        /// </summary>
        private int m_graphicsToolbarInt;
        private readonly string[] m_graphicsToolbarStrings = new string[] { "General Settings", "Camera Settings" };

        /// <summary>
        /// Set by the latest Awake. Any instance's OnDestroy sets it to null.
        /// </summary>
        public static SettingsUI Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void Update()
        {
            // GetKey holds true while Control is down, but GetKeyDown for M is true only in the
            // frame M is pressed. Each press therefore flips the flag once, rather than every
            // frame the keys are held.
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.M))
            {
                EnableDebugUI = !EnableDebugUI;
            }
        }

        private void OnGUI()
        {
            if (!EnableDebugUI)
                return;

            // The panel is 1/1.3 (about 77%) of the screen and centred. At 1920x1080 it is
            // 1476x830, placed at offset (222, 125).
            int width = (int)(Screen.width / 1.3f);
            int height = (int)(Screen.height / 1.3f);

            GUILayout.BeginArea(new Rect((Screen.width - width) / 2f, (Screen.height - height) / 2f, width, height));
            m_settingsToolbarInt = GUILayout.Toolbar(m_settingsToolbarInt, m_settingsToolbarStrings);
            m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);
            // Each Begin here is closed in reverse order by the End calls after the switch. Those
            // calls must stay paired on every path, or GUILayout reports layout errors.
            GUILayout.BeginVertical("box");

            // The first four tabs pass SettingsChanged, so edits are applied through
            // SettingsManager. The graphics tab has its own page because it edits
            // QualitySettingsManager data and shows the quality level buttons.
            switch (m_settingsToolbarInt)
            {
                case 0:
                    DrawSettings(SettingsManager.Instance.GeneralSettings, SettingsChanged);
                    break;

                case 1:
                    DrawSettings(SettingsManager.Instance.ControlSettings, SettingsChanged);
                    break;

                case 2:
                    DrawSettings(SettingsManager.Instance.AudioSettings, SettingsChanged);
                    break;

                case 3:
                    DrawSettings(SettingsManager.Instance.DisplaySettings, SettingsChanged);
                    break;

                case 4:
                    DrawQualitySettings();
                    break;

                default:
                    break;
            }

            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        private void DrawQualitySettings()
        {
            GUILayout.BeginHorizontal("box");

            // Index of the active quality level. It is used only to tint that level's button
            // green.
            int qualityLevel = QualitySettingsManager.Instance.CurrentQualityLevelIndex;
            Color defaultColor = GUI.color;

            for (int i = 0; i < QualitySettingsManager.Instance.DefaultQualityLevels.Length; i++)
            {
                if (qualityLevel == i)
                {
                    // The tint is set before the ShowInMenu check. It is restored at the end of
                    // every pass, so a hidden level doesn't leave the next button tinted.
                    GUI.color = new Color(0.5f, 1.0f, 0.5f, 1.0f);
                }
                if (QualitySettingsManager.Instance.DefaultQualityLevels[i].ShowInMenu)
                {
                    if (GUILayout.Button(QualitySettingsManager.Instance.DefaultQualityLevels[i].Name))
                    {
                        // Clicking a level applies that level's default settings through the
                        // manager, with both flags passed as true.
                        QualitySettingsManager.Instance.SetQualityLevelDefaultSettings(QualitySettingsManager.Instance.DefaultQualityLevels[i], true, true);
                    }
                    GUILayout.Space(10f);
                }
                GUI.color = defaultColor;
            }

            GUILayout.EndHorizontal();

            m_graphicsToolbarInt = GUILayout.Toolbar(m_graphicsToolbarInt, m_graphicsToolbarStrings);
            m_qualityScrollPosition = GUILayout.BeginScrollView(m_qualityScrollPosition);
            GUILayout.BeginVertical("box");

            switch (m_graphicsToolbarInt)
            {
                case 0:
                    // Graphics edits use QualitySettingsChanged instead of SettingsChanged, so
                    // they go through QualitySettingsManager.
                    DrawSettings(QualitySettingsManager.Instance.GeneralSettings, QualitySettingsChanged);
                    break;

                case 1:
                    DrawSettings(QualitySettingsManager.Instance.CameraSettings, QualitySettingsChanged);
                    break;

                default:
                    break;
            }

            GUILayout.EndVertical();
            GUILayout.EndScrollView();
        }

        /// <summary>
        /// Lists the fields of the object's runtime type under its type name. Type.GetFields with
        /// no flags returns public instance and static fields. Fields that aren't available on this
        /// platform are skipped. The rest are dispatched by type: enums get buttons; bools get a
        /// toggle; ints get a slider, or resolution buttons if the field has
        /// SettingResolutionAttribute; floats get a slider. Any other type gets a placeholder
        /// label.
        /// </summary>
        private void DrawSettings(BaseSettings a_settings, Action a_onSettingsChanged)
        {
            Type settingType = a_settings.GetType();

            GUILayout.Label(settingType.Name);
            GUILayout.Space(10f);

            FieldInfo[] fields = settingType.GetFields();

            // With no fields, only the header is drawn. The inner box is never opened, so the
            // Begin/End pairs stay balanced.
            if (fields.Length == 0)
                return;

            GUILayout.BeginVertical("box");

            for (int i = 0; i < fields.Length; i++)
            {
                bool available = SettingsUtils.IsSettingFieldAvailableOnCurrentPlatform(fields[i]);

                if (!available)
                    continue;

                string description = string.Empty;
                // For an unsupported field, the reason text is shown above its control. The
                // control itself is still drawn below it.
                bool supported = SettingsUtils.IsSettingFieldSupported(fields[i], out description);

                if (!supported)
                {
                    GUILayout.Label(description);
                }

                if (fields[i].FieldType.IsEnum)
                {
                    DrawEnumField(a_settings, fields[i], a_onSettingsChanged);
                }
                else if (fields[i].FieldType == typeof(bool))
                {
                    DrawBoolField(a_settings, fields[i], a_onSettingsChanged);
                }
                else if (fields[i].FieldType == typeof(int))
                {
                    SettingResolutionAttribute resAttribute = SettingsUtils.GetAttribute<SettingResolutionAttribute>(fields[i]);

                    if (resAttribute != null)
                    {
                        DrawResolutionField(a_settings, fields[i], a_onSettingsChanged);
                    }
                    else
                    {
                        DrawIntField(a_settings, fields[i], a_onSettingsChanged);
                    }
                }
                else if (fields[i].FieldType == typeof(float))
                {
                    DrawFloatField(a_settings, fields[i], a_onSettingsChanged);
                }
                else
                {
                    GUILayout.Label("Type Not Supported: " + fields[i].Name);
                }
            }

            GUILayout.EndVertical();
            GUILayout.Space(20f);
        }

        /// <summary>
        /// Draws one button per enum option and tints the current option green. The value is
        /// treated as an index from 0 to n-1. Clicking button j writes j into the field, and
        /// invokes the callback only when j differs from the current value.
        /// </summary>
        private void DrawEnumField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
        {
            Color defaultColor = GUI.color;
            // The unbox to int needs the enum's underlying type to be int. The result is used as
            // the index of the highlighted option.
            int currentValue = (int)a_fieldInfo.GetValue(a_settings);

            // For an enum, GetFields also returns the instance value field alongside the
            // constants. The loop below therefore starts at 1 to make one pass per constant, while
            // j counts options from 0.
            FieldInfo[] enumFields = a_fieldInfo.FieldType.GetFields();

            GUILayout.BeginVertical("box");
            GUILayout.BeginHorizontal();
            GUILayout.Label(SettingsUtils.GetNameOfSettingField(a_fieldInfo));
            GUILayout.Space(20f);

            // options is indexed by j. A SettingOptionNamesAttribute list must have at least as
            // many entries as the enum has constants, or the indexing fails.
            string[] options = SettingsUtils.GetOptionsOfSettingField(a_fieldInfo);

            for (int i = 1, j = 0; i < enumFields.Length; i++, j++)
            {
                // The colour is captured again on each pass and restored after the button, so the
                // green tint covers only the current option.
                defaultColor = GUI.color;

                if (currentValue == j)
                {
                    GUI.color = new Color(0.5f, 1.0f, 0.5f, 1.0f);
                }

                if (GUILayout.Button(options[j]))
                {
                    if (currentValue != j)
                    {
                        a_fieldInfo.SetValue(a_settings, j);
                        a_onSettingsChanged?.Invoke();
                    }
                }

                GUI.color = defaultColor;
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            DrawDescription(a_fieldInfo);
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Draws a labelled toggle. The field is written, and the callback invoked, only when the
        /// toggle's value differs from the stored one, so idle frames trigger no apply.
        /// </summary>
        private void DrawBoolField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
        {
            GUILayout.BeginVertical("box");

            bool currentValue = (bool)a_fieldInfo.GetValue(a_settings);

            GUILayout.BeginHorizontal();
            GUILayout.Label(SettingsUtils.GetNameOfSettingField(a_fieldInfo));
            GUILayout.Space(20f);
            bool newValue = GUILayout.Toggle(currentValue, string.Empty);
            GUILayout.FlexibleSpace();

            if (newValue != currentValue)
            {
                a_fieldInfo.SetValue(a_settings, newValue);
                a_onSettingsChanged?.Invoke();
            }

            GUILayout.EndHorizontal();
            DrawDescription(a_fieldInfo);
            GUILayout.EndVertical();
        }

        private void DrawIntField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
        {
            GUILayout.BeginVertical("box");

            int currentValue = (int)a_fieldInfo.GetValue(a_settings);

            GUILayout.BeginHorizontal();
            GUILayout.Label(SettingsUtils.GetNameOfSettingField(a_fieldInfo));
            GUILayout.Space(20f);
            Vector2 range = SettingsUtils.GetIntRangeOfSettingField(a_fieldInfo);
            // HorizontalSlider returns a float, and the cast truncates it toward zero: with a
            // range of (0, 10), a thumb at 3.7 stores 3. Without SettingIntRangeAttribute the
            // range is (0, 1), so the stored value is 0 everywhere except at the far right end,
            // which gives 1.
            int newValue = (int)GUILayout.HorizontalSlider(currentValue, range.x, range.y);

            if (newValue != currentValue)
            {
                a_fieldInfo.SetValue(a_settings, newValue);
                a_onSettingsChanged?.Invoke();
            }

            GUILayout.Label(newValue.ToString());
            GUILayout.EndHorizontal();
            DrawDescription(a_fieldInfo);
            GUILayout.EndVertical();
        }

        /// <summary>
        /// The int field holds an index into Screen.resolutions, not a pixel size. Each resolution
        /// becomes a button labelled like 1920x1080, and clicking a different one stores its index.
        /// </summary>
        private void DrawResolutionField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
        {
            Resolution[] screenResolutions = Screen.resolutions;
            Color defaultColor = GUI.color;

            GUILayout.BeginVertical("box");
            int currentValue = (int)a_fieldInfo.GetValue(a_settings);

            GUILayout.BeginHorizontal();
            GUILayout.Label(SettingsUtils.GetNameOfSettingField(a_fieldInfo));
            GUILayout.Space(20f);
            
            for (int i = 0; i < screenResolutions.Length; i++)
            {
                // The tint is restored at the end of every pass, so only the stored index is
                // highlighted.
                if (currentValue == i)
                {
                    GUI.color = new Color(0.5f, 1.0f, 0.5f, 1.0f);
                }

                if (GUILayout.Button(screenResolutions[i].width + "x" + screenResolutions[i].height))
                {
                    if (i != currentValue)
                    {
                        a_fieldInfo.SetValue(a_settings, i);
                        a_onSettingsChanged?.Invoke();
                    }
                }

                GUI.color = defaultColor;
            }

            GUILayout.EndHorizontal();
            DrawDescription(a_fieldInfo);
            GUILayout.EndVertical();
        }

        private void DrawFloatField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
        {
            GUILayout.BeginVertical("box");

            float currentValue = (float)a_fieldInfo.GetValue(a_settings);

            GUILayout.BeginHorizontal();
            GUILayout.Label(SettingsUtils.GetNameOfSettingField(a_fieldInfo));
            GUILayout.Space(20f);
            Vector2 range = SettingsUtils.GetFloatRangeOfSettingField(a_fieldInfo);
            // Any change of slider position writes the new float and invokes the callback. The
            // label after it shows the value with default ToString formatting.
            float newValue = GUILayout.HorizontalSlider(currentValue, range.x, range.y);

            if (newValue != currentValue)
            {
                a_fieldInfo.SetValue(a_settings, newValue);
                a_onSettingsChanged?.Invoke();
            }

            GUILayout.Label(newValue.ToString());
            GUILayout.EndHorizontal();
            DrawDescription(a_fieldInfo);
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Draws the field's description in grey under its control, then restores GUI.color so
        /// later controls keep their colour. A field without a description draws an empty label.
        /// </summary>
        private void DrawDescription(FieldInfo a_fieldInfo)
        {
            Color defaultColor = GUI.color;
            GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            GUILayout.Label(SettingsUtils.GetDescriptionOfSettingField(a_fieldInfo));
            GUI.color = defaultColor;
        }

        /// <summary>
        /// Change callback for the SettingsManager tabs. After any field edit it reapplies the
        /// manager's current settings.
        /// </summary>
        private void SettingsChanged()
        {
            SettingsManager.Instance.ApplyCurrentSettings(true);
        }

        /// <summary>
        /// Change callback for the graphics tabs. It calls QualityLevelChanged first and then
        /// applies the current quality settings, both on QualitySettingsManager.
        /// </summary>
        private void QualitySettingsChanged()
        {
            QualitySettingsManager.Instance.QualityLevelChanged();
            QualitySettingsManager.Instance.ApplyCurrentQualitySettings(true);
        }
    }
}
