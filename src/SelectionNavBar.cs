/*
 * Navigation bar driven by a UISelection for one serialized category. It mirrors the hovered
 * selectable and hovered group into its title, confirm and cancel buttons and move control, and
 * routes function-key input to the F1-F3 buttons. Start fetches the selection and subscribes to
 * its hovered, locked and group events before the base Start picks the control set, and OnDestroy
 * unsubscribes. The HoveredObject setter is the one place that rebuilds the contextual controls,
 * and Refresh reruns it with the current value. These controls are written to every control set,
 * not just the active one, so switching input devices shows the same state.
 */
using InControl;

using UnityEngine;

/// <summary>
/// Represents a navbar that has been tweaked to display UI selection information.
/// </summary>
public class SelectionNavBar : NavBar<SelectionNavBarControlSet> 
{
    #region Fields

    /// <summary>
    /// Chooses which shared selection this bar follows; it is read once, in Start.
    /// </summary>
    [SerializeField]
    private SelectionCategory m_selectionCategory = SelectionCategory.Default;

    private UISelection m_selection = null;
    private UISelectableGroup m_group = null;
    private UISelectable m_hoveredObject = null;
    /// <summary>
    /// Unlike m_hoveredObject, this keeps the last non-null hover, so buttons pressed after the
    /// pointer leaves an object still act on that object.
    /// </summary>
    private UISelectable m_lastHoveredObject = null;

    #endregion
    #region Delegates and events

    public delegate void SelectableDelegate(UISelectable a_selectable);

    private SelectableDelegate m_onObjectSelected = null;

    #endregion
    #region Properties

    public UISelectable LastHoveredObject { get { return m_lastHoveredObject; } }

    public SelectableDelegate OnObjectSelected { get { return m_onObjectSelected; } set { m_onObjectSelected = value; } }

    /// <summary>
    /// Gets the hovered object, whose information the <see cref="SelectionNavBar"/> displays.
    /// </summary>
    public UISelectable HoveredObject
    {
        get { return m_hoveredObject; }
        // Steps run in this order: clear confirm, cancel and move; then, if something is hovered,
        // set the title and re-enable only the controls it supports; otherwise reapply the current
        // group so its title shows. OnObjectSelected fires on every assignment, including null and
        // repeated values, and even when no control set is active.
        private set
        {
            m_hoveredObject = value;
            if (m_hoveredObject != null)
            {
                m_lastHoveredObject = m_hoveredObject;
            }

            SelectionNavBarControlSet controlSet = ControlSet;
            if(controlSet != null)
            {
                // Assume no hovered object.
                SetConfirmButton(null);
                SetCancelButton(null);
                SetMoveControl(false);

                if (m_hoveredObject != null)
                {
                    // Set title if there's a hovered object.
                    SetTitle(m_hoveredObject.TitleContextText, m_hoveredObject.ContextStringLibrary, m_hoveredObject.TitleContextParams);

                    // Set confirm button.
                    if(CanShowControl(m_hoveredObject, s => s.HasSelectAction && s.CanSelect))
                    {
                        // The action ignores the selectable that the button passes in and reads
                        // m_hoveredObject at the moment it is invoked, so it acts on whatever is
                        // hovered at press time.
                        NavBarButton.Data data = new NavBarButton.Data() { 
                            Action = s => { UISelection.TrySelect(m_hoveredObject); }, 
                            Text = m_hoveredObject.SelectContextText,
                            StringLibrary = m_hoveredObject.ContextStringLibrary,
                        };

                        SetConfirmButton(data);
                    }

                    // Set cancel button.
                    if (CanShowControl(m_hoveredObject, s => s.HasCancelAction))
                    {
                        NavBarButton.Data data = new NavBarButton.Data()
                        {
                            Action = s => { UISelection.TryCancel(m_hoveredObject); },
                            Text = m_hoveredObject.CancelContextText,
                            StringLibrary = m_hoveredObject.ContextStringLibrary,
                        };

                        SetCancelButton(data);
                    }

                    // Set move control.
                    if (m_hoveredObject.CanMoveFrom)
                    {
                        SetMoveControl(true);
                    }
                }
                else
                {
                    // Refresh title to display any group.
                    Group = Group;
                }
            }

            if (m_onObjectSelected != null)
            {
                m_onObjectSelected(value);
            }
        }
    }

    /// <summary>
    /// Gets or sets the hovered group.
    /// </summary>
    private UISelectableGroup Group
    {
        get { return m_group; }
        // A group title is shown only while nothing is hovered; assigning null leaves the current
        // title unchanged.
        set
        {
            m_group = value;
            if (m_group != null)
            {
                if (HoveredObject == null)
                {
                    SetTitle(m_group.TitleContextText, m_group.ContextStringLibrary, m_group.TitleContextParams);
                }
            }
        }
    }

    /// <summary>
    /// Gets whether this control is needed.
    /// </summary>
    protected override bool IsNeeded
    {
        get
        {
            // This narrows the inherited rule: a title or an active control is not enough on its
            // own, because the selection must also be valid.
            if (!base.IsNeeded)
            {
                return false;
            }

            return m_selection.IsValid;
        }
    }

	#endregion
    #region Methods

    protected override void OnEnable()
    {
        base.OnEnable();

        // Input is listened to only while the bar is enabled, so a disabled bar ignores function
        // keys.
        UIInputManager.OnInputButton += OnInputButton;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UIInputManager.OnInputButton -= OnInputButton;
    }

    protected override void Start()
    {
        // IsNeeded and OnDestroy both read m_selection, so they rely on this assignment having
        // run.
        m_selection = UISelectionManager.GetSelection(m_selectionCategory);
        m_selection.OnHoveredObjectChanged += OnHoveredObjectChanged;
        m_selection.OnObjectLocked += OnObjectLocked;
        m_selection.OnGroupChanged += OnGroupChanged;

        base.Start();
    }

    protected override void OnDestroy()
    {
        m_selection.OnHoveredObjectChanged -= OnHoveredObjectChanged;
        m_selection.OnObjectLocked -= OnObjectLocked;
        m_selection.OnGroupChanged -= OnGroupChanged;

        base.OnDestroy();
    }

    private void OnInputButton(InputButton a_inputButton)
    {
        // Only a showing bar reacts. F1-F3 are each checked independently, so one input bound to
        // several of them triggers each one, all with the last hovered object.
        if (IsVisible)
        {
            SelectionNavBarControlSet controlSet = ControlSet;
            if(controlSet != null)
            {
                NavBarButton f1Button = controlSet.F1Button;
                if(f1Button != null && f1Button.CanPress(a_inputButton))
                {
                   f1Button.OnSelected(LastHoveredObject);
                }
                NavBarButton f2Button = controlSet.F2Button;
                if (f2Button != null && f2Button.CanPress(a_inputButton))
                {
                    f2Button.OnSelected(LastHoveredObject);
                }
                NavBarButton f3Button = controlSet.F3Button;
                if (f3Button != null && f3Button.CanPress(a_inputButton))
                {
                    f3Button.OnSelected(LastHoveredObject);
                }
            }
        }
    }

    private void OnHoveredObjectChanged(UISelection a_selection, UISelectable a_selectable)
    {
        HoveredObject = a_selectable;
    }

    private void OnObjectLocked(UISelection a_selection, UISelectable a_selectable)
    {
        // A lock change can change what CanShowControl allows, so the controls are rebuilt for the
        // same hovered object.
        Refresh();
    }

    private void OnGroupChanged(UISelection a_selection, UISelectableGroup a_group)
    {
        Group = a_group;
    }

    /// <summary>
    /// Refreshes the selection navigation state.
    /// </summary>
    public void Refresh()
    {
        // Assigning the field back through the property reruns the setter's rebuild and fires
        // OnObjectSelected again.
        HoveredObject = m_hoveredObject;
    }

    private void SetButton(NavBarButton a_button, NavBarButton.Data a_data)
    {
        a_button.Set(a_data);
    }

    private void SetConfirmButton(NavBarButton.Data a_data)
    {
        foreach(SelectionNavBarControlSet controlSet in ControlSets)
        {
            SetButton(controlSet.ConfirmButton, a_data);
        }
    }

    private void SetCancelButton(NavBarButton.Data a_data)
    {
        foreach (SelectionNavBarControlSet controlSet in ControlSets)
        {
            SetButton(controlSet.CancelButton, a_data);
        }
    }

    /// <summary>
    /// Sets the visibility of the movement control.
    /// </summary>
    /// <param name="a_active"><b>true</b> to activate; otherwise <b>false</b>.</param>
    public void SetMoveControl(bool a_active)
    {
        foreach (SelectionNavBarControlSet controlSet in ControlSets)
        {
            NavBarSimpleControl control = controlSet.MoveSimpleControl;
            if (control != null)
            {
                control.Set(a_active);
            }
        }
    }

    /// <summary>
    /// Forces AllowKMInput on the supplied data object, so F buttons respond to keyboard/mouse as
    /// well as controller input; null clears the button in every set.
    /// </summary>
    public void SetF1Button(NavBarButton.Data a_data)
    {
        if( a_data != null )
        {
            a_data.AllowKMInput = true;
        }
        foreach(SelectionNavBarControlSet controlSet in ControlSets)
        {
            SetButton( controlSet.F1Button, a_data );
        }
    }

    public void ClearF1Button()
    {
        SetF1Button( null );
    }

    public void SetF2Button(NavBarButton.Data a_data)
    {
        if (a_data != null)
        {
            a_data.AllowKMInput = true;
        }
        foreach (SelectionNavBarControlSet controlSet in ControlSets)
        {
            SetButton(controlSet.F2Button, a_data);
        }
    }

    public void ClearF2Button()
    {
        SetF2Button(null);
    }

    public void SetF3Button(NavBarButton.Data a_data)
    {
        if (a_data != null)
        {
            a_data.AllowKMInput = true;
        }
        foreach (SelectionNavBarControlSet controlSet in ControlSets)
        {
            SetButton(controlSet.F3Button, a_data);
        }
    }

    public void ClearF3Button()
    {
        SetF3Button(null);
    }

    /// <summary>
    /// On a controller, or for a fallthrough selectable, the condition is checked on the hovered
    /// object itself. Otherwise it is checked on that object only if the selection has it locked
    /// and it does not ignore its collider; in every other case it is checked on the group's
    /// fallthrough selectable, and false is returned when there is none. Example: a keyboard user
    /// hovering an unlocked item sees a confirm button only if the group's fallthrough selectable
    /// can select.
    /// </summary>
    private bool CanShowControl(UISelectable a_selectable, System.Func<UISelectable, bool> a_condition)
    {
        if (Fentera.InputManager.ActiveDeviceClass != InputDeviceClass.Controller && !a_selectable.IsFallthrough)
        {
            // Is the object exclusively locked?
            if (a_selectable.Selection.LockedObject == a_selectable && !a_selectable.IgnoreCollider)
            {
                return a_condition(a_selectable);
            }
            else
            {
                // Check fallthrough item (defaults to locked object if not specified).
                UISelectable fallthroughSelectable = a_selectable.Group.FallthroughSelectable;
                return fallthroughSelectable != null && a_condition(fallthroughSelectable);
            }
        }
        else
        {
            return a_condition(a_selectable);
        }
    }

    /// <summary>
    /// Highlights only controls whose tag equals the given element; the confirm, cancel and F3
    /// buttons are not touched.
    /// </summary>
    public void ToggleNavBarEffect(NavBarControl.NavElementTag a_elementId, bool a_show)
    {
        foreach (SelectionNavBarControlSet controlSet in ControlSets)
        {
            // The move control is optional.
            if(controlSet.MoveSimpleControl != null)
            {
                controlSet.MoveSimpleControl.SetHighlight(a_elementId, a_show);
            }

            controlSet.F1Button.SetHighlight(a_elementId, a_show);
            controlSet.F2Button.SetHighlight(a_elementId, a_show);
        }
    }

    #endregion
}
