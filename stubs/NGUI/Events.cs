// Stand-in for NGUI's events: EventDelegate, UICamera (hover dispatch to the object under the pointer),
// UIButtonColor and UIButton (state colours, onClick), UIProgressBar and UISlider (value, onChange).
// Nothing is ray-cast: the object under the pointer is UICamera.RayHitObject, as the caller sets it.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback m_callback;

    public EventDelegate(Callback a_callback)
    {
        m_callback = a_callback;
    }

    public bool Execute()
    {
        if (m_callback == null) return false;
        m_callback();
        return true;
    }

    // Runs each delegate of the list; a delegate may change the list while it runs.
    public static void Execute(List<EventDelegate> a_list)
    {
        if (a_list == null) return;
        foreach (EventDelegate del in a_list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> a_list, Callback a_callback)
    {
        foreach (EventDelegate del in a_list)
        {
            if (del.m_callback == a_callback) return del;
        }
        EventDelegate added = new EventDelegate(a_callback);
        a_list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> a_list, Callback a_callback)
    {
        return a_list.RemoveAll(del => del.m_callback == a_callback) > 0;
    }
}

public class UICamera : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject a_go, bool a_state);

    public static BoolDelegate onHover;

    // The object under the pointer: NGUI finds it by ray-cast; here the caller sets it.
    public static GameObject RayHitObject { get; set; }

    // Set after a click: the next change of the object under the pointer sends no hover.
    public static bool ignoreHover;

    static readonly List<UICamera> s_list = new List<UICamera>();
    static GameObject s_hovered;

    Camera m_camera;

    public Camera cachedCamera
    {
        get { if (m_camera == null) m_camera = GetComponent<Camera>(); return m_camera; }
    }

    public static Camera mainCamera
    {
        get { return s_list.Count > 0 ? s_list[0].cachedCamera : null; }
    }

    // Forgets the hover state and its listeners; the enabled cameras stay.
    public static void StaticReset()
    {
        onHover = null;
        RayHitObject = null;
        ignoreHover = false;
        s_hovered = null;
    }

    protected virtual void OnEnable()
    {
        s_list.Add(this);
    }

    protected virtual void OnDisable()
    {
        s_list.Remove(this);
    }

    // The first camera sends OnHover to the objects the pointer leaves and enters.
    protected virtual void Update()
    {
        if (s_list.Count == 0 || s_list[0] != this) return;
        GameObject hit = RayHitObject;
        if (hit == s_hovered) return;
        GameObject last = s_hovered;
        s_hovered = hit;
        if (ignoreHover)
        {
            ignoreHover = false;
            return;
        }
        if (last != null) Notify(last, false);
        if (hit != null) Notify(hit, true);
    }

    static void Notify(GameObject a_go, bool a_over)
    {
        if (onHover != null) onHover(a_go, a_over);
        a_go.SendMessage("OnHover", a_over, SendMessageOptions.DontRequireReceiver);
    }
}

// Tints a target widget by state: normal (its colour when first seen), hover, pressed, disabled.
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(0.9f, 0.9f, 1f, 1f);
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    State m_state = State.Normal;
    Color m_defaultColour;
    bool m_initDone;

    public State state
    {
        get { return m_state; }
        set { SetState(value, false); }
    }

    public Color defaultColor
    {
        get { Init(); return m_defaultColour; }
        set { Init(); m_defaultColour = value; }
    }

    protected virtual void Awake()
    {
        Init();
    }

    void Init()
    {
        if (m_initDone) return;
        m_initDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        m_defaultColour = widget != null ? widget.color : Color.white;
    }

    public void SetState(State a_state, bool a_instant)
    {
        m_state = a_state;
        UpdateColor(a_instant);
    }

    public void UpdateColor(bool a_instant)
    {
        Init();
        Color colour = m_state == State.Hover ? hover : m_state == State.Pressed ? pressed : m_state == State.Disabled ? disabledColor : m_defaultColour;
        TweenColor.Begin(tweenTarget, a_instant ? 0f : duration, colour);
    }

    protected virtual void OnHover(bool a_isOver)
    {
        if (m_state != State.Disabled) SetState(a_isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool a_isPressed)
    {
        if (m_state != State.Disabled) SetState(a_isPressed ? State.Pressed : State.Hover, false);
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled && state != State.Disabled; }
        set
        {
            if (!value) SetState(State.Disabled, false);
            else if (state == State.Disabled) SetState(State.Normal, false);
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public System.Action onPressed;

    [SerializeField] float m_value = 1f;

    // 0..1; a change runs onChange.
    public float value
    {
        get { return m_value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == m_value) return;
            m_value = clamped;
            EventDelegate.Execute(onChange);
        }
    }

    protected virtual void OnPress(bool a_isPressed)
    {
        if (a_isPressed && onPressed != null) onPressed();
    }
}

public class UISlider : UIProgressBar
{
    // A pad's or stick's push along the slider moves its value by the push.
    public void OnPan(Vector2 a_delta)
    {
        if (enabled) value += a_delta.x;
    }

    // The arrow keys move the value a tenth of the way.
    protected virtual void OnKey(KeyCode a_key)
    {
        if (!enabled) return;
        if (a_key == KeyCode.LeftArrow) value -= 0.1f;
        else if (a_key == KeyCode.RightArrow) value += 0.1f;
    }
}
