using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Represents a button on the navigation bar.
/// </summary>
public class NavBarButton : NavBarControl
{
    #region Fields

    /// <summary>
    /// InputButton.Count means "unset" throughout this class.
    /// </summary>
    [SerializeField]
    private InputButton m_inputButton = InputButton.Count;

    private System.Action<UISelectable> m_action = null;

    private UISelectable m_selectable = null;

    private InputButton m_alternateInputButton = InputButton.Count;

    private bool m_allowKMInput = false;

    #endregion
    #region Nested Types

    /// <summary>
    /// Represent the data structure for a <see cref="NavBarButton"/>.
    /// </summary>
    public class Data
    {
        public System.Action<UISelectable> Action;
        public IStringLibraryReader Text;
        public bool AllowKMInput;
        public StringLibrary StringLibrary;
        public NavElementTag Element;
        public InputButton AlternateInputButton = InputButton.Count;
    }

    #endregion
    #region Accessors

    /// <summary>
    /// Gets the action for the button.
    /// </summary>
    public System.Action<UISelectable> Action { get { return m_action; } }

    protected bool AllowKMInput { get { return m_allowKMInput; } }

    /// <summary>
    /// Gets the input button currently used by this button.
    /// </summary>
    protected InputButton CurrentInputButton
    {
        // An alternate input, when set, replaces the serialized one for display purposes.
        get
        {
            // Alternate input button is used if set.
            if (m_alternateInputButton != InputButton.Count)
            {
                return m_alternateInputButton;
            }

            // The selected input.
            return m_inputButton;
        }
    }

    /// <summary>
    /// Alternate first, then the serialized input, so CanPress accepts either. With no alternate,
    /// only the serialized input is yielded.
    /// </summary>
    private IEnumerable<InputButton> AllInputButtons
    {
        get
        {
            // All functions.
            if (m_alternateInputButton != InputButton.Count)
            {
                yield return m_alternateInputButton;
            }

            yield return m_inputButton;
        }
    }

    /// <summary>
    /// Gets whether this control is needed.
    /// </summary>
    protected override bool IsNeeded
    {
        // A button is needed only while it has an action, so clearing the action hides it on the
        // next Refresh.
        get
        {
            if (!base.IsNeeded)
            {
                return false;
            }

            return Action != null;
        }
    }

    #endregion
    #region Methods

    protected override void Awake()
    {
        base.Awake();

        m_selectable = GetComponent<UISelectable>();
    }

    /// <summary>
    /// The handler is hooked in Start, after Awake has looked up the UISelectable on the same
    /// object.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (m_selectable != null)
        {
            m_selectable.SelectAction = OnSelected;
        }
    }

    /// <summary>
    /// Sets the button's data.
    /// </summary>
    /// <param name="a_data">The button's data.</param>
    public void Set(Data a_data)
    {
        // Null resets every field to its default, including the element tag through SetText. Both
        // paths end in Refresh, which shows or hides the button from its new action.
        if (a_data != null)
        {
            // Set action.
            m_action = a_data.Action;
            m_allowKMInput = a_data.AllowKMInput;
            m_alternateInputButton = a_data.AlternateInputButton;

            SetText(a_data.Text, a_data.StringLibrary, a_data.Element);
        }
        else
        {
            // Clear.
            m_action = null;
            m_allowKMInput = false;
            m_alternateInputButton = InputButton.Count;

            SetText(null, null);
        }

        // Refresh state.
        Refresh();
    }

    /// <summary>
    /// Pressing a highlighted button clears that tag's highlight. The selection group is cleared
    /// before the action runs.
    /// </summary>
    public void OnSelected(UISelectable a_selectable)
    {
        //Checking the original element of the button to prevent the clearing of a highlighted element in some cases.
        if (m_elementTag != NavElementTag.none && IsNavButtonHighlighted(m_elementTag))
        {
            UI2D.Instance.HighlightNavBarElement(m_elementTag, false);
        }

        if (m_selectable != null)
        {
            UISelection.TryClearGroup(m_selectable);
        }

        if (m_action != null)
        {
            UISelectable selectable = a_selectable;

            // Under a SelectionNavBar, the argument is replaced by the bar's last hovered object,
            // even when that is null.
            SelectionNavBar parent = Parent as SelectionNavBar;
            if (parent != null)
            {
                selectable = parent.LastHoveredObject;
            }

            m_action(selectable);
        }
    }

    /// <summary>
    /// Attempts to press the button.
    /// </summary>
    /// <param name="a_inputButton">The input button.</param>
    /// <returns><b>true</b> when the button can be pressed; otherwise <b>false</b>.</returns>
    public bool CanPress(InputButton a_inputButton)
    {
        // Only controller actions are allowed, or KM/Contoller actions are allowed.
        if (Fentera.InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller || m_allowKMInput)
        {
            // Find any matching input.
            foreach (InputButton inputButton in AllInputButtons)
            {
                // Input matches only when the active device is a controller or the button allows
                // keyboard/mouse input.
                if (inputButton == a_inputButton)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion
}
