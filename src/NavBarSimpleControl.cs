using UnityEngine;

/// <summary>
/// Represents a control with no behaviour; its visibility is controlled via state.
/// </summary>
public class NavBarSimpleControl : NavBarControl
{
    #region Fields

    [SerializeField]
    private StringLink m_text = null;

    /// <summary>
    /// Defaults to false, so the control hides on its first Refresh until Set(true) is called.
    /// </summary>
    private bool m_isNeeded;

    #endregion
    #region Properties

    /// <summary>
    /// Gets whether this control is needed.
    /// </summary>
    protected override bool IsNeeded
    {
        get
        {
            if (!base.IsNeeded)
            {
                return false;
            }

            return m_isNeeded;
        }
    }

    #endregion
    #region Methods

    protected override void OnEnable()
    {
        base.OnEnable();

        // The current tag is passed back in because SetText always overwrites it; a tag assigned
        // elsewhere survives re-enabling.
        SetText(m_text, null, m_elementTag);
    }

    /// <summary>
    /// Sets whether this control is needed.
    /// </summary>
    /// <param name="a_isNeeded"><b>true</b> when the control is needed; otherwise <b>false</b>.</param>
    public void Set(bool a_isNeeded)
    {
        m_isNeeded = a_isNeeded;
        Refresh();
    }

    #endregion
}
