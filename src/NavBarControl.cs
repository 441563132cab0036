using System;

using UnityEngine;

/// <summary>
/// Represents a button on the nav bar.
/// </summary>
public abstract class NavBarControl : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private UILabel m_label = null;

    private NavBar m_parent = null;
    #endregion
    #region Enums

    /// <summary>
    /// Enumerates possible text identifiers.
    /// </summary>
    public enum NavElementTag
    {
        none,
        navbar_campfire,
        navbar_inventory,
        navbar_move,
        navbar_dbcontinue,
        navbar_dbstart,
        navbar_twitchvote,
    };
    #endregion
    #region Fields
    
    protected NavElementTag m_elementTag = NavElementTag.none;
    /// <summary>
    /// Starts true, so the first Refresh can hide an unneeded control but never calls Show; a
    /// needed control relies on already being active.
    /// </summary>
    private bool m_wasNeeded = true;

    /// <summary>
    /// Indexed by (int)tag, which holds only while members keep the default 0..n-1 values. Renaming
    /// a member changes the profile key it reads.
    /// </summary>
    private static readonly string[] s_cachedNavElementTagNames = Enum.GetNames(typeof(NavElementTag));
    #endregion
    #region Properties

    /// <summary>
    /// Gets whether this control is needed.
    /// </summary>
    protected virtual bool IsNeeded { get { return true; } }
    /// <summary>
    /// Gets or sets the tag element for string formatting purposes for the text fields.
    /// </summary>
    public NavElementTag Tag
    {
        get { return m_elementTag; }
        set { m_elementTag = value; }
    }
    /// <summary>
    /// Gets or sets the parent navagation bar.
    /// </summary>
    public NavBar Parent
    {
        get { return m_parent; }
        set { m_parent = value; }
    }

    #endregion
    #region Methods

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnRefresh()
    {
    }

    /// <summary>
    /// Refreshes the control and its state and visibility.
    /// </summary>
    public void Refresh()
    {
        // Check visibility transition.
        if (!m_wasNeeded && IsNeeded)
        {
            // Show.
            m_wasNeeded = true;
            // Show and Hide run only when IsNeeded changes, so a control activated or deactivated
            // elsewhere is not corrected here.
            Show();
        }
        else if (m_wasNeeded && !IsNeeded)
        {
            // Hide.
            m_wasNeeded = false;
            Hide();
        }

        // Check highlight effect.
        ToggleHighlight(IsNavButtonHighlighted(m_elementTag));

        // Call any sub-refresh.
        OnRefresh();
    }

    /// <summary>
    /// The element tag is replaced on every call, so omitting a_element resets it to none.
    /// </summary>
    public void SetText(IStringLibraryReader a_text, StringLibrary a_stringLibrary = null, NavElementTag a_element = NavElementTag.none)
    {
        if (m_label != null)
        {
            UIUtils.SetLabelText(m_label, a_text, a_stringLibrary);
        }

        SetElement(a_element);
    }

    private void SetElement(NavElementTag a_elementType)
    {
        m_elementTag = a_elementType;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts only when the tag matches, so one call can target a single control among many.
    /// </summary>
    public void SetHighlight(NavElementTag a_elementType, bool a_value)
    {
        if (m_elementTag == a_elementType)
        {
            ToggleHighlight(a_value);
        }
    }

    /// <summary>
    /// A control counts as highlighted when the profile stores 1 under the tag's name. Without a
    /// profile or key data it is never highlighted.
    /// </summary>
    protected bool IsNavButtonHighlighted(NavElementTag a_elementType)
    {
        if (ProfileManager.Instance != null
            && ProfileManager.Instance.Profile != null
            && ProfileManager.Instance.Profile.KeyData != null)
        {
            var keyData = ProfileManager.Instance.Profile.KeyData;

            //cached enum tag names to reduce garbage - don't change the enum order or do it appropriatly if you do alter it
            return keyData.GetInt(s_cachedNavElementTagNames[(int)a_elementType], 0) == 1;
        }

        return false;
    }

    /// <summary>
    /// Does nothing on objects without a UIEffectToggle; the component is looked up on each call.
    /// </summary>
    public void ToggleHighlight(bool a_show)
    {
        var scaleEffect = GetComponent<UIEffectToggle>();

        if (scaleEffect != null)
        {
            scaleEffect.ToggleEffect(a_show);
        }
    }

    #endregion
}
