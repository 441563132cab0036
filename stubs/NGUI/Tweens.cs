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

    float mFactor;
    float mDirection = 1f;
    float mDelayLeft = -1f;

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
        mDirection = a_forward ? 1f : -1f;
        if (mDelayLeft < 0f) mDelayLeft = delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        mDelayLeft = delay;
        Sample(mFactor, false);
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
        float delta = Time.deltaTime;
        if (mDelayLeft < 0f) mDelayLeft = delay;
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (style == Style.Loop)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }

        if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            mDelayLeft = -1f;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    // Starts a tween of type T on a_go (added if missing) from its start, over a_duration.
    public static T Begin<T>(GameObject a_go, float a_duration) where T : UITweener
    {
        T tween = a_go.GetComponent<T>();
        if (tween == null) tween = a_go.AddComponent<T>();
        tween.style = Style.Once;
        tween.duration = a_duration;
        tween.delay = 0f;
        tween.mDirection = 1f;
        tween.mFactor = 0f;
        tween.mDelayLeft = 0f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    public Color value
    {
        get { return Widget != null ? Widget.color : Color.white; }
        set { if (Widget != null) Widget.color = value; }
    }

    UIWidget Widget
    {
        get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; }
    }

    public void SetWidget(UIWidget a_widget)
    {
        mWidget = a_widget;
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

    UIRect mRect;

    UIRect Rect
    {
        get { if (mRect == null) mRect = GetComponent<UIRect>(); return mRect; }
    }

    public void SetRect(UIRect a_rect)
    {
        mRect = a_rect;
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
