/*
 * Control set used by the selection navigation bar, holding confirm, cancel, an optional move
 * control and three function buttons. On Awake it adds every control's UISelectable to a
 * UISelectableGroup on the same GameObject, if one exists. It also tags the move control so that
 * the profile-based highlight lookup can find it.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Represents a collection of navagation bar controls related to selection.
/// </summary>
public class SelectionNavBarControlSet : NavBarControlSet
{
    #region Fields

    [SerializeField]
    private NavBarButton m_confirmButton = null;
    [SerializeField]
    private NavBarButton m_cancelButton = null;
    [SerializeField]
    private NavBarSimpleControl m_moveSimpleControl = null;

    [SerializeField]
    private NavBarButton m_f1Button = null;
    [SerializeField]
    private NavBarButton m_f2Button = null;
    [SerializeField]
    private NavBarButton m_f3Button = null;
    #endregion

	#region Properties

    public NavBarButton ConfirmButton { get { return m_confirmButton; } }
    public NavBarButton CancelButton { get { return m_cancelButton; } }
    public NavBarSimpleControl MoveSimpleControl { get { return m_moveSimpleControl; } }

    // First, second and third Functions.
    public NavBarButton F1Button { get { return m_f1Button; } }
    public NavBarButton F2Button { get { return m_f2Button; } }
    public NavBarButton F3Button { get { return m_f3Button; } }

    /// <summary>
    /// Cached on first access. Confirm, cancel and F1-F3 are added even when unassigned, while the
    /// move control is left out when null, so the array has five or six entries.
    /// </summary>
    private NavBarControl[] m_allControls = null;

    /// <summary>
    /// Gets all the controls on this navagation bar.
    /// </summary>
    public override NavBarControl[] AllControls
    {
        get
        {
            if (m_allControls == null)
            {
                var list = new List<NavBarControl>();

                list.Add(ConfirmButton);
                list.Add(CancelButton);
                if (MoveSimpleControl != null)
                {
                    list.Add(m_moveSimpleControl);
                }

                list.Add(F1Button);
                list.Add(F2Button);
                list.Add(F3Button);

                m_allControls = list.ToArray();
            }

            return m_allControls;
        }
    }

    #endregion
    #region Methods

    private void Awake()
    {
        UISelectableGroup group = GetComponent<UISelectableGroup>();
        if (group != null)
        {
            // Get any UISelectable components from navagation controls.
            foreach (NavBarControl control in AllControls)
            {
                UISelectable selectable = control.GetComponent<UISelectable>();
                if(selectable != null)
                {
                    group.Add(selectable);
                }
            }
        }

        if(m_moveSimpleControl != null)
        {
            // This tag is what SetHighlight and the profile key read in Refresh match against, so
            // ToggleNavBarEffect calls for navbar_move reach this control.
            m_moveSimpleControl.Tag = NavBarControl.NavElementTag.navbar_move;
        }
    }

    #endregion
}
