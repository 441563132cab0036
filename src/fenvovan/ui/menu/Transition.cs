#region

using UnityEngine;

#endregion

/// <summary>
/// Shows and hides its object through the menu tweens on it (IMenuTween). It is shown while both its menu
/// (SetMenuShow / SetMenuHide, driven by Menu) and its own auto state (SetAutoShow / SetAutoHide, driven by
/// the UI code) want it shown.
/// </summary>
public class Transition : MonoBehaviour
{
    public delegate void TransitionDelegate(Transition a_transition);

    #region SerializedInEditor

    [SerializeField] private bool m_autoShow = true;            // Its own show state, before any menu asks
    [SerializeField] private bool m_menuShow = true;            // Shown by its menu until a menu hides it
    [SerializeField] private bool m_yield = true;               // Should a menu transition wait for this one?
    [SerializeField] private bool m_deactivateOnHide = false;   // Deactivate the object once hidden

    #endregion

    private IMenuTween[] m_tweens;
    private bool m_isShowing;
    private float m_transitionEndTime;

    // Triggered when the object of the transition is enabled
    public TransitionDelegate OnEnabled { get; set; }

    public bool AutoShow { get { return m_autoShow; } }
    public bool MenuShow { get { return m_menuShow; } }
    public bool IsShowing { get { return m_isShowing; } }
    public bool Yield { get { return m_yield; } }
    public bool IsTransitioning { get { return Time.unscaledTime < m_transitionEndTime; } }
    public bool DeactivateOnHide { get { return m_deactivateOnHide; } set { m_deactivateOnHide = value; } }

    private void OnEnable()
    {
        if (OnEnabled != null)
        {
            OnEnabled(this);
        }
    }

    private void Update()
    {
        if (m_deactivateOnHide && !m_isShowing && !IsTransitioning)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows as its menu opens, after the given delay. Returns the time the show takes.
    /// </summary>
    public float SetMenuShow(float a_delay = 0.0f)
    {
        m_menuShow = true;
        return Apply(a_delay, false);
    }

    /// <summary>
    /// Hides as its menu closes. Returns the time the hide takes.
    /// </summary>
    public float SetMenuHide()
    {
        m_menuShow = false;
        return Apply(0.0f, false);
    }

    public void SetAutoShow(float a_delay = 0.0f, bool a_instant = false)
    {
        m_autoShow = true;
        Apply(a_delay, a_instant);
    }

    public void SetAutoHide(bool a_instant = false)
    {
        m_autoShow = false;
        Apply(0.0f, a_instant);
    }

    // Plays the tweens towards the state both owners want; returns how long they take (0 when nothing changes).
    private float Apply(float a_delay, bool a_instant)
    {
        bool show = m_menuShow && m_autoShow;
        if (show == m_isShowing)
        {
            return 0.0f;
        }
        m_isShowing = show;

        if (show && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (m_tweens == null)
        {
            m_tweens = GetComponents<IMenuTween>();
        }

        float duration = 0.0f;
        foreach (IMenuTween tween in m_tweens)
        {
            if (a_instant)
            {
                if (show) tween.SnapShow(); else tween.SnapHide();
            }
            else
            {
                duration = Mathf.Max(duration, show ? tween.Show(a_delay) : tween.Hide());
            }
        }
        m_transitionEndTime = Time.unscaledTime + duration;

        if (!show && m_deactivateOnHide && duration <= 0.0f)
        {
            gameObject.SetActive(false);
        }
        return duration;
    }
}
