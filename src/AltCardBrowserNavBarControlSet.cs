using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Represents a related set of navbar controls.
/// </summary>
/// <remarks>
/// This class assumes the ability to navigate to the next/previous page.
/// </remarks>
public class AltCardBrowserNavBarControlSet : NavBarControlSet
{
    #region Fields

    [SerializeField]
    private NavBarButton m_leftButton = null;
    [SerializeField]
    private NavBarButton m_rightButton = null;
    [SerializeField]
    private NavBarButton m_bookmarkLeftButton = null;
    [SerializeField]
    private NavBarButton m_bookmarkRightButton = null;

    private NavBarButton[] m_allButtons = null;

    #endregion
    #region Properties

    /// <summary>
    /// Gets the button to navigate to the previous search page.
    /// </summary>
    public NavBarButton PrevPageButton { get { return m_leftButton; } }
    /// <summary>
    /// Gets the button to navigate to the next search page.
    /// </summary>
    public NavBarButton NextPageButton { get { return m_rightButton; } }
    /// <summary>
    /// Gets the button to navigate to the previous bookmark page.
    /// </summary>
    public NavBarButton PrevBookmarkButton { get { return m_bookmarkLeftButton; } }
    /// <summary>
    /// Gets the button to navigate to the next bookmark page.
    /// </summary>
    public NavBarButton NextBookmarkButton { get { return m_bookmarkRightButton; } }

    /// <summary>
    /// Built once on first access and cached, so buttons assigned after that are never included.
    /// Unassigned buttons are skipped; the order is left, right, bookmark left, bookmark right.
    /// </summary>
    private NavBarButton[] AllButtons
    {
        get
        {
            if (m_allButtons == null)
            {
                var list = new List<NavBarButton>();

                if (m_leftButton != null)
                {
                    list.Add(m_leftButton);
                }

                if (m_rightButton != null)
                {
                    list.Add(m_rightButton);
                }

                if (m_bookmarkLeftButton != null)
                {
                    list.Add(m_bookmarkLeftButton);
                }

                if (m_bookmarkRightButton != null)
                {
                    list.Add(m_bookmarkRightButton);
                }

                m_allButtons = list.ToArray();
            }

            return m_allButtons;
        }
    }
    /// <summary>
    /// Gets all the controls on this navagation bar.
    /// </summary>
    public override NavBarControl[] AllControls { get { return AllButtons; } }

    #endregion
    #region Methods

    /// <summary>
    /// Clears all buttons.
    /// </summary>
    public void ClearButtons()
    {
        // Set(null) clears the action, KM flag, alternate input and text, and then refreshes. Each
        // button then hides itself, because a button with no action is not needed.
        foreach (NavBarButton button in AllButtons)
        {
            button.Set(null);
        }
    }

    #endregion
}
