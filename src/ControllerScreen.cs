/*
 * Settings screen that shows device-specific panels and toggles vibration. Refresh runs whenever
 * the screen starts to show and when the controller item is clicked. It activates each panel only
 * when the active InControl device matches both the panel's class and one of its styles, then
 * updates the labels. The vibration item flips a profile integer between 1 and 0, updates its
 * label and saves the profile.
 */
using Fentera.Data;
using InControl;
using System;
using UnityEngine;

public class ControllerScreen : SettingsScreen
{
    /// <summary>
    /// A binding whose Style array is empty never shows its panel.
    /// </summary>
    [Serializable]
    public class PanelBinding
    {
        /// <summary>
        /// The input device class required for this panel to be shown
        /// </summary>
        public InputDeviceClass Class;

        /// <summary>
        /// The input device style required for this panel to be shown
        /// </summary>
        public InputDeviceStyle[] Style;

        /// <summary>
        /// The panel to show/hide
        /// </summary>
        public GameObject Panel;
    }

    [SerializeField]
    private PanelBinding[] m_panelBindings;

    [SerializeField]
    private PauseMenuButton m_controllerItem;

    [SerializeField]
    private UILabel m_controllerLabel;

    [SerializeField]
    private PauseMenuButton m_vibrationItem;

    [SerializeField]
    private UILabel m_vibrationLabel;

    [SerializeField]
    private StringLink m_controllerEnabledString;

    [SerializeField]
    private StringLink m_controllerDisabledString;

    [SerializeField]
    private StringLink m_vibrationEnabledString;

    [SerializeField]
    private StringLink m_vibrationDisabledString;

    protected override void Awake()
    {
        base.Awake();

        // Both items are optional; a click override is installed only when the button is assigned.
        if (m_controllerItem)
        {
            m_controllerItem.OverrideOnClick = (PauseMenuButton s) =>
            {
                OnController();
            };
        }

        if (m_vibrationItem)
        {
            m_vibrationItem.OverrideOnClick = (PauseMenuButton s) =>
            {
                OnVibration();
            };
        }
    }

    public override void OnTransitionStart(Menu a_menu, bool a_showing)
    {
        base.OnTransitionStart(a_menu, a_showing);

        if (a_showing)
        {
            Refresh();
        }
    }   

    public void Refresh()
    {
        InputDevice device = InputManager.ActiveDevice;

        // Each binding is decided on its own, so several panels can show at once if their rules
        // overlap.
        for (int i = 0; i < m_panelBindings.Length; i++)
        {
            PanelBinding binding = m_panelBindings[i];
            bool show = false;

            if (device.DeviceClass == binding.Class)
            {
                // The scan continues after a match; the result is the same as stopping at the
                // first one.
                foreach (InputDeviceStyle style in binding.Style)
                {
                    if (style == device.DeviceStyle)
                    {
                        show = true;
                    }
                }
            }

            binding.Panel.SetActive(show);
        }

        UpdateControllerLabel();
        UpdateVibrationLabel();
    }

    private void OnController()
    {
        Refresh();
    }

    public void UpdateControllerLabel()
    {
        if (m_controllerLabel)
        {
        }
    }

    private void OnVibration()
    {
        KeyData keyData = ProfileManager.Instance.Profile.KeyData;
        // A missing key counts as enabled (default 1). Any stored value other than 1 reads as off
        // and is toggled to 1.
        int vib = keyData.GetInt("VIBRATION", 1);
        keyData.SetInt("VIBRATION", vib == 1 ? 0 : 1);
        UpdateVibrationLabel();

        // The label was already updated from the in-memory key data; the save makes the setting
        // persist in the profile.
        ProfileManager.Instance.SaveAsync(true);
    }

    private void UpdateVibrationLabel()
    {
        int vib = ProfileManager.Instance.Profile.KeyData.GetInt("VIBRATION", 1);
        // Uses the same default of 1 as OnVibration, so a profile with no stored value shows the
        // enabled string.
        UIUtils.SetLabelText(m_vibrationLabel, vib == 1 ? m_vibrationEnabledString : m_vibrationDisabledString, UIManager.StringLibrary);
    }
}
