/*
 * Builds a pause-menu settings page by reflecting over a settings object's public fields and
 * cloning one prefab control per supported field type: enums, bools, and ints shown as a
 * resolution, refresh-rate or slider row. Reset buttons, a quality preset picker and input
 * rebinding rows are added alongside. Each control writes its value back through
 * FieldInfo.SetValue, records in m_changedFields whether the field now differs from the recorded
 * setting, and runs a callback; RefreshControls then makes the other rows re-read their fields.
 * Rows live in m_controls in display order, which drives layout in Position, up/down navigation in
 * AddSelection and the visible window tracked by m_topIndex..m_bottomIndex. DrawSettings (by
 * default) and DrawQualitySettings clear the previous page first, while DrawControlSettings and
 * DrawGeneralSettings only append rows.
 */
using Fentera.Settings;
using Fentera.Quality;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using InControl;
using Fentera;
using Action = System.Action;
using System.Linq;
using InputManager = Fentera.InputManager;


public class PauseMenuSettingsContents : PauseMenuContents
{
	/// <summary>
	/// String keys handed to the controls as labels, titles and descriptions, and for KEY_HERTZ to
	/// the string library's Localise; here they act only as identifiers.
	/// </summary>
	private const string KEY_AUTODETECT                  = "7be4b49f-d758-4392-94a0-6586ddeda4b1";
	private const string KEY_AUTODETECT_DESCRIPTION_SHORT= "eb4ae759-ae77-44e7-bfd2-9e25503a923b";
	private const string KEY_AUTODETECT_DESCRIPTION      = "f09437b9-94c1-48aa-b86a-a4c99e6c335d";
	private const string KEY_CUSTOM                      = "a6140383-0e78-4fc8-ae19-a1f7f6464c0d";
	private const string KEY_PRESET                      = "c31b5a38-6f68-431b-b6a6-db5e977f9ae0";
	private const string KEY_PRESET_DESCRIPTION          = "0cd4cd7e-a0e1-497b-b84b-82303671b759";
	private const string KEY_RESET                       = "93846efd-32a3-4556-ae14-88e4647115bd";
	private const string KEY_RESET_DESCRIPTION_SHORT     = "79c0b280-0a77-43ed-a735-64eb5756ee40";
	private const string KEY_RESET_DESCRIPTION           = "844d23f4-e2cb-47ff-8c86-e79d0dc84b98";
	private const string KEY_BIND_CHOICE                 = "68d3fd07-9bf6-42f3-94c5-ababab28d0ac";
	private const string KEY_BIND_KBM                    = "841ce400-e06f-4de3-a192-03db405fe666";
	private const string KEY_BIND_CONTROLLER             = "bbe5c034-74f1-4748-ac17-52d3364bcceb";
	private const string KEY_TWITCH                      = "0a8a6b05-f293-44ea-b2bf-717e73cea31a";
	private const string KEY_TWITCH_DESCRIPTION_SHORT    = "0b997d62-7522-4fc0-a30c-4fc0ac90c021";
	private const string KEY_TWITCH_DESCRIPTION          = "4778919f-0849-457e-b45d-5eb0ab09848a";
	private const string KEY_HERTZ                       = "24b98d69-f0d0-40a6-8144-d648282c9104";


	/// <summary>
	/// Every row gets a UIDragScrollView pointing at this view, and UpdateScroll moves it when
	/// keyboard or controller selection leaves the visible window.
	/// </summary>
	[SerializeField]	private UIScrollView     m_scrollView;
	/// <summary>
	/// Prefabs cloned once per drawn row; the button prefab's UIWidget height is also read in Awake
	/// and used as the row height for every scroll offset.
	/// </summary>
	[Header("Field Types")]
	[SerializeField]	private EnumControl      m_enumFieldControlPrefab;
	[SerializeField]	private ToggleControl    m_toggleFieldControlPrefab;
	[SerializeField]	private SliderControl    m_sliderControlPrefab;
	[SerializeField]	private ButtonControl    m_buttonControlPrefab;
	[SerializeField]	private UserInputControl m_userInputControlPrefab;

	/// <summary>
	/// Live rows in display order; m_currentIndex, m_topIndex and m_bottomIndex are indices into
	/// this list, and ClearSettings destroys and empties it.
	/// </summary>
	private List<PauseMenuControl> m_controls = new List<PauseMenuControl>();
	/// <summary>
	/// Fields whose current value differs from the recorded setting, each present at most once;
	/// ClearAllChanges empties it without touching any values.
	/// </summary>
	private List<FieldInfo>        m_changedFields = new List<FieldInfo>();

	[Header("Display")]
	[SerializeField]	private int          m_padding = 10;
	/// <summary>
	/// Number of rows visible at once: with fewer rows the list is centred, otherwise it is
	/// top-aligned and scrolls.
	/// </summary>
	[SerializeField]	private int          m_controlsPerPage = 10;

	private UISelectable m_lastSelectedObject;
	/// <summary>
	/// Index of the hovered row in m_controls, or -1 when the hovered item is not a row's primary
	/// Selectable (for example the scrollbar).
	/// </summary>
	private int          m_lastSelectedIndex;
	/// <summary>
	/// Last selected index that UpdateScroll has acted on, compared against new selections to know
	/// the direction of travel.
	/// </summary>
	private int          m_currentIndex;
	/// <summary>
	/// Inclusive visible window; m_bottomIndex is kept at m_topIndex + m_controlsPerPage - 1.
	/// </summary>
	private int          m_topIndex;
	private int          m_bottomIndex;

	private float        m_controlHeight;

	public enum SettingsMode
	{
		General = 0,
		Quality = 1
	}
	/// <summary>
	/// Decides which manager RefreshChangedFields compares against; set from outside through
	/// CurrentSettingsMode and General until then.
	/// </summary>
	private SettingsMode m_settingsMode;
	private PauseMenuControlRebind m_controlRebind;
	/// <summary>
	/// Remembered so a reset can rebuild the binding rows for the same device that is on screen.
	/// </summary>
	private UserInputControl.ControlMethod m_CurrentControlMethod;


	/// <summary>
	/// Raised after a reset or autodetect button has restored settings.
	/// </summary>
	public event Action OnClearChanges;


	public UIScrollView ScrollView
	{
		get { return m_scrollView; }
	}

	public bool HaveSettingsChanged
	{
		get { return m_changedFields != null && m_changedFields.Count > 0; }
	}

	public SettingsMode CurrentSettingsMode
	{
		set { m_settingsMode = value; }
	}


	/// <summary>
	/// Caches the row height and starts the window at the top; with 10 rows per page the window is
	/// 0..9. Hover and scroll events from the selectable group are routed to this class.
	/// </summary>
	private void Awake()
	{
		m_controlHeight     = m_buttonControlPrefab.GetComponent<UIWidget>().height;
		m_lastSelectedIndex = 0;
		m_currentIndex      = 0;
		m_topIndex          = 0;
		m_bottomIndex       = m_controlsPerPage - 1;
		m_controlRebind     = new PauseMenuControlRebind();

		SelectableGroup.OnChildHoveredEvent += HandleOnChildHovered;
		SelectableGroup.ScrollAction         = OnScrolled;
	}

	/// <summary>
	/// With a controller or keyboard the list follows selection one row at a time through
	/// UpdateScroll. Other devices scroll the view directly, so the window is rebuilt from the
	/// scrollbar: 25 rows, 10 per page, bar at 0.5 gives top = ceil(0.5 * 15) = 8 and bottom 17.
	/// </summary>
	private void HandleOnChildHovered(UISelectableGroup a_group, UISelectable a_child, bool a_hovered)
	{
		if (a_hovered == true)
		{
			m_lastSelectedObject = a_child;
			m_lastSelectedIndex  = GetIndexForControl(m_lastSelectedObject);

			var currentDevice = InputManager.ActiveDeviceClass;
			if ((currentDevice == InputDeviceClass.Controller) || (currentDevice == InputDeviceClass.Keyboard))
			{
				if (m_lastSelectedIndex != m_currentIndex)
				{
					UpdateScroll(false);
				}
			}
			else
			{
				m_currentIndex = m_lastSelectedIndex;
				m_topIndex     = Mathf.CeilToInt(m_scrollView.verticalScrollBar.value * (m_controls.Count - m_controlsPerPage));
				m_bottomIndex  = m_topIndex + (m_controlsPerPage - 1);
			}
		}
	}

	private void OnScrolled(UISelectable a_selectable, float a_delta)
	{
		m_scrollView.Scroll(a_delta);
	}

	/// <summary>
	/// Linear search by reference against each row's primary Selectable; -1 when nothing matches.
	/// </summary>
	private int GetIndexForControl(UISelectable a_targetSelectable)
	{
		for (int i = 0; i < m_controls.Count; i++)
		{
			PauseMenuControl control = m_controls[i];
			if (control.Selectable == a_targetSelectable)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Clears the page, then draws a preset picker, an autodetect button and the rows of both the
	/// given settings and the camera settings. presetStrings starts with the custom entry, and
	/// presetIndices maps a picker position to a DefaultQualityLevels index. With levels 0, 2 and 3
	/// shown, presetStrings holds four keys, presetIndices is [0,2,3] and the range is -1..2;
	/// current level 2 starts at 1, while a level not shown gives IndexOf's -1.
	/// </summary>
	public void DrawQualitySettings(BaseSettings a_settings, Action a_onSettingsChanged, Action a_onPresetChanged)
	{
		ClearSettings();
		
		List<string> presetStrings = new List<string>();
		List<int> presetIndices = new List<int>();
		presetStrings.Add(KEY_CUSTOM);

		for (int i = 0; i < QualitySettingsManager.Instance.DefaultQualityLevels.Length; i++)
		{
			if (QualitySettingsManager.Instance.DefaultQualityLevels[i].ShowInMenu)
			{
				presetStrings.Add(QualitySettingsManager.Instance.DefaultQualityLevels[i].LocalizationKey);
				presetIndices.Add(i);
			}
		}

		EnumControl presetSettingsControl = ObjectUtils.Instantiate(m_enumFieldControlPrefab, transform, true);
		int startValue = presetIndices.IndexOf(QualitySettingsManager.Instance.CurrentQualityLevelIndex);
		presetSettingsControl.Init(startValue, new Vector2(-1, (float)(presetStrings.Count - 2)), presetStrings.ToArray(), KEY_PRESET, KEY_PRESET_DESCRIPTION, string.Empty, true);
		// Clears change tracking before applying the chosen preset's defaults, then refreshes
		// every row except the picker so they show the new values.
		presetSettingsControl.OnControlChanged = (control) => 
		{
			ClearAllChanges();

			QualitySettingsManager.Instance.SetQualityLevelDefaultSettings(QualitySettingsManager.Instance.DefaultQualityLevels[presetIndices[presetSettingsControl.GetValue()]]);

			if (a_onPresetChanged != null)
			{
				a_onPresetChanged();
			}

			RefreshControls(presetSettingsControl);
		};
		// Re-reads the manager's current level whenever rows refresh, so an edit that moves away
		// from a preset shows on the picker.
		presetSettingsControl.OnControlUpdate = (control) => 
		{
			presetSettingsControl.SetValue(presetIndices.IndexOf(QualitySettingsManager.Instance.CurrentQualityLevelIndex));
		};
		AddControl(presetSettingsControl);

		DrawDefaultButton(a_settings, ResetQualitySettings, KEY_AUTODETECT, KEY_AUTODETECT_DESCRIPTION_SHORT, KEY_AUTODETECT_DESCRIPTION);

		// Both settings objects share one page, so neither call clears it or adds its own reset
		// button; every edit refreshes all rows, including the preset picker.
		DrawSettings(a_settings, () => 
		{
			a_onSettingsChanged();
			RefreshControls(null);
		},
		a_clearSettings: false,
		a_drawDefault: false);

		DrawSettings(QualitySettingsManager.Instance.CameraSettings, () =>
		{
			a_onSettingsChanged();
			RefreshControls(null);
		}, a_clearSettings: false, a_drawDefault: false);
	}

	/// <summary>
	/// Ignores its parameter, applies the platform defaults, re-reads every row and raises
	/// OnClearChanges; m_changedFields itself is not emptied here.
	/// </summary>
	private void ResetQualitySettings(BaseSettings a_settings)
	{
		QualitySettingsManager.Instance.SetDefaultSettingForPlatform();
		RefreshControls(null);

		if (OnClearChanges != null)
		{
			OnClearChanges();
		}
	}

	/// <summary>
	/// Rows follow the order GetFields returns. Fields unavailable on this platform, enum fields
	/// tagged with a binding attribute, and field types other than enum, bool and int produce no
	/// row. With no public fields at all it returns before the reset button is drawn.
	/// </summary>
	public void DrawSettings(BaseSettings a_settings, Action a_onSettingsChanged, bool a_clearSettings = true, bool a_drawDefault = true)
	{
		if (a_clearSettings) ClearSettings();

		Type settingsType  = a_settings.GetType();
		FieldInfo[] fields = settingsType.GetFields();

		if (fields.Length == 0)
			return;

		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo info = fields[i];
			var fieldOnCurrentPlatform = SettingsUtils.IsSettingFieldAvailableOnCurrentPlatform(info);
			if (fieldOnCurrentPlatform == false) continue;

			if (info.FieldType.IsEnum)
			{
				if (SettingsUtils.GetAttribute<SettingControllerBindingAttribute>(fields[i]) != null)
				{
					continue;
				}
				else if (SettingsUtils.GetAttribute<SettingKBMBindingAttribute>(fields[i]) != null)
				{
					continue;
				}
				else
				{
					DrawEnumField         (a_settings, info, a_onSettingsChanged);
				}
			}
			else if (info.FieldType == typeof(bool))
			{
				DrawBoolField         (a_settings, info, a_onSettingsChanged);
			}
			else if (info.FieldType == typeof(int))
			{
				// Resolution and refresh-rate ints are stored as an index into the option lists
				// built below rather than as a raw value.
				if (SettingsUtils.GetAttribute<SettingResolutionAttribute>(fields[i]) != null)
				{
					DrawResolutionField(a_settings, info, a_onSettingsChanged);
				}
				else if (SettingsUtils.GetAttribute<SettingRerfeshRateAttribute>(fields[i]) != null)
				{
					DrawRefreshRateField(a_settings, info, a_onSettingsChanged);
				}
				else
				{
					DrawIntSliderField(a_settings, info, a_onSettingsChanged);
				}
			}
		}

		if (a_drawDefault == true)
		{
			DrawDefaultButton(a_settings, ResetDefaultSettings, KEY_RESET, KEY_RESET_DESCRIPTION_SHORT, KEY_RESET_DESCRIPTION);
		}
	}

	/// <summary>
	/// For the control settings object, input bindings are restored and the binding rows rebuilt
	/// before the general restore; every row then re-reads its field.
	/// </summary>
	private void ResetDefaultSettings(BaseSettings a_settings)
	{
		if (a_settings == SettingsManager.Instance.ControlSettings)
		{
			RestoreControlSettingsToDefault();
		}

		SettingsManager.Instance.RestoreSettingsToDefault(a_settings);
		RefreshControls(null);

		if (OnClearChanges != null)
		{
			OnClearChanges();
		}
	}

	#region Shared

	/// <summary>
	/// Adds a drag-scroll component only if the prefab lacks one, so dragging on any row scrolls
	/// the list.
	/// </summary>
	private void AddControl(PauseMenuControl a_control)
	{
		m_controls.Add(a_control);

		UIDragScrollView scroll = a_control.gameObject.GetComponent<UIDragScrollView>();

		if (scroll == null)
		{
			scroll = a_control.gameObject.AddComponent<UIDragScrollView>();
		}

		scroll.scrollView = m_scrollView;
	}

	/// <summary>
	/// Only detaches the row from the list; the caller destroys its GameObject.
	/// </summary>
	private void RemoveControl(PauseMenuControl a_control)
	{
		m_controls.Remove(a_control);
	}

	/// <summary>
	/// The settings object is captured in the closure, so pressing the button passes it to
	/// a_onTrigger.
	/// </summary>
	private void DrawDefaultButton(BaseSettings a_settings, Action<BaseSettings> a_onTrigger, 
								   string a_buttonText, string a_title, string a_description, string a_confirmationLabel = "")
	{
		ButtonControl defaultButtonControl = ObjectUtils.Instantiate(m_buttonControlPrefab, transform, true);
		defaultButtonControl.Init(a_buttonText, a_title, a_description, a_confirmationLabel);
		defaultButtonControl.OnControlChanged = (control) => 
		{
			if (a_onTrigger != null)
			{
				a_onTrigger(a_settings);
			}
		};
		AddControl(defaultButtonControl);
	}

	/// <summary>
	/// Option names come from the field's own metadata and are shown localised.
	/// </summary>
	private void DrawEnumField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
	{
		string[] options   = SettingsUtils.GetOptionsOfSettingField(a_fieldInfo);
		DrawEnumField(a_settings, a_fieldInfo, options, a_onSettingsChanged, a_localised: true);
	}

	/// <summary>
	/// Adds the field once when it differs from the recorded value and removes it when it matches
	/// again, so switching a toggle on and back off leaves it untracked.
	/// </summary>
	private void RefreshChangedFields(BaseSettings a_settings, FieldInfo a_fieldInfo)
	{
		bool settingEdited;
		if (m_settingsMode == SettingsMode.Quality)
		{
			settingEdited = !QualitySettingsManager.Instance.DoesSettingFieldMatchRecordedSetting(a_fieldInfo, a_settings);
		}
		else
		{
			settingEdited = !SettingsManager.Instance.DoesSettingFieldMatchRecordedSetting(a_fieldInfo, a_settings);
		}

		if (settingEdited == true)
		{
			if (m_changedFields.Contains(a_fieldInfo) == false)
			{
				m_changedFields.Add(a_fieldInfo);
			}
		}
		else
		{
			m_changedFields.Remove(a_fieldInfo);
		}
	}

	/// <summary>
	/// Any change on a binding row refreshes every binding row through RefreshInput.
	/// </summary>
	private UserInputControl DrawUserInputField(PlayerAction a_playerAction, UserInputControl.ControlMethod a_controlMethod)
	{
		UserInputControl userInputControl = ObjectUtils.Instantiate(m_userInputControlPrefab, transform, true);
		userInputControl.Init(a_playerAction, a_controlMethod, (StringLink)a_playerAction.StringLink);
		userInputControl.OnControlChanged = RefreshInput;
		AddControl(userInputControl);

		return userInputControl;
	}

	/// <summary>
	/// The field is read as an int and offered as 0..n-1. On change, enum fields are boxed back to
	/// their enum type with Enum.ToObject, while int fields such as resolution store the index
	/// directly.
	/// </summary>
	private void DrawEnumField(BaseSettings a_settings, FieldInfo a_fieldInfo, string[] a_fieldNames, Action a_onSettingsChanged, bool a_localised = true)
	{
		EnumControl enumControl = ObjectUtils.Instantiate(m_enumFieldControlPrefab, transform, true);
		int         currentValue = (int)a_fieldInfo.GetValue(a_settings); 
		enumControl.Init(currentValue, new Vector2(0, (float)(a_fieldNames.Length - 1)), a_fieldNames, 
						 SettingsUtils.GetNameOfSettingField(a_fieldInfo), SettingsUtils.GetDescriptionOfSettingField(a_fieldInfo), SettingsUtils.GetConfirmationDescriptionKey(a_fieldInfo), a_localised);
		enumControl.OnControlChanged = (control) => 
		{
			if (a_fieldInfo.FieldType.IsEnum)
			{
				a_fieldInfo.SetValue(a_settings, Enum.ToObject(a_fieldInfo.FieldType, enumControl.GetValue()));
			}
			else
			{
				a_fieldInfo.SetValue(a_settings, enumControl.GetValue());
			}

			RefreshChangedFields(a_settings, a_fieldInfo);

			if (a_onSettingsChanged != null)
			{
				a_onSettingsChanged();
			}
		};
		// Runs from RefreshControls so this row reflects values changed elsewhere, such as by a
		// preset or reset.
		enumControl.OnControlUpdate = (control) => 
		{
			enumControl.SetValue((int)a_fieldInfo.GetValue(a_settings));
			RefreshChangedFields(a_settings, a_fieldInfo);
		};
		AddControl(enumControl);
	}

	/// <summary>
	/// One option per resolution formatted as width, "x", height (for example 1920x1080); the
	/// strings are shown without localisation.
	/// </summary>
	private void DrawResolutionField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
	{
		ResolutionManager.Resolution[] resolutions = ResolutionManager.Resolutions;
		string[] options = new string[resolutions.Length];
		for (int i = 0; i < options.Length; i++)
		{
			options[i] = resolutions[i].Width + "x" + resolutions[i].Height;
		}
		DrawEnumField(a_settings, a_fieldInfo, options, a_onSettingsChanged, false);
	}

	/// <summary>
	/// Each supported rate is formatted into the localised KEY_HERTZ string with string.Format.
	/// </summary>
	private void DrawRefreshRateField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
	{
		int[] refreshRates = ResolutionManager.SupportedRerfeshRates;
		string hertzString = UIStrings.Instance.StringLibrary.Localise(KEY_HERTZ);
		string[] options = new string[refreshRates.Length];
		for (int i = 0; i < options.Length; i++)
		{

			options[i] = string.Format(hertzString, refreshRates[i]);
		}
		DrawEnumField(a_settings, a_fieldInfo, options, a_onSettingsChanged, false);
	}

	private void DrawBoolField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
	{
		ToggleControl boolControl  = ObjectUtils.Instantiate(m_toggleFieldControlPrefab, transform, true);
		bool          currentValue = (bool)a_fieldInfo.GetValue(a_settings); 
		boolControl.Init(currentValue,
						 SettingsUtils.GetNameOfSettingField(a_fieldInfo), SettingsUtils.GetDescriptionOfSettingField(a_fieldInfo), SettingsUtils.GetConfirmationDescriptionKey(a_fieldInfo));
		boolControl.OnControlChanged = (control) => 
		{
			a_fieldInfo.SetValue(a_settings, boolControl.GetValue());
			RefreshChangedFields(a_settings, a_fieldInfo);
			if (a_onSettingsChanged != null)
			{
				a_onSettingsChanged();
			}
		};
		boolControl.OnControlUpdate = (control) => 
		{
			boolControl.SetValue((bool)a_fieldInfo.GetValue(a_settings)); 
			RefreshChangedFields(a_settings, a_fieldInfo);
		};
		AddControl(boolControl);
	}

	/// <summary>
	/// The slider's bounds come from the range attached to the field.
	/// </summary>
	private void DrawIntSliderField(BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged)
	{
		SliderControl sliderControl  = ObjectUtils.Instantiate(m_sliderControlPrefab, transform, true);
		int           currentValue   = (int)a_fieldInfo.GetValue(a_settings); 
		Vector2       fieldRange     = SettingsUtils.GetIntRangeOfSettingField(a_fieldInfo);
		sliderControl.Init(currentValue, fieldRange,
						   SettingsUtils.GetNameOfSettingField(a_fieldInfo), SettingsUtils.GetDescriptionOfSettingField(a_fieldInfo), SettingsUtils.GetConfirmationDescriptionKey(a_fieldInfo));
		sliderControl.OnControlChanged = (control) => 
		{
			a_fieldInfo.SetValue(a_settings, sliderControl.GetValue());
			RefreshChangedFields(a_settings, a_fieldInfo);
			if (a_onSettingsChanged != null)
			{
				a_onSettingsChanged();
			}
		};
		sliderControl.OnControlUpdate = (control) => 
		{
			sliderControl.SetValue((int)a_fieldInfo.GetValue(a_settings));
			RefreshChangedFields(a_settings, a_fieldInfo);
		};
		AddControl(sliderControl);
	}


	/// <summary>
	/// Standalone picker not bound to any field; the callback receives the control itself, and the
	/// control is returned to the caller.
	/// </summary>
	private EnumControl DrawEnumField(string[] a_fieldNames, int a_startValue, Action< PauseMenuControl> a_onSettingsChanged, 
									  string a_name, string a_description, string a_confirmationLabel, bool a_localised = true)
	{
		EnumControl enumControl = ObjectUtils.Instantiate(m_enumFieldControlPrefab, transform, true);
		enumControl.Init(a_startValue, new Vector2(0, (float)(a_fieldNames.Length - 1)), a_fieldNames, 
						 a_name, a_description, a_confirmationLabel, a_localised);
		enumControl.OnControlChanged = a_onSettingsChanged;
		AddControl(enumControl);

		return enumControl;
	}

	/// <summary>
	/// The control that caused the change is skipped so its value is not overwritten while in use;
	/// null refreshes every row.
	/// </summary>
	public void RefreshControls(PauseMenuControl a_trigger = null)
	{
		foreach (var control in m_controls)
		{
			if (a_trigger == null || a_trigger != control)
			{
				control.TriggerUpdate();
			}
		}
	}

	/// <summary>
	/// Deactivates and destroys every row and resets selection and scroll; m_topIndex and
	/// m_bottomIndex are reset later by Position, and m_changedFields is left untouched.
	/// </summary>
	public void ClearSettings()
	{
		m_controlRebind.DeregisterEvents();

		ClearSelection();

		for (int i = 0; i < m_controls.Count; i++)
		{
			PauseMenuControl control = m_controls[i];
			control.gameObject.SetActive(false);
			ObjectUtils.Destroy(control.gameObject);
		}
		m_controls.Clear();
		m_lastSelectedIndex = 0;
		m_currentIndex = 0;
		m_scrollView.ResetPosition();
		transform.localPosition = Vector3.zero;
	}

	public void ClearAllChanges()
	{
		m_changedFields.Clear();
	}
	#endregion

	public override void ClearContent()
	{
		ClearSettings();
	}

	/// <summary>
	/// Stacks rows downward from pos. With 3 rows of height 40, padding 10 and a 400 panel: total =
	/// 150 - 10 = 140, start y = -200 + 70 = -130, and rows sit at -130, -180 and -230. The window
	/// and scroll are then reset to the top.
	/// </summary>
	public void Position()
	{
		float totalHeight = 0.0f;

		foreach (PauseMenuControl control in m_controls)
		{
			totalHeight += control.Height + m_padding;
		}

		Vector3 pos = Vector3.zero;

		// Remove last paddig
		totalHeight -= m_padding;

		// If there are less controls then show we shoud center them, otherwise we should top release them and scroll
		if (m_controls.Count < m_controlsPerPage)
		{
			//	Start our poisiton at the top of the list, minus half of the total height, so we are centered
			pos.y = 0.0f - (ScrollView.panel.height / 2) + (totalHeight / 2);
		}

		foreach (PauseMenuControl control in m_controls)
		{
			control.transform.localPosition = pos;
 			pos.y -= control.Height + m_padding;
		}

		m_topIndex    = 0;
		m_bottomIndex = m_controlsPerPage - 1;
		m_scrollView.ResetPosition();

		if (m_scrollView.canMoveVertically)
		{
			m_scrollView.verticalScrollBar.value = 0.0f;
		}
	}

	/// <summary>
	/// Shifts the window by at most one row per call when selection passes below the bottom or
	/// above the top. With 10 per page and window 0..9, selecting row 10 gives window 1..10 and
	/// offset (height + padding) * 1. a_forceUpdate repositions even without a shift.
	/// </summary>
	private void UpdateScroll(bool a_forceUpdate)
	{
		bool shouldUpdateScroll = false;

		if ((m_lastSelectedIndex > m_currentIndex)	&&
			(m_lastSelectedIndex > m_bottomIndex)	&&
			(m_bottomIndex < m_controls.Count))
		{
			m_currentIndex = m_lastSelectedIndex;
			m_bottomIndex++;
			m_topIndex++;
			shouldUpdateScroll = true;
		}
		else if ((m_lastSelectedIndex < m_currentIndex) &&
				(m_lastSelectedIndex < m_topIndex)	    &&
				(m_topIndex > 0))
		{
			m_currentIndex = m_lastSelectedIndex;
			m_bottomIndex--;
			m_topIndex--;
			shouldUpdateScroll = true;
		}

		if (shouldUpdateScroll == true || a_forceUpdate)
		{
			m_scrollView.ResetPosition();
			var target = new Vector3(0, (m_controlHeight + m_padding) * m_topIndex, 0.0f);
			m_scrollView.MoveRelative(target);
		}
	}

	/// <summary>
	/// Links each row's primary selectable to its neighbours for up/down navigation in list order,
	/// registers every selectable plus the scrollbar, and makes the first row the default.
	/// </summary>
	protected override void AddSelection()
	{
		PauseMenuControl control = null;

		foreach (PauseMenuControl selectableControl in m_controls)
		{
			if (control != null)
			{
				selectableControl.Selectable.selectOnUp = control.Selectable;
				control.Selectable.selectOnDown         = selectableControl.Selectable;
			}
			control = selectableControl;

			foreach (UISelectable selectable in selectableControl.Selectables)
			{
				SelectableGroup.Add(selectable);
			}

			selectableControl.RefreshAction();
		}

		SelectableGroup.Add(m_scrollView.verticalScrollBar.GetComponent<UISelectable>());

		if (m_controls.Count > 0)
		{
			SelectableGroup.DefaultSelectable = m_controls[0].Selectable;
		}
	}

	/// <summary>
	/// Appends a device picker (0 controller, 1 keyboard and mouse) that starts on the active
	/// device class, then draws the binding rows for that device.
	/// </summary>
	public void DrawControlSettings(BaseSettings a_settings)
	{
		int startValue = (InputManager.ActiveDeviceClass == InputDeviceClass.Controller) ? 0 : 1;

		DrawEnumField(new string[] { KEY_BIND_CONTROLLER, KEY_BIND_KBM }, startValue, OnControlMethodChanged, KEY_BIND_CHOICE, string.Empty, string.Empty, a_localised: true);

		// Init the starting state
		if (startValue == 0)
		{
			DisplayControls(UserInputControl.ControlMethod.Controller);
		}
		else
		{
			DisplayControls(UserInputControl.ControlMethod.KBMouse);
		}
	}

	/// <summary>
	/// Values other than 0 and 1 leave the rows unchanged.
	/// </summary>
	private void OnControlMethodChanged(PauseMenuControl a_control)
	{
		EnumControl enumControl = a_control as EnumControl;

		if (enumControl != null)
		{
			switch (enumControl.CurrentValue)
			{
			case 0:
				DisplayControls(UserInputControl.ControlMethod.Controller);
				break;
			case 1:
				DisplayControls(UserInputControl.ControlMethod.KBMouse);
				break;
			}
		}
	}

	/// <summary>
	/// Destroys only the previous binding rows, so the device picker stays; new rows are appended,
	/// then layout, selection and the remembered method are updated.
	/// </summary>
	private void DisplayControls(UserInputControl.ControlMethod a_method)
	{
		if (m_controlRebind.Controls.Count > 0)
		{
			foreach (var control in m_controlRebind.Controls)
			{
				RemoveControl(control.Value);
				ObjectUtils.Destroy(control.Value.gameObject);
			}

			m_controlRebind.ClearActionList();
		}

		RenderControls(a_method);

		Position();

		InitialiseSelection();
		m_CurrentControlMethod = a_method;
	}

	private void RenderControls(UserInputControl.ControlMethod a_method)
	{
		//Get ready to show new controls
		m_controlRebind.RegisterEvents();

		//Create UI rows for action sets to show the inputs
		var actions = InputManager.Instance.CombatActionSet.Actions.ToList(); //Because we remove from the temporary list when we bind

		foreach (PlayerAction playerAction in actions)
		{
            // Only actions the rebind helper allows for this device get a row.
            if (PauseMenuControlRebind.IsAllowedAction(playerAction.Name, a_method) == true)
            {
                var userInputControl = DrawUserInputField(playerAction, a_method);

                m_controlRebind.AddAction(playerAction, userInputControl);
            }
        }
	}

	/// <summary>
	/// Refreshes every binding row so a change made through one row is shown on all of them.
	/// </summary>
	private void RefreshInput(PauseMenuControl a_control)
	{
		foreach (var action in m_controlRebind.Controls)
		{
			UserInputControl control = action.Value;
			if (control != null)
			{
				control.Refresh();
			}
		}
	}

	/// <summary>
	/// Defaults are applied to the input manager before the rows are rebuilt, so the new rows show
	/// the default bindings, which are then saved.
	/// </summary>
	private void RestoreControlSettingsToDefault()
	{
		InputManager.Instance.InitDefaultBindings();

		DisplayControls(m_CurrentControlMethod);

		RefreshInput(null);

		m_controlRebind.SaveControls();
	}

	/// <summary>
	/// Appends a button only when a Twitch manager instance exists; the page is not cleared first.
	/// </summary>
	public void DrawGeneralSettings(BaseSettings a_settings)
	{
		if (TwitchManager.Instance)
		{
			DrawDefaultButton(a_settings, ShowTwitchConfiguration, KEY_TWITCH, KEY_TWITCH_DESCRIPTION_SHORT, KEY_TWITCH_DESCRIPTION);
		}
	}

	private void ShowTwitchConfiguration(BaseSettings a_settings)
	{
		UITwitchConfig.Show();
	}
}
