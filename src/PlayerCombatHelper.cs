/*
 * Base class for a temporary targeting helper that slows game time while it is active. Init resets
 * state and eases the time scale in, Process is called repeatedly by the owner and returns false
 * once the subclass stops or the duration runs out, and Done eases the time scale back out and
 * then destroys the helper's GameObject. Subclasses hook in through OnInit, OnDone and OnProcess
 * and must implement MoveTo. All timing uses Game.RealTime, so the slowdown it causes does not
 * slow its own clock.
 */
using UnityEngine;
using System.Collections;

public abstract class PlayerCombatHelper : MonoBehaviour
{
    /// <summary>
    /// A duration of zero or less means Process never ends the helper on time alone.
    /// </summary>
    [SerializeField]
    private float m_duration = 5.0f;
    
    [SerializeField]
    private Vector2 m_timeDilationValue = new Vector2(0.0f, 1.0f);
    [SerializeField]
    private float m_timeDilationInDuration = 0.5f;
    [SerializeField]
    private AnimationCurve m_timeDilationIn = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 0.0f);
    [SerializeField]
    private float m_timeDilationOutDuration = 0.5f;
    [SerializeField]
    private AnimationCurve m_timeDilationOut = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

    private Vector3 m_initialPosition;
    private float m_time;
    private float m_lastRealTime;

    private float m_range;
    private float m_targetingRadius;

    private int m_navAreaMask;

    private Targetable m_target;
    private AbilityThrown.TargetMode m_mode;

    public Targetable Target            { get { return m_target; } protected set { m_target = value; } }
    public virtual Vector3 TargetPosition { get { return transform.position; } }
    public virtual Vector3 CameraPosition { get { return transform.position; } }
    public virtual bool ShowCameraBeforeThrow { get { return false; } }

    protected Vector3 InitialPosition   { get { return m_initialPosition; } }
    protected float Range               { get { return m_range; } }
    protected float TargetingRadius     { get { return m_targetingRadius; } }
    protected int NavAreaMask           { get { return m_navAreaMask; } }
    protected AbilityThrown.TargetMode Mode { get { return m_mode; } }

    public void Init(AbilityThrown.TargetMode a_mode, float a_range, float a_radius, int a_navAreaMask)
    {
        m_target = null;
        m_mode = a_mode;
        m_navAreaMask = a_navAreaMask;
        m_initialPosition = transform.position;

        m_range = a_range;
        m_targetingRadius = 0.5f;

        m_time = 0.0f;
        m_lastRealTime = Game.RealTime;

        // Stops any running dilation, such as a pending fade-out from an earlier Done, before the
        // fade-in starts.
        StopAllCoroutines();
        StartCoroutine(DoTimeDilation(m_timeDilationInDuration, m_timeDilationIn, null));

        OnInit();
    }

    public void Done()
    {
        OnDone();
        m_target = null;

        StopAllCoroutines();
        // The GameObject is destroyed only after the fade-out finishes, so the time scale is
        // restored first.
        StartCoroutine(DoTimeDilation(m_timeDilationOutDuration, m_timeDilationOut, DestroyHelper));
    }

    public bool Process()
    {
        // The delta is taken in real time and the timestamp is updated before OnProcess, so a call
        // that returns false does not leave a stale timestamp.
        float dt = Game.RealTime - m_lastRealTime;
        m_lastRealTime = Game.RealTime;

        if (!OnProcess(dt))
            return false;

        // Time accumulates only after OnProcess accepts the frame.
        m_time += dt;
        if (m_duration > 0.0f && m_time >= m_duration)
            return false;

        return true;
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnDone()
    {
    }

    protected virtual bool OnProcess(float a_dt)
    {
        return true;
    }

    public abstract void MoveTo(Vector3 a_position, float a_tolerance = 0.5f);

    private void DestroyHelper()
    {
        ObjectUtils.Destroy(gameObject);
    }

    private IEnumerator DoTimeDilation(float a_duration, AnimationCurve a_timeScale, System.Action a_onComplete)
    {
        float time = Game.RealTime;
        while (Game.RealTime - time < a_duration)
        {
            float t = (Game.RealTime - time) / a_duration;
            // The curve output is mapped into the configured range; with a range of 0.2 to 1, a
            // curve value of 0.5 sets the time scale to 0.6.
            Game.Instance.TimeScale = a_timeScale.Evaluate(t) * (m_timeDilationValue.y - m_timeDilationValue.x) + m_timeDilationValue.x;
            yield return null;
        }

        // Sets the curve's end value exactly, because the loop can exit before t reaches 1; with a
        // duration of zero the loop is skipped and only this line runs.
        Game.Instance.TimeScale = a_timeScale.Evaluate(1.0f) * (m_timeDilationValue.y - m_timeDilationValue.x) + m_timeDilationValue.x;
        if (a_onComplete != null)
            a_onComplete();
    }
}
