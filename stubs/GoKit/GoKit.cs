// Stand-in for GoKit (Prime31's tween library): Go, GoTween, GoTweenChain, GoTweenConfig and the eases.
// Written from the game's calls. Tweens advance with the frame loop's time (scaled, or unscaled for
// GoUpdateType.TimeScaleIndependentUpdate), set their targets' transforms, properties and material colours,
// and fire their callbacks. A tween whose target Object is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, QuartOut, QuintIn, QuintOut, QuintInOut, BackIn, BackOut, Punch, ElasticPunch }

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoTweenState { Paused, Running, Complete, Destroyed }

/// <summary>
/// GoKit also has LateUpdate and FixedUpdate update types. This stub has only these two, and
/// Go.Update advances every tween, scaled or unscaled, in Update.
/// </summary>
public enum GoUpdateType { Update, TimeScaleIndependentUpdate }

public enum GoMaterialColorType { TintColor, Shine, Emission }

// What a tween changes on its target. Begin reads the start value from the target when the tween starts
// and returns the setter for a progress (0 at the start, 1 at the end; eases may overshoot). One property
// may serve several tweens at once, so it keeps no state of its own beyond what it was built with.
public abstract class AbstractTweenProperty
{
    protected AbstractTweenProperty(bool a_isRelative) { IsRelative = a_isRelative; }

    protected bool IsRelative { get; private set; }

    public abstract Action<float> Begin(object a_target);
}

public abstract class AbstractGoTween
{
    protected float m_elapsed;
    protected int m_iterations = 1;
    protected GoLoopType m_loopType;
    private bool m_started;

    public GoTweenState state { get; protected set; }
    public bool autoRemoveOnComplete = true;
    public float timeScale = 1f;
    internal GoUpdateType updateType = Go.defaultUpdateType;
    internal float delay { get; set; }
    internal Action<AbstractGoTween> onStartHandler;
    internal Action<AbstractGoTween> onCompleteHandler;

    // Length of one iteration.
    internal abstract float duration { get; }

    // All iterations, without the delay; infinite when the tween loops forever.
    public float totalDuration { get { return m_iterations < 0 ? float.PositiveInfinity : duration * m_iterations; } }

    internal virtual bool TargetGone { get { return false; } }
    internal virtual bool HasTarget(object a_target) { return false; }

    public void play()
    {
        if (state == GoTweenState.Paused)
        {
            state = GoTweenState.Running;
        }
    }

    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }

    // Jumps to a time of the tween (after its delay); at or past the end it completes.
    public void goTo(float a_time) { Seek(delay + Math.Max(0f, a_time)); }

    // Jumps to a time counted from the start of the delay.
    internal void Seek(float a_elapsed)
    {
        m_elapsed = a_elapsed;
        Advance(0f);
    }

    // Back to the start for a chain's next iteration; the start values read at the first start stay.
    internal void Rewind()
    {
        m_elapsed = 0f;
        state = GoTweenState.Running;
    }

    // Moves the tween on by a_dt seconds; false once it is over.
    internal bool Advance(float a_dt)
    {
        if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
        {
            return false;
        }
        m_elapsed += a_dt * timeScale;
        if (m_elapsed < delay)
        {
            return true;
        }
        if (!m_started)
        {
            m_started = true;
            Start();
            onStartHandler?.Invoke(this);
        }
        float time = m_elapsed - delay;
        bool done = time >= totalDuration;
        if (done)
        {
            time = totalDuration;
        }
        int iteration = duration > 0f ? (int)Math.Min(time / duration, int.MaxValue) : 0;
        float inIteration = duration > 0f ? time - iteration * duration : 1f;
        if (done && iteration > 0 && inIteration <= 0f)
        {
            iteration--;
            inIteration = duration;
        }
        bool backwards = m_loopType == GoLoopType.PingPong && iteration % 2 == 1;
        Show(backwards ? duration - inIteration : inIteration, iteration);
        if (done)
        {
            state = GoTweenState.Complete;
            onCompleteHandler?.Invoke(this);
            return false;
        }
        return true;
    }

    // Reads the start values, once, when the delay is over.
    protected abstract void Start();

    // Sets the targets for a time within an iteration.
    protected abstract void Show(float a_time, int a_iteration);
}

public class GoTween : AbstractGoTween
{
    private readonly float m_duration;
    private readonly GoEaseType m_easeType;
    private readonly List<AbstractTweenProperty> m_properties;
    private readonly List<Action<float>> m_setters = new List<Action<float>>();

    public GoTween(object a_target, float a_duration, GoTweenConfig a_config)
    {
        target = a_target;
        m_duration = a_duration;
        m_easeType = a_config.EaseType;
        m_properties = new List<AbstractTweenProperty>(a_config.Properties);
        m_iterations = a_config.Iterations;
        m_loopType = a_config.LoopType;
        delay = a_config.Delay;
        timeScale = a_config.TimeScale;
        onStartHandler = a_config.OnStart;
        onCompleteHandler = a_config.OnComplete;
    }

    internal object target { get; private set; }

    internal override float duration { get { return m_duration; } }

    internal override bool TargetGone
    {
        get { UnityEngine.Object unityObject = target as UnityEngine.Object; return !ReferenceEquals(unityObject, null) && unityObject == null; }
    }

    internal override bool HasTarget(object a_target) { return ReferenceEquals(target, a_target); }

    protected override void Start()
    {
        m_setters.Clear();
        foreach (AbstractTweenProperty property in m_properties)
        {
            m_setters.Add(property.Begin(target));
        }
    }

    protected override void Show(float a_time, int a_iteration)
    {
        float progress = GoEase.Apply(m_easeType, m_duration > 0f ? a_time / m_duration : 1f);
        foreach (Action<float> setter in m_setters)
        {
            setter(progress);
        }
    }
}

// Tweens one after the other.
public class GoTweenChain : AbstractGoTween
{
    private readonly List<AbstractGoTween> m_items = new List<AbstractGoTween>();
    private int m_current;
    private int m_shownIteration;

    internal override float duration
    {
        get
        {
            float sum = 0f;
            foreach (AbstractGoTween item in m_items)
            {
                sum += item.delay + item.totalDuration;
            }
            return sum;
        }
    }

    internal override bool TargetGone { get { return m_items.Exists(i => i.TargetGone); } }
    internal override bool HasTarget(object a_target) { return m_items.Exists(i => i.HasTarget(a_target)); }

    public GoTweenChain append(AbstractGoTween a_tween)
    {
        a_tween.play();
        m_items.Add(a_tween);
        return this;
    }

    public GoTweenChain setIterations(int a_iterations, GoLoopType a_loopType)
    {
        m_iterations = a_iterations;
        m_loopType = a_loopType;
        return this;
    }

    protected override void Start() { }

    // A chain runs its items forward, from the first, in each iteration.
    protected override void Show(float a_time, int a_iteration)
    {
        if (a_iteration != m_shownIteration)
        {
            // The last iteration ran out between two frames: its items end first.
            for (int i = m_current; i < m_items.Count; i++)
            {
                m_items[i].Seek(m_items[i].delay + m_items[i].totalDuration);
            }
            m_shownIteration = a_iteration;
            m_current = 0;
            foreach (AbstractGoTween item in m_items)
            {
                item.Rewind();
            }
        }
        float start = 0f;
        for (int i = 0; i < m_items.Count; i++)
        {
            AbstractGoTween item = m_items[i];
            float length = item.delay + item.totalDuration;
            if (i >= m_current && a_time >= start)
            {
                item.Seek(Math.Min(a_time - start, length));
                if (a_time >= start + length)
                {
                    m_current = i + 1;
                }
            }
            start += length;
        }
    }
}

public class GoTweenConfig
{
    internal readonly List<AbstractTweenProperty> Properties = new List<AbstractTweenProperty>();
    internal GoEaseType EaseType = GoEaseType.Linear;
    internal float Delay;
    internal int Iterations = 1;
    internal GoLoopType LoopType;
    internal float TimeScale = 1f;
    internal Action<AbstractGoTween> OnStart;
    internal Action<AbstractGoTween> OnComplete;

    public GoTweenConfig addTweenProperty(AbstractTweenProperty a_property)
    {
        Properties.Add(a_property);
        return this;
    }

    public GoTweenConfig clearProperties()
    {
        Properties.Clear();
        return this;
    }

    public GoTweenConfig localPosition(Vector3 a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Vector3>(a_end, a_isRelative, GoValueProperty<Vector3>.OfTransform(t => t.localPosition, (t, v) => t.localPosition = v), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig position(Vector3 a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Vector3>(a_end, a_isRelative, GoValueProperty<Vector3>.OfTransform(t => t.position, (t, v) => t.position = v), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig scale(Vector3 a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Vector3>(a_end, a_isRelative, GoValueProperty<Vector3>.OfTransform(t => t.localScale, (t, v) => t.localScale = v), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig scale(float a_end, bool a_isRelative = false)
    {
        return scale(new Vector3(a_end, a_end, a_end), a_isRelative);
    }

    public GoTweenConfig localRotation(Vector3 a_endEulers, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Vector3>(a_endEulers, a_isRelative, GoValueProperty<Vector3>.OfTransform(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig floatProp(string a_name, float a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<float>(a_end, a_isRelative, GoValueProperty<float>.OfMember(a_name), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig intProp(string a_name, int a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<int>(a_end, a_isRelative, GoValueProperty<int>.OfMember(a_name), (a, b) => a + b, (a, b, p) => (int)Math.Round(a + (b - a) * p)));
    }

    public GoTweenConfig vector2Prop(string a_name, Vector2 a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Vector2>(a_end, a_isRelative, GoValueProperty<Vector2>.OfMember(a_name), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig vector4Prop(string a_name, Vector4 a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Vector4>(a_end, a_isRelative, GoValueProperty<Vector4>.OfMember(a_name), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig colorProp(string a_name, Color a_end, bool a_isRelative = false)
    {
        return addTweenProperty(new GoValueProperty<Color>(a_end, a_isRelative, GoValueProperty<Color>.OfMember(a_name), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    // A colour of a material, named by its shader property ("_TintColor", "_ShineColor", "_EmissionColor").
    public GoTweenConfig materialColor(Color a_end, GoMaterialColorType a_type, bool a_isRelative = false)
    {
        string name = "_" + a_type + (a_type.ToString().EndsWith("Color") ? "" : "Color");
        return addTweenProperty(new GoValueProperty<Color>(a_end, a_isRelative, GoValueProperty<Color>.OfMaterialColor(name), (a, b) => a + b, (a, b, p) => a + (b - a) * p));
    }

    public GoTweenConfig setEaseType(GoEaseType a_easeType) { EaseType = a_easeType; return this; }
    public GoTweenConfig setDelay(float a_delay) { Delay = a_delay; return this; }
    public GoTweenConfig setTimeScale(float a_timeScale) { TimeScale = a_timeScale; return this; }
    public GoTweenConfig onStart(Action<AbstractGoTween> a_handler) { OnStart = a_handler; return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> a_handler) { OnComplete = a_handler; return this; }

    // a_iterations below zero loops for ever.
    public GoTweenConfig setIterations(int a_iterations, GoLoopType a_loopType)
    {
        Iterations = a_iterations;
        LoopType = a_loopType;
        return this;
    }
}

// A value of the target read and written through a getter and setter, tweened from where it starts.
internal sealed class GoValueProperty<T> : AbstractTweenProperty
{
    internal delegate T Getter(object a_target);
    internal delegate void Setter(object a_target, T a_value);

    private readonly T m_end;
    private readonly KeyValuePair<Getter, Setter> m_access;
    private readonly Func<T, T, T> m_add;
    private readonly Func<T, T, float, T> m_lerp;

    internal GoValueProperty(T a_end, bool a_isRelative, KeyValuePair<Getter, Setter> a_access, Func<T, T, T> a_add, Func<T, T, float, T> a_lerp)
        : base(a_isRelative)
    {
        m_end = a_end;
        m_access = a_access;
        m_add = a_add;
        m_lerp = a_lerp;
    }

    public override Action<float> Begin(object a_target)
    {
        T start = m_access.Key(a_target);
        T end = IsRelative ? m_add(start, m_end) : m_end;
        Setter set = m_access.Value;
        return p => set(a_target, m_lerp(start, end, p));
    }

    private static Transform TransformOf(object a_target)
    {
        Component component = a_target as Component;
        return component != null ? component.transform : ((GameObject)a_target).transform;
    }

    internal static KeyValuePair<Getter, Setter> OfTransform(Func<Transform, T> a_get, Action<Transform, T> a_set)
    {
        return new KeyValuePair<Getter, Setter>(t => a_get(TransformOf(t)), (t, v) => a_set(TransformOf(t), v));
    }

    // A public or private property or field of the target, by name, the most derived first.
    internal static KeyValuePair<Getter, Setter> OfMember(string a_name)
    {
        return new KeyValuePair<Getter, Setter>(
            t => { MemberInfo m = Member(t, a_name); return (T)(m is PropertyInfo ? ((PropertyInfo)m).GetValue(t) : ((FieldInfo)m).GetValue(t)); },
            (t, v) => { MemberInfo m = Member(t, a_name); if (m is PropertyInfo) ((PropertyInfo)m).SetValue(t, v); else ((FieldInfo)m).SetValue(t, v); });
    }

    private static MemberInfo Member(object a_target, string a_name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = a_target.GetType(); type != null; type = type.BaseType)
        {
            MemberInfo member = (MemberInfo)type.GetProperty(a_name, flags) ?? type.GetField(a_name, flags);
            if (member != null)
            {
                return member;
            }
        }
        throw new MissingMemberException(a_target.GetType().Name, a_name);
    }

    // Material.GetColor / SetColor with the shader property's name.
    internal static KeyValuePair<Getter, Setter> OfMaterialColor(string a_name)
    {
        return new KeyValuePair<Getter, Setter>(
            t => (T)t.GetType().GetMethod("GetColor", new[] { typeof(string) }).Invoke(t, new object[] { a_name }),
            (t, v) => t.GetType().GetMethod("SetColor", new[] { typeof(string), typeof(Color) }).Invoke(t, new object[] { a_name, v }));
    }
}

internal static class GoEase
{
    internal static float Apply(GoEaseType a_type, float t)
    {
        const float back = 1.70158f;
        switch (a_type)
        {
            case GoEaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2);
            case GoEaseType.SineInOut: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return 1 - (1 - t) * (1 - t);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case GoEaseType.QuartOut: return 1 - (float)Math.Pow(1 - t, 4);
            case GoEaseType.QuintIn: return (float)Math.Pow(t, 5);
            case GoEaseType.QuintOut: return 1 - (float)Math.Pow(1 - t, 5);
            case GoEaseType.QuintInOut: return t < 0.5f ? 16 * (float)Math.Pow(t, 5) : 1 - 16 * (float)Math.Pow(1 - t, 5);
            case GoEaseType.BackIn: return t * t * ((back + 1) * t - back);
            case GoEaseType.BackOut: return 1 + (t - 1) * (t - 1) * ((back + 1) * (t - 1) + back);
            // Punches go out to the end value and come back to the start by the end of the tween.
            case GoEaseType.Punch: return (float)Math.Sin(t * Math.PI);
            case GoEaseType.ElasticPunch: return (float)(Math.Sin(t * Math.PI * 3) * (1 - t));
            default: return t;
        }
    }
}

public static class GoTweenUtils
{
    // The ease as (time, start value, change, duration) -> value.
    public static Func<float, float, float, float, float> easeFunctionForType(GoEaseType a_easeType)
    {
        return (t, b, c, d) => b + c * GoEase.Apply(a_easeType, d > 0f ? t / d : 1f);
    }
}

// Runs the tweens: the first tween puts this component in the scene, and its Update advances them.
public class Go : MonoBehaviour
{
    private static Go s_instance;
    private static readonly List<AbstractGoTween> s_tweens = new List<AbstractGoTween>();

    public static GoUpdateType defaultUpdateType = GoUpdateType.Update;

    public static GoTween to(object a_target, float a_duration, GoTweenConfig a_config)
    {
        GoTween tween = new GoTween(a_target, a_duration, a_config);
        tween.play();
        addTween(tween);
        return tween;
    }

    public static void addTween(AbstractGoTween a_tween)
    {
        if (s_instance == null)
        {
            GameObject runner = new GameObject("GoKit");
            DontDestroyOnLoad(runner);
            s_instance = runner.AddComponent<Go>();
        }
        if (!s_tweens.Contains(a_tween))
        {
            s_tweens.Add(a_tween);
        }
    }

    internal static bool removeTween(AbstractGoTween a_tween) { return s_tweens.Remove(a_tween); }

    public static void killAllTweensWithTarget(object a_target)
    {
        foreach (AbstractGoTween tween in s_tweens.ToArray())
        {
            if (tween.HasTarget(a_target))
            {
                tween.destroy();
            }
        }
    }

    private void Update()
    {
        foreach (AbstractGoTween tween in s_tweens.ToArray())
        {
            if (tween.state != GoTweenState.Running || !s_tweens.Contains(tween))
            {
                continue;
            }
            if (tween.TargetGone)
            {
                tween.destroy();
                continue;
            }
            float dt = tween.updateType == GoUpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!tween.Advance(dt) && tween.autoRemoveOnComplete)
            {
                s_tweens.Remove(tween);
            }
        }
    }
}
