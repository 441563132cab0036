/*
 * Scrolls the credits vertically, combining a delayed auto-scroll with manual scrolling from the
 * right stick of the active InControl device. Hovering the selectable or a card, or enabling with
 * neither assigned, starts a timer of AutoScrollDelay; when it runs out, Update switches
 * auto-scroll on. Each frame Update picks a delta, finds the top of the clip area after the move
 * and stops at the bottom. When an auto-scroll reaches the bottom it ends and OnAutoScrollComplete
 * fires. The movement goes to the contents transform or to the scroll view, as set by
 * ScrollContents.
 */
using Fentera;
using InControl;
using UnityEngine;

public class CreditsControls : MonoBehaviour
{
    [SerializeField]
    private Transform m_contents;

    [SerializeField]
    private Constrain m_constrain;

    [SerializeField]
    private UISelectable m_selectable;

    [SerializeField]
    private CardContainer m_cardContainer;

    [SerializeField]
    private UIScrollView m_scrollView;

    [SerializeField]
    private float m_autoScrollSpeed;

    [SerializeField]
    private float m_scrollSpeed;

    [SerializeField]
    private float m_autoScrollDelay;
    public float AutoScrollDelay { get { return m_autoScrollDelay; } }


    private float m_timer;
    private bool m_autoScroll;

    private Vector2 m_initialOffset;

    public delegate void OnAutoScrollCompleteHandler();
    private OnAutoScrollCompleteHandler m_onAutoScrollComplete;
    public OnAutoScrollCompleteHandler OnAutoScrollComplete
    {
        get
        {
            return m_onAutoScrollComplete;
        }
        set
        {
            m_onAutoScrollComplete = value;
        }
    }

    private bool m_scrollContents;
    private bool m_allowManualScrolling = true;
    public bool AllowManualScrolling
    {
        set
        {
            m_allowManualScrolling = value;
        }
    }
    public bool ScrollContents
    {
        set
        {
            m_scrollContents = value;
        }
    }

    private void Awake()
    {
        // Only one hover source is hooked: the selectable if assigned, otherwise the card
        // container.
        if (m_selectable != null)
        {
            m_selectable.OnHoverEvent += OnSelected;
        }
        else if (m_cardContainer != null)
        {
            m_cardContainer.OnCardHoveredEvent += OnCardSelected;
        }

        if (m_scrollView.verticalScrollBar != null)
        {
            m_scrollView.verticalScrollBar.onPressed += OnScrollBarPressed;
        }
    }

    private void Start()
    {
        // Captured once, in Start; the top-of-area calculation in Update is relative to this
        // position.
        m_initialOffset = m_scrollView.panel.transform.localPosition;
    }

    private void OnEnable()
    {
        m_autoScroll = false;
        // Each enable stops any auto-scroll and returns the view to its start. The timer is not
        // reset here, so a pending countdown carries on.
        m_scrollView.ResetPosition();

        if (m_selectable == null && m_cardContainer == null)
        {
            OnSelected(null, true);
        }
    }

    public void ResetScrollView()
    {
        if (m_scrollView != null)
        {
            m_scrollView.ResetPosition();
        }
    }

    private void Update()
    {
        // Counts the delay down by RealTime.deltaTime. The switch happens on the first frame below
        // zero and only once, since the timer then stays negative. For example, a delay of 2 with
        // 0.3 steps gives 1.7, 1.4, 1.1, 0.8, 0.5, 0.2 and then -0.1, so auto-scroll starts on the
        // seventh frame.
        if (m_timer > 0f)
        {
            m_timer -= RealTime.deltaTime;
            if (m_timer < 0f)
            {
                m_autoScroll = true;
            }
        }

        float delta = 0f;

        if (m_autoScroll)
        {
            delta = m_autoScrollSpeed;
        }

        InputDevice device = InControl.InputManager.ActiveDevice;

        if (m_allowManualScrolling && device != null)
        {
            float y = device.RightStick.Y;
            // Any nonzero stick input replaces the auto delta and cancels auto-scroll. Stick up
            // (positive y) gives a negative delta. Auto-scroll restarts only after another hover
            // resets the timer.
            if (y != 0f)
            {
                delta = -(m_scrollSpeed * y);

                if (m_autoScroll)
                {
                    m_autoScroll = false;
                }
            }
        }

        bool reachedBottom = false;

        Vector2 clipOffset = Vector2.zero;
        // In Inside mode the clip height minus the vertical softness is subtracted, so the end
        // test follows the bottom edge of the clip area.
        if (m_constrain == Constrain.Inside)
        {
            clipOffset.y = m_scrollView.panel.baseClipRegion.w - m_scrollView.panel.clipSoftness.y;
        }

        // Position of the clip area in content terms after this frame's delta; used only for the
        // end test.
        Vector2 top = m_scrollView.panel.clipOffset + m_initialOffset + m_scrollView.panel.clipSoftness - clipOffset;
        top.y -= delta;

        if (m_constrain == Constrain.Inside)
        {
            // The bottom is reached when the offset's size reaches the content height, or in
            // Inside mode also when clipOffset.y + top.y turns positive.
            if (Mathf.Abs(top.y) >= m_scrollView.bounds.size.y || clipOffset.y + top.y > 0f)
            {
                reachedBottom = true;
            }
        }
        else
        {
            if (Mathf.Abs(top.y) >= m_scrollView.bounds.size.y)
            {
                reachedBottom = true;
            }
        }

        if (!reachedBottom)
        {
            // Scales the per-frame speed to unscaled time against a 60 fps baseline; a speed of 2
            // at 30 fps (0.0333 s) moves about 2 × 0.0333 × 60 = 4 units.
            delta *= Time.unscaledDeltaTime * 60f;
            if (m_scrollContents)
            {
                m_contents.transform.Translate(new Vector3(0f, delta, 0));
            }
            else
            {
                m_scrollView.MoveRelative(Vector3.up * delta);
            }
        }
        else
        {
            // At the bottom nothing moves this frame, not even manual input. The auto-scroll
            // completes only once, because the flag is cleared before the callback.
            if (m_autoScroll)
            {
                m_autoScroll = false;
                if (m_onAutoScrollComplete != null)
                {
                    m_onAutoScrollComplete();
                }
            }
        }
    }

    private void OnSelected(UISelectable a_selectable, bool a_selected)
    {
        if (a_selected)
        {
            m_timer = m_autoScrollDelay;
        }
    }

    private void OnCardSelected(CardContainer a_container, Card a_card, bool a_selected)
    {
        OnSelected(a_card.Selectable, a_selected);
    }

    /// <summary>
    /// Pressing the scroll bar cancels auto-scroll without restarting the timer.
    /// </summary>
    private void OnScrollBarPressed()
    {
        m_autoScroll = false;
    }

    private enum Constrain
    {
        Inside,
        Outside
    };
}
