// Stand-in for NGUI's tweens: UITweener and the tweens the game uses (TweenColor, TweenAlpha, TweenPosition,
// TweenWidth), and UIPlayTween. An enabled tween advances by the frame loop's Time.deltaTime after its delay,
// linearly over its duration, sets its value, and at the end of a Once tween disables itself and runs its
// onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float m_factor;
    float m_direction = 1f;
    float m_delayLeft = -1f;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool a_forward)
    {
        m_direction = a_forward ? 1f : -1f;
        if (m_delayLeft < 0f) m_delayLeft = delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        m_factor = m_direction < 0f ? 1f : 0f;
        m_delayLeft = delay;
        Sample(m_factor, false);
    }

    public void SetOnFinished(EventDelegate.Callback a_callback)
    {
        onFinished.Clear();
        EventDelegate.Add(onFinished, a_callback);
    }

    public void Sample(float a_factor, bool a_isFinished)
    {
        OnUpdate(Mathf.Clamp01(a_factor), a_isFinished);
    }

    protected abstract void OnUpdate(float a_factor, bool a_isFinished);

    protected virtual void Update()
    {
        // Scaled game time drives the tween here, where NGUI's tweens by default ignore the time
        // scale and use real time.
        float delta = Time.deltaTime;
        if (m_delayLeft < 0f) m_delayLeft = delay;
        if (m_delayLeft > 0f)
        {
            m_delayLeft -= delta;
            if (m_delayLeft > 0f) return;
            delta = -m_delayLeft;
            m_delayLeft = 0f;
        }

        m_factor += (duration > 0f ? delta / duration : 1f) * m_direction;
        if (style == Style.Loop)
        {
            m_factor -= Mathf.Floor(m_factor);
        }
        else if (style == Style.PingPong && (m_factor > 1f || m_factor < 0f))
        {
            m_factor = m_factor > 1f ? 2f - m_factor : -m_factor;
            m_direction = -m_direction;
        }

        if (style == Style.Once && (m_factor >= 1f || m_factor <= 0f))
        {
            m_factor = Mathf.Clamp01(m_factor);
            Sample(m_factor, true);
            enabled = false;
            m_delayLeft = -1f;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(m_factor, false);
        }
    }

    // Starts a tween of type T on a_go (added if missing) from its start, over a_duration.
    public static T Begin<T>(GameObject a_go, float a_duration) where T : UITweener
    {
        // Unlike NGUI's Begin, this does not clear onFinished, so delegates added for an earlier
        // run stay and fire again at the end.
        T tween = a_go.GetComponent<T>();
        if (tween == null) tween = a_go.AddComponent<T>();
        tween.style = Style.Once;
        tween.duration = a_duration;
        tween.delay = 0f;
        tween.m_direction = 1f;
        tween.m_factor = 0f;
        tween.m_delayLeft = 0f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget m_widget;

    public Color value
    {
        get { return Widget != null ? Widget.color : Color.white; }
        set { if (Widget != null) Widget.color = value; }
    }

    UIWidget Widget
    {
        get { if (m_widget == null) m_widget = GetComponent<UIWidget>(); return m_widget; }
    }

    public void SetWidget(UIWidget a_widget)
    {
        m_widget = a_widget;
    }

    protected override void OnUpdate(float a_factor, bool a_isFinished)
    {
        value = Color.Lerp(from, to, a_factor);
    }

    public static TweenColor Begin(GameObject a_go, float a_duration, Color a_colour)
    {
        TweenColor tween = Begin<TweenColor>(a_go, a_duration);
        tween.from = tween.value;
        tween.to = a_colour;
        if (a_duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect m_rect;

    UIRect Rect
    {
        get { if (m_rect == null) m_rect = GetComponent<UIRect>(); return m_rect; }
    }

    public void SetRect(UIRect a_rect)
    {
        m_rect = a_rect;
    }

    protected override void OnUpdate(float a_factor, bool a_isFinished)
    {
        if (Rect != null) Rect.alpha = Mathf.Lerp(from, to, a_factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public void SetEndToCurrentValue()
    {
        to = value;
    }

    protected override void OnUpdate(float a_factor, bool a_isFinished)
    {
        value = Vector3.Lerp(from, to, a_factor);
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float a_factor, bool a_isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.width = Mathf.RoundToInt(Mathf.Lerp(from, to, a_factor));
    }
}

// Plays the tweens on a target object (its own when none), and on the target's children when includeChildren.
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;

    public void Play(bool a_forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.Play(a_forward);
        }
    }
}
