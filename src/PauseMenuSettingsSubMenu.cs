#pragma warning disable 0649
using UnityEngine;
using System.Collections;
using Fentera;
using Fentera.Settings;
using Fentera.Quality;

/// <summary>	A pause menu settings sub menu. </summary>
public class PauseMenuSettingsSubMenu : PauseSubMenu
{
	/// <summary> The apply string link. </summary>
	[SerializeField]
	private StringLink m_applyStringLink;

	/// <summary> The revert string link. </summary>
	[SerializeField]
	private StringLink m_revertStringLink;

	/// <summary> The unsaved changes link. </summary>
	[SerializeField]
	private StringLink m_unsavedChangesLink;

	/// <summary> The unsaved changes container. </summary>
	[SerializeField]
	private GameObject m_unsavedChangesContainer;

	/// <summary> The apply changes dialog. </summary>
	[Header("Dialogs")]
	[SerializeField]
	private Dialogue m_applyChangesDialog;

	/// <summary> The revert changes dialog. </summary>
	[SerializeField]
	private Dialogue m_revertChangesDialog;

	/// <summary> The revert countdown time. </summary>
	[SerializeField]
	private int m_revertCountdownTime;

	/// <summary> True to settings changed. </summary>
	private bool mSettingsChanged;

	/// <summary> True to quality changed. </summary>
	private bool mQualityChanged;

	/// <summary> The current settings section. </summary>
	private BaseSettings mCurrentSettingsSection;

	/// <summary> The revert dialog instance. </summary>
	private Dialogue m_revertDialogInstance;

	/// <summary> true to confirm dialog open. </summary>
	private bool m_confirmDialogOpen;

	/// <summary> The countdown. </summary>
	private int m_countdown;

	/// <summary> true to m requires apply. </summary>
	private bool mRequiresApply;

	/// <summary> The starting quality level. </summary>
	private int m_startingQualityLevel = -1;

	/// <summary> The back button. </summary>
	private SpriteLabelButton m_backButton;

	/// <summary> True to requires save. </summary>
	public static bool REQUIRES_SAVE;

	/// <summary> The disable apply revert. </summary>
	private static bool DisableApplyRevert = true;

	/// <summary> True to has changes. </summary>
	private static bool HasChanges;

	#region Properties

	/// <summary> Gets the settings contents. </summary>
	protected PauseMenuSettingsContents SettingsContents { get { return MenuContents as PauseMenuSettingsContents; } }
	#endregion

	#region Init
	/// <summary> Initialises the internal. </summary>
	protected override void InitInternal()
	{
		base.InitInternal();
		mCurrentSettingsSection = null;

		// Unsubscribing first keeps the handler registered at most once if this runs again.
		SettingsContents.OnClearChanges -= HandleOnClearChanges;
		SettingsContents.OnClearChanges += HandleOnClearChanges;
		
		// Button order and skip rules must match the InitActions calls below, which index
		// m_buttons by count. Both use CanDisplayOnPlatform, so the Nth shown section gets button
		// N.
		CreateSettingsButton(SettingsManager.Instance.GeneralSettings);
		CreateSettingsButton(SettingsManager.Instance.ControlSettings);
		CreateSettingsButton(SettingsManager.Instance.AudioSettings);
		CreateSettingsButton(SettingsManager.Instance.DisplaySettings);
		CreateSettingsButton(QualitySettingsManager.Instance.GeneralSettings);

		// The back button is added after the section buttons, so indices 0..count-1 stay the
		// section buttons.
		m_backButton = AddButton("75c90b51-c7d1-4c86-95dc-63506bfd552c", string.Empty, "gui_pause_exit_icon");

		// Wires up/down wrapping and cancel for every button, the back button included.
		InitialiseSelection();

		m_backButton.Selectable.SelectAction = Back;
		m_backButton.Selectable.OnHoverEvent += OnBackHovered;

		int count = 0;
		// Only the Display and quality sections require apply, and only the quality section is
		// flagged as quality.
		if (CanDisplayOnPlatform(SettingsManager.Instance.GeneralSettings))
		{
			InitActions(m_buttons[count].Selectable, SettingsManager.Instance.GeneralSettings, false, false);
			count++;
		}
		if (CanDisplayOnPlatform(SettingsManager.Instance.ControlSettings))
		{ 
			InitActions(m_buttons[count].Selectable, SettingsManager.Instance.ControlSettings, false, false);
			count++;
		}
		if (CanDisplayOnPlatform(SettingsManager.Instance.AudioSettings))
		{
			InitActions(m_buttons[count].Selectable, SettingsManager.Instance.AudioSettings, false, false);
			count++;
		}
		if (CanDisplayOnPlatform(SettingsManager.Instance.DisplaySettings))
		{
			InitActions(m_buttons[count].Selectable, SettingsManager.Instance.DisplaySettings, false, true);
			count++;
		}
		if (CanDisplayOnPlatform(QualitySettingsManager.Instance.GeneralSettings))
		{
			InitActions(m_buttons[count].Selectable, QualitySettingsManager.Instance.GeneralSettings, true, true);
			count++;
		}

		RefreshChanges();
	}

	/// <summary> Initialises the actions. </summary>
	/// <param name="a_selectable">	 The selectable. </param>
	/// <param name="a_settingsTypes">	   Type of the settings. </param>
	/// <param name="a_isQuality">		   true if this object is quality. </param>
	/// <param name="a_requiresApply">	   true to requires apply. </param>
	private void InitActions(UISelectable a_selectable, BaseSettings a_settingsTypes, bool a_isQuality, bool a_requiresApply)
	{
		a_selectable.SelectAction = (UISelectable s) =>
		{
			// With a mouse, a click opens the section. With other devices the hover handler below
			// has already opened it, so a click only moves focus into the contents.
			if (InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Mouse) ShowSection(a_settingsTypes, a_isQuality, a_requiresApply);
			SettingsContents.SetFocus();
		};
		a_selectable.OnHoverEvent += (UISelectable a_sel, bool a_over) =>
		{
			if (InputManager.ActiveDeviceClass != InControl.InputDeviceClass.Mouse)
			{
				if (a_over) ShowSection(a_settingsTypes, a_isQuality, a_requiresApply);
			}
		};
	}
	#endregion

	#region General

	/// <summary> Executes the 'show' action on a_show. </summary>
	/// <param name="a_show">	true to show, false to hide. </param>
	protected override void OnShow(bool a_show)
	{
		// Clearing the current section on show makes the first hover redraw even if it is the same
		// section as last time. Hiding writes out any changes that were applied immediately.
		if(a_show) mCurrentSettingsSection = null;
		else SaveAllSettings();
		base.OnShow(a_show);
	}

	/// <summary> Creates the settings button. </summary>
	/// <param name="a_settingsType"> Type of the settings. </param>
	private void CreateSettingsButton(BaseSettings a_settingsType)
	{
		if (CanDisplayOnPlatform(a_settingsType))
		{
			AddButton(a_settingsType.Name, string.Empty, a_settingsType.Icon);
		}
	}

	/// <summary> Query if 'settingsTypes' can display on platform. </summary>
	/// <param name="a_settingsType"> Type of the settings. </param>
	/// <returns>	true if it succeeds, false if it fails. </returns>
	private bool CanDisplayOnPlatform(BaseSettings a_settingsType)
	{
		// The quality button is shown if either the quality general settings or the camera
		// settings are available on this platform.
		if (a_settingsType == QualitySettingsManager.Instance.GeneralSettings)
			return SettingsUtils.IsSettingAvailableOnCurrentPlatform(QualitySettingsManager.Instance.GeneralSettings.GetType()) || SettingsUtils.IsSettingAvailableOnCurrentPlatform(QualitySettingsManager.Instance.CameraSettings.GetType());

		return SettingsUtils.IsSettingAvailableOnCurrentPlatform(a_settingsType.GetType());
	}

	/// <summary> Handles the on clear changes. </summary>
	private void HandleOnClearChanges()
	{
		mSettingsChanged = false;
		mQualityChanged = false;
		RefreshChanges();
	}

	/// <summary> Shows a section. </summary>
	/// <param name="a_settingsType"> Type of the settings. </param>
	/// <param name="a_isQuality">		 true if this object is quality. </param>
	/// <param name="a_requiresApply">	 true to requires apply. </param>
	private void ShowSection(BaseSettings a_settingsType, bool a_isQuality, bool a_requiresApply)
	{
		// Set before the coroutine starts, so repeated hovers while an apply prompt is pending do
		// not queue duplicate redraws.
		if (a_settingsType != mCurrentSettingsSection)
		{
			mCurrentSettingsSection = a_settingsType;
			StartCoroutine(DoShowSection(a_settingsType, a_isQuality, a_requiresApply));
		}
	}

	/// <summary> Executes the show section operation. </summary>
	/// <param name="a_settingsType"> Type of the settings. </param>
	/// <param name="a_isQuality">		 true if this object is quality. </param>
	/// <param name="a_requiresApply">	 true to requires apply. </param>
	/// <returns>	An IEnumerator. </returns>
	private IEnumerator DoShowSection(BaseSettings a_settingsType, bool a_isQuality, bool a_requiresApply)
	{
		// Waits until any pending apply prompt is resolved before redrawing.
		yield return StartCoroutine(OnGridFocus());

		if (a_isQuality)
		{
			SettingsContents.CurrentSettingsMode = PauseMenuSettingsContents.SettingsMode.Quality;
			SettingsContents.DrawQualitySettings(a_settingsType, QualitySettingsChanged, QualityPresetChanged);
			SettingsContents.Position();
			SettingsContents.InitialiseSelection();
			// Records the level index on opening so that undoing all changes can restore this
			// level's defaults; -1 means the quality section has not been opened yet.
			m_startingQualityLevel = QualitySettingsManager.Instance.CurrentQualityLevelIndex;
		}
		else
		{
			SettingsContents.CurrentSettingsMode = PauseMenuSettingsContents.SettingsMode.General;
			SettingsContents.DrawSettings(a_settingsType, SettingsChanged, true, true);
			if (a_settingsType is Fentera.Settings.Models.ControlSettings) SettingsContents.DrawControlSettings(SettingsManager.Instance.ControlSettings);
			if (a_settingsType is Fentera.Settings.Models.GeneralSettings) SettingsContents.DrawGeneralSettings(SettingsManager.Instance.GeneralSettings);
			SettingsContents.Position();
			SettingsContents.InitialiseSelection();
		}

		// Set only after drawing, so a prompt raised in OnGridFocus still uses the previous
		// section's value.
		mRequiresApply = a_requiresApply;
	}

	/// <summary> Executes the control settings changed action. </summary>
	private void SettingsChanged()
	{
		// Sticky: this only ever sets the flag and never clears it.
		REQUIRES_SAVE |= SettingsContents.HaveSettingsChanged;
		mSettingsChanged = SettingsContents.HaveSettingsChanged;
		// Sections that do not require apply take effect at once. While DisableApplyRevert is
		// true, sections that do require apply also take effect at once, and HasChanges marks them
		// for saving on hide.
		if (!mRequiresApply)
		{
			SettingsManager.Instance.ApplyCurrentSettings(true);
			mSettingsChanged = false;
			SettingsContents.RefreshControls();
		}
		else
		{
			if (mSettingsChanged && DisableApplyRevert)
			{
				HasChanges = true;
				SettingsManager.Instance.ApplyCurrentSettings(true);
				mSettingsChanged = false;
				SettingsContents.RefreshControls();
			}

			RefreshChanges();
		}
	}

	/// <summary> Quality settings changed. </summary>
	private void QualitySettingsChanged()
	{
		bool hadChanges = mQualityChanged;
		// While DisableApplyRevert is true, every callback counts as a change.
		mQualityChanged = !DisableApplyRevert ? SettingsContents.HaveSettingsChanged : true;
		if (mQualityChanged)
		{
			QualitySettingsManager.Instance.QualityLevelChanged();
		}
		else if (hadChanges && !mQualityChanged && m_startingQualityLevel != -1)
		{
			// If we now have no changes, because a revert has occured, restore the initial quality levels settings
			QualitySettingsManager.Instance.SetQualityLevelDefaultSettings(QualitySettingsManager.Instance.DefaultQualityLevels[m_startingQualityLevel], false);
		}

		if (mQualityChanged && DisableApplyRevert)
		{
			HasChanges = true;
			// Applied here with false. SaveAllSettings applies again with true before saving.
			QualitySettingsManager.Instance.ApplyCurrentQualitySettings(false);
			mQualityChanged = false;
			SettingsContents.RefreshControls();
		}

		RefreshChanges();
	}

	/// <summary> Quality preset changed. </summary>
	private void QualityPresetChanged()
	{
		mQualityChanged = true;

		if (DisableApplyRevert)
		{
			HasChanges = true;
			QualitySettingsManager.Instance.ApplyCurrentQualitySettings(false);
			mQualityChanged = false;
			SettingsContents.RefreshControls();
		}

		RefreshChanges();
	}

	/// <summary> Change all. </summary>
	private void RefreshChanges()
	{
		// The unsaved changes marker is visible only while unapplied changes remain.
		m_unsavedChangesContainer.gameObject.SetActive(mQualityChanged || mSettingsChanged);
	}

	/// <summary> Executes the back hovered action. </summary>
	/// <param name="a_selectable"> The selectable. </param>
	/// <param name="a_over">		  true to over. </param>
	private void OnBackHovered(UISelectable a_selectable, bool a_over)
	{
		// Only a controller hover clears the contents. The mouse and other devices leave the
		// current section drawn.
		if (InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller)
		{
			if (a_over) StartCoroutine(DoBackHover());
		}
	}

	/// <summary> Executes the 'back hover' operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	private IEnumerator DoBackHover()
	{
		yield return StartCoroutine(OnGridFocus());
		mCurrentSettingsSection = null;
		SettingsContents.ClearContent();
	}
	#endregion

	#region Back
	/// <summary> Executes the 'menu close' operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	public override IEnumerator OnMenuClose()
	{
		yield return StartCoroutine(OnGridFocus());
	}

	/// <summary> Executes the 'back' operation. </summary>
	/// <param name="a_selectable"> The selectable. </param>
	public override void Back(UISelectable a_selectable)
	{
		// When a dialog is shown, CloseMenu runs from its callbacks on both apply and revert.
		// Otherwise the menu closes at once.
		if (!PromptToApplySettings(CloseMenu, CloseMenu))
		{
			CloseMenu();
		}
	}

	/// <summary> Closes the menu. </summary>
	private void CloseMenu()
	{
		mCurrentSettingsSection = null;
		base.Back(null);
	}

	/// <summary> Save all settings. </summary>
	private void SaveAllSettings()
	{
		// HasChanges is static, so changes applied in any instance are saved by whichever instance
		// hides next.
		if (DisableApplyRevert && HasChanges)
		{
			Debug.Log("Saving Settings");
			SettingsManager.Instance.ApplyCurrentSettings(true);
			QualitySettingsManager.Instance.ApplyCurrentQualitySettings(true);
			SettingsUtils.SaveSettings();
			HasChanges = false;
		}
	}

	/// <summary> Executes the grid selectable group 'focus' operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	protected override IEnumerator OnGridFocus()
	{
		// No callbacks are passed; instead the coroutine waits frame by frame until apply or
		// revert clears both flags.
		if (PromptToApplySettings(null, null))
		{
			while (mQualityChanged || mSettingsChanged)
			{
				yield return null;
			}
		}
	}

	/// <summary> Prompt to apply settings. </summary>
	/// <returns>	true if we have to prompt, false if we can carry on. </returns>
	private bool PromptToApplySettings(System.Action OnSave, System.Action OnRevert)
	{
		if (mRequiresApply)
		{
			if (mQualityChanged || mSettingsChanged)
			{
				// Ask player if they would like to apply settings
				Dialogue dialog = Dialogue.Show(m_applyChangesDialog);
				// Option 0 applies, then asks for confirmation. Option 1 reverts without applying.
				dialog.SetOptionAction(0, () =>
				{
					dialog.Close();
					ApplySettings(OnSave, OnRevert, true);
				});
				dialog.SetOptionAction(1, () =>
				{
					dialog.Close();
					RevertSettings(OnRevert, false);
				});
				return true;
			}
		}

		return false;
	}

	/// <summary> Apply settings. </summary>
	/// <param name="a_confirmPrompt">	 (Optional) true to confirm prompt. </param>
	public void ApplySettings(System.Action OnSave, System.Action OnRevert, bool a_confirmPrompt)
	{
		if (mQualityChanged)
		{
			QualitySettingsManager.Instance.ApplyCurrentQualitySettings(false);
		}
		if (mSettingsChanged)
		{
			SettingsManager.Instance.ApplyCurrentSettings(!mRequiresApply);
		}

		if (a_confirmPrompt)
		{
			PromptToConfirmSettings(OnSave, OnRevert);
		}
		else if (OnSave != null) OnSave();
	}

	/// <summary> Prompt to confirm settings. </summary>
	private void PromptToConfirmSettings(System.Action OnSave, System.Action OnRevert)
	{
		// Each confirmation restarts the countdown from the configured time.
		m_countdown = m_revertCountdownTime;
		m_confirmDialogOpen = true;

		m_revertDialogInstance = Dialogue.Show(m_revertChangesDialog);
		m_revertDialogInstance.SetOptionAction(0, () =>
		{
			m_revertDialogInstance.Close();
			// Clearing this flag ends the countdown loop on its next tick.
			m_confirmDialogOpen = false;
			StopCoroutine(DoRevertCountdown(OnRevert));
			RefreshChanges();

			// Make our changes the defualt			
			if (mSettingsChanged) SettingsManager.Instance.SaveAndRecordCurrentSettings();
			if (mQualityChanged) QualitySettingsManager.Instance.SaveAndRecordCurrentSettings();
			SettingsUtils.SaveSettings();

			mSettingsChanged = false;
			mQualityChanged = false;

			SettingsContents.ClearAllChanges();

			if (OnSave != null) OnSave();
		});
		m_revertDialogInstance.SetOptionAction(1, () =>
		{
			m_revertDialogInstance.Close();
			m_confirmDialogOpen = false;
			StopCoroutine(DoRevertCountdown(OnRevert));
			RevertSettings(OnRevert, true);
		});

		StartCoroutine(DoRevertCountdown(OnRevert));
	}

	/// <summary> Revert settings. </summary>
	public void RevertSettings(System.Action OnRevert, bool a_applySettings)
	{
		// The flags choose which managers revert, so they are cleared only afterwards.
		if (mQualityChanged)
		{
			QualitySettingsManager.Instance.RevertToRecordedSettings(a_applySettings);
		}
		if (mSettingsChanged)
		{
			SettingsManager.Instance.RevertToRecordedSettings(a_applySettings);
		}

		mSettingsChanged = false;
		mQualityChanged = false;

		SettingsContents.ClearAllChanges();
		RefreshChanges();
		SettingsContents.RefreshControls();

		if (OnRevert != null) OnRevert();
	}

	/// <summary> Executes the 'revert countdown' operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	private IEnumerator DoRevertCountdown(System.Action OnRevert)
	{
		// Example: a time of 10 shows 9 at once, then down to 0, and reverts after about 10
		// seconds. A time of 0 or less reverts immediately.
		while (m_confirmDialogOpen && m_countdown > 0)
		{
			m_countdown--;
			m_revertDialogInstance.SetText(m_revertDialogInstance.Text, m_countdown);
			// Realtime waits ignore Time.timeScale, so the countdown keeps running while the game
			// is paused.
			yield return new WaitForSecondsRealtime(1.0f);
		}

		// If the player already answered, the dialog is closed and nothing is reverted.
		if (m_confirmDialogOpen && m_countdown <= 0)
		{
			// Apply valued have expired - hide text & revert
			m_confirmDialogOpen = false;
			m_revertDialogInstance.Close();
			RevertSettings(OnRevert, true);
		}
	}
	#endregion
}
