using UnityEngine;

/// <summary>
/// Shows and hides a UI element over a duration. The element shows while both its menu and its own (auto) state want it shown;
/// each change answers the time it takes, and a hidden element may be deactivated once hidden.
/// </summary>
public class Transition : MonoBehaviour
{
    public delegate void TransitionDelegate(Transition a_transition);

    [SerializeField]
    private float m_duration = 0.25f;

    [SerializeField]
    private bool m_yield = true;

    [SerializeField]
    private bool m_deactivateOnHide;

    [SerializeField]
    private bool m_autoShow = true;

    private bool m_menuShow = true;
    private bool m_isShowing = true;
    private float m_timeLeft;

    public event TransitionDelegate OnEnabled;

    // Whether the menus wait for this transition
    public bool Yield { get { return m_yield; } }

    public bool DeactivateOnHide
    {
        get { return m_deactivateOnHide; }
        set { m_deactivateOnHide = value; }
    }

    public bool AutoShow { get { return m_autoShow; } }
    public bool MenuShow { get { return m_menuShow; } }
    public bool IsShowing { get { return m_isShowing; } }
    public bool IsTransitioning { get { return m_timeLeft > 0.0f; } }

    public float SetMenuShow(float a_delay = 0.0f)
    {
        m_menuShow = true;
        return Refresh(a_delay, false);
    }

    public float SetMenuHide()
    {
        m_menuShow = false;
        // Hiding never takes a delay; it starts at once.
        return Refresh(0.0f, false);
    }

    public float SetAutoShow(float a_delay = 0.0f, bool a_instant = false)
    {
        m_autoShow = true;
        return Refresh(a_delay, a_instant);
    }

    public float SetAutoHide(bool a_instant = false)
    {
        m_autoShow = false;
        return Refresh(0.0f, a_instant);
    }

    // Starts showing or hiding when the wanted state changes; answers the time until it is done
    private float Refresh(float a_delay, bool a_instant)
    {
        // The element shows only while both the menu and the auto state want it shown. Either one
        // alone can hide it.
        bool show = m_menuShow && m_autoShow;
        // When the wanted state is unchanged, the current remaining time is returned and the timer
        // is not restarted.
        if (show == m_isShowing)
        {
            return m_timeLeft;
        }

        m_isShowing = show;
        // The object is activated before the timer is set, because Update only runs on an active
        // object. Setting m_isShowing first means OnEnabled handlers already see IsShowing as
        // true.
        if (show && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // For example, a 0.5 delay with a 0.25 duration gives 0.75 seconds. An instant change
        // ignores both the delay and the duration.
        m_timeLeft = a_instant ? 0.0f : a_delay + m_duration;
        // A zero total, for example a zero duration with no delay, completes at once instead of
        // waiting for Update.
        if (m_timeLeft <= 0.0f)
        {
            Complete();
        }
        return m_timeLeft;
    }

    private void Update()
    {
        if (m_timeLeft > 0.0f)
        {
            // Unscaled time keeps transitions running while the time scale is 0.
            m_timeLeft -= Time.unscaledDeltaTime;
            if (m_timeLeft <= 0.0f)
            {
                // Clamped to zero so IsTransitioning turns false and the remaining time never goes
                // negative.
                m_timeLeft = 0.0f;
                Complete();
            }
        }
    }

    private void Complete()
    {
        // Deactivation happens only if the element is still hidden when the timer ends. A show
        // that arrives during a hide keeps the element active.
        if (!m_isShowing && m_deactivateOnHide)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        if (OnEnabled != null)
        {
            // This fires on every enable, including the SetActive(true) call in Refresh.
            OnEnabled(this);
        }
    }
}
