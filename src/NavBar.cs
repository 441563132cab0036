/*
 * Base for a navigation bar that shows or hides itself through a Transition each frame. Update
 * first raises the button-visibility callback if a change was flagged, then compares IsNeeded
 * against the transition state. The base bar counts as needed only while its title label has
 * non-empty text, and subclasses widen or narrow that rule by overriding IsNeeded. SetTitle writes
 * the label that this check reads, so setting or clearing a title is enough to move the bar in or
 * out.
 */
using UnityEngine;

public abstract class NavBar : MonoBehaviour
{
    [SerializeField]
    private UILabel m_title = null;

    [SerializeField]
    private Transition m_transition = null;

    [SerializeField]
    private bool m_autoHide = true;

    public delegate void ButtonVisibilityDelegate(NavBar a_navBar);

    private ButtonVisibilityDelegate m_onButtonVisibilityChanged = null;
    private bool m_buttonVisibilityChanged = false;
 
    protected Transition Transition { get { return m_transition; } }

    public ButtonVisibilityDelegate OnButtonVisibilityChanged { get { return m_onButtonVisibilityChanged; } set { m_onButtonVisibilityChanged = value; } }

    protected bool IsVisible { get { return m_transition.IsShowing; } }
    protected virtual bool IsNeeded
    {
        get
        {
            // When title is assigned, we are needed.
            if (m_title != null &&
                !string.IsNullOrEmpty(m_title.text))
            {
                return true;
            }

            return false;
        }
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Update()
    {
        if(m_buttonVisibilityChanged && m_onButtonVisibilityChanged != null)
        {
            m_onButtonVisibilityChanged(this);
        }
        // The flag is cleared every frame even when no callback is registered, so a flagged change
        // is reported at most once.
        m_buttonVisibilityChanged = false;

        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        // When we should auto hide, we are showing, and we are no longer needed, hide.
        if (m_autoHide && m_transition.IsShowing && !IsNeeded)
        {
            m_transition.SetAutoHide(false);
        }
        // When we aren't showing, and we are needed, show.
        else if (!m_transition.IsShowing && IsNeeded)
        {
            m_transition.SetAutoShow();
        }
    }

    public void SetTitle(IStringLibraryReader a_reader, StringLibrary a_lib, params object[] a_parameters)
    {
        UIUtils.SetLabelText(m_title, a_reader, a_lib, a_parameters);
    }
}
