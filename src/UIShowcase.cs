/*
 * Shows one equipment or AI item in a left or right panel with a chosen theme, and holds back a
 * continue prompt for a delay. Set picks the theme and panel and clears the other panel. ShowInput
 * stores a callback and starts a timer, and Update counts it down. Select then shows the continue
 * button and locks UI selection onto the group, whose select action runs the callback once.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentera.Settings;

public class UIShowcase : MonoBehaviour
{
    [SerializeField]
    private float m_inputDelay = 1.5f;

    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    [SerializeField]
    private UIShowcasePanel m_leftPanel;

    [SerializeField]
    private UIShowcasePanel m_rightPanel;

    [SerializeField]
    private UILabel m_hintText;

    [SerializeField]
    private InputHintButton m_continue;

    [SerializeField]
    private ShowcaseTheme m_defaultTheme;

    [SerializeField]
    private ShowcaseTheme m_equipmentTheme;

    [SerializeField]
    private CreatureThemeBinding[] m_creatureThemeBindings;

    /// <summary>
    /// Seconds left before Select runs; zero or less means no countdown is pending.
    /// </summary>
    private float m_inputDelayTimer;
    private float m_hintEndTime;
    private System.Action m_callback;

    [System.Serializable]
    public class CreatureThemeBinding
    {
        public CreatureType CreatureType;
        public ShowcaseTheme Theme;
    }

    IEnumerable<UIShowcasePanel> AllPanels
    {
        get
        {
            yield return m_leftPanel;
            yield return m_rightPanel;
        }
    }

    private void Awake() {
        HideInput();
        Fentera.InputManager.OnInputDeviceClassChanged += OnInputChanged;
    }

	private void Start()
	{
        m_selectableGroup.SelectAction = OnSelected;
	}

    private void Update() {
        if (m_inputDelayTimer > 0f) {
            m_inputDelayTimer -= Time.deltaTime;
            // Select runs on the frame the timer reaches zero, and only once, since the timer is
            // no longer above zero afterwards.
            if (m_inputDelayTimer <= 0f) {
                Select();
            }
        }
    }

    private void OnDisable() {
        HideInput();
    }

    private void OnDestroy() {
        Fentera.InputManager.OnInputDeviceClassChanged -= OnInputChanged;
    }

    public void Set(IShowcaseable a_showcaseable) {
        UIShowcasePanel showcasePanel = null;
        ShowcaseTheme showcaseTheme = m_defaultTheme;
        // Items that are neither equipment nor AI keep the Default position, which matches neither
        // panel, so both panels are cleared.
        ShowcaseTheme.ShowcasePanelPosition position = ShowcaseTheme.ShowcasePanelPosition.Default;

        // Update the display for equipment
        EquipmentCard equipmentCard = a_showcaseable as EquipmentCard;
        // Equipment goes left with the equipment theme unless its own theme asks for the right.
        if (equipmentCard != null) {
            position = ShowcaseTheme.ShowcasePanelPosition.Left;
            showcaseTheme = m_equipmentTheme;
            if (equipmentCard.ShowcaseTheme != null && equipmentCard.ShowcaseTheme.PanelPosition == ShowcaseTheme.ShowcasePanelPosition.Right) {
                position = ShowcaseTheme.ShowcasePanelPosition.Right;
            }
        }

        // Update the display for ai
        AIRef ai_reference = a_showcaseable as AIRef;
        if (ai_reference != null) {
            // Select the showcase position
            position = ShowcaseTheme.ShowcasePanelPosition.Right;

            // The first binding whose creature type matches supplies the theme and lets the AI's
            // own theme move it left. With no match, the AI shows on the right with the default
            // theme.
            for (int i = 0; i < m_creatureThemeBindings.Length; i++) {
                CreatureThemeBinding binding = m_creatureThemeBindings[i];
                if (ai_reference.CreatureRef.CreatureType == binding.CreatureType) {
                    showcaseTheme = binding.Theme;

                    if (ai_reference.ShowcaseTheme != null && ai_reference.ShowcaseTheme.PanelPosition == ShowcaseTheme.ShowcasePanelPosition.Left) {
                        position = ShowcaseTheme.ShowcasePanelPosition.Left;
                    }
                    break;
                }
            }
        }

        // Get the panel to use
        if (position == ShowcaseTheme.ShowcasePanelPosition.Left) {
            showcasePanel = m_leftPanel;
        } else if (position == ShowcaseTheme.ShowcasePanelPosition.Right) {
            showcasePanel = m_rightPanel;
        }

        // Every panel but the chosen one gets null, which hides it.
        foreach (UIShowcasePanel panel in AllPanels) {
            if (panel == showcasePanel) {
                panel.Set(a_showcaseable, showcaseTheme);
            }
            else {
                panel.Set(null, null);
            }
        }
    }

    public void ShowInput(System.Action a_callback) {
        m_callback = a_callback;
        m_inputDelayTimer = m_inputDelay;
        // HideInput runs after the timer is set, so the continue button stays hidden until the
        // delay ends. With a delay of zero or less, Update never calls Select.
        HideInput();
        m_continue.UpdateDisplay(Fentera.InputManager.ActiveDeviceClass);
    }

    public void HideInput() {
        m_continue.gameObject.SetActive(false);
        m_hintText.gameObject.SetActive(false);
    }

    private void Select() {
        m_continue.gameObject.SetActive(true);
        // Unlocks the group before selecting it, then locks both the group and its hovered object.
        UISelection.UnlockGroup(m_selectableGroup);
        UISelection.TrySetGroup(m_selectableGroup, true);
        UISelection.LockGroup(m_selectableGroup, null);
        UISelection.LockHoveredObject(m_selectableGroup);
    }

    private void OnSelected(UISelectable a_selectable) {
        if (m_callback != null) {
            m_callback();
            // Clearing the callback after it runs means repeated selections invoke it only once
            // per ShowInput.
            m_callback = null;
        }
    }

    private void OnInputChanged(InControl.InputDeviceClass a_deviceClass) {
        m_continue.UpdateDisplay(a_deviceClass);
    }

    public void ResetShowcase() {
        // Snaps every menu tween on this object hidden, then makes the UIPanel re-anchor and
        // refresh.
        IMenuTween[] menuTweens = GetComponents<IMenuTween>();
        foreach (IMenuTween tween in menuTweens) {
            tween.SnapHide();   
        }

        UIPanel panel = GetComponent<UIPanel>();
        panel.SetDirty();
        panel.ResetAndUpdateAnchors();
        panel.Refresh();
    }
}
