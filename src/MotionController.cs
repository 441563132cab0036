/*
 * Drives one Transform from its current pose to a target pose over time, bending the straight move
 * with a FlightPath's curves. MotionTarget carries the end pose, timing, path and completion
 * callback. SetTarget snapshots the current pose as the start and applies the first frame
 * immediately, and Update then advances eased progress every frame. CompleteTarget clears the
 * target and fires the callback when progress reaches 1 or on cancel. The static Calculate methods
 * and GetAxes hold the path math and are shared with the gizmo drawing in CardMotionConfig.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MotionTarget
{
    public Transform Transform;
    /// <summary>
    /// When set, ToPosition and ToRotation are in this parent's space and are converted to world
    /// space each time they are evaluated.
    /// </summary>
    public Transform Parent;
    public Vector3 FromPosition;
    public Quaternion FromRotation;
    public Vector3 FromScale;
    public Vector3 ToPosition;
    public Quaternion ToRotation;
    public Vector3 ToScale;
    public float Duration;
    public FlightPath FlightPath;
    public float Delay;
    public TargetDelegate Callback;
    public ITransition Transition;
    /// <summary>
    /// Set from Game.RealTime by SetTarget and Retarget.
    /// </summary>
    public float StartTime;
    private bool m_completed;

    public bool Completed
    {
        get { return m_completed; }
    }

    /// <summary>
    /// True makes Update use progress 1 directly, completing the motion on the first frame after
    /// any Delay.
    /// </summary>
    public bool Skip
    {
        get
        {
            if (Transition == null)
            {
                return false;
            }

            return Transition.Skip;
        }
    }

    public void Complete(MotionController a_motionController)
    {
        // Marked complete before the callback runs, so the callback already sees Completed as
        // true.
        m_completed = true;

        if (Callback != null)
        {
            Callback(a_motionController, this);
        }
    }

    /// <summary>
    /// Negative until the Delay has passed. Example: StartTime 10, Delay 0.5 and RealTime 10.2 give
    /// -0.3.
    /// </summary>
    public static float GetElapsedTime(MotionTarget a_target)
    {
        float elapsedTime = Game.RealTime - a_target.StartTime - a_target.Delay;
        return elapsedTime;
    }

    public delegate void TargetDelegate(MotionController a_motionController, MotionTarget a_motionTarget);
}

public class MotionController : MonoBehaviour
{
    private MotionTarget m_target;

    [SerializeField]
    private GoEaseType m_ease = GoEaseType.SineOut;

    public bool HasTarget
    {
        get { return m_target != null; }
    }

    /// <summary>
    /// Nothing moves until the delay has passed. Progress is elapsed time over Duration, clamped to
    /// 0..1: 0.25 s into a 0.5 s move gives 0.5 before easing, while a skipped or zero-length
    /// target goes straight to 1.
    /// </summary>
    private void Update()
    {
        if (m_target != null)
        {
            float elapsedTime = MotionTarget.GetElapsedTime(m_target);
            if (elapsedTime >= 0.0f)
            {
                float progress = 1.0f;
                if (!m_target.Skip && m_target.Duration > 0.0f)
                {
                    progress = Mathf.Clamp01(elapsedTime / m_target.Duration);
                }

                // Easing is skipped at 1, so the final frame lands exactly on the end pose and
                // triggers completion.
                if (progress < 1.0f)
                {
                    // apply ease.
                    Func<float, float, float, float, float> easeFunction = GoTweenUtils.easeFunctionForType(m_ease);
                    progress = easeFunction(elapsedTime, 0.0f, 1.0f, m_target.Duration);
                }

                UpdateTransform(m_target, progress);
            }
        }
        else
        {
            // Turns Update off while idle; SetTarget and Retarget turn it back on.
            enabled = false;
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Same axis and path preview as CardMotionConfig's gizmos, here for the motion in progress
        // and sampled at ten fixed segments.
        if (m_target != null)
        {
            Vector3 toPosition = m_target.ToPosition;
            if (m_target.Parent != null)
            {
                toPosition = m_target.Parent.TransformPoint(toPosition);
            }

            Gizmos.color = Color.white;
            Vector3 fromPosition = m_target.FromPosition;
            Gizmos.DrawLine(fromPosition, toPosition);

            Vector3 forward = (toPosition - fromPosition).normalized;

            Vector3 right;
            Vector3 up;
            GetAxes(m_target.FlightPath, ref forward, out right, out up);

            // forward
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(fromPosition, fromPosition + forward);

            // right
            Gizmos.color = Color.red;
            Gizmos.DrawLine(fromPosition, m_target.FromPosition + right);

            // up
            Gizmos.color = Color.green;
            Gizmos.DrawLine(fromPosition, fromPosition + up);

            for (int i = 0; i < 10; i++)
            {
                float t0 = i / 10.0f;
                float t1 = (i + 1) / 10.0f;

                Vector3 p0 = CalculatePosition(m_target, t0);
                Vector3 p1 = CalculatePosition(m_target, t1);

                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(p0, p1);

                // transformations
                Quaternion q = CalculateRotation(m_target, t1);

                // forward
                Gizmos.color = Color.cyan;
                Vector3 d = q * Vector3.forward;
                Gizmos.DrawLine(p1, p1 + d * 0.2f);

                Gizmos.color = Color.grey;
                Vector3 u = q * Vector3.up;
                Gizmos.DrawLine(p1, p1 + u * 0.2f);

                Gizmos.color = Color.magenta;
                Vector3 r = q * Vector3.right;
                Gizmos.DrawLine(p1, p1 + r * 0.2f);
            }
        }
    }

    /// <summary>
    /// Writes world position, world rotation and local scale. Completion follows the write, so the
    /// end pose is applied before the callback runs.
    /// </summary>
    private void UpdateTransform(MotionTarget a_motionTarget, float a_progress)
    {
        Vector3 position = CalculatePosition(a_motionTarget, a_progress);
        a_motionTarget.Transform.position = position;

        Quaternion rotation = CalculateRotation(a_motionTarget, a_progress);
        a_motionTarget.Transform.rotation = rotation;

        Vector3 scale = CalculateScale(a_motionTarget, a_progress);
        a_motionTarget.Transform.localScale = scale;

        if (a_progress >= 1.0f)
        {
            CompleteTarget();
        }
    }

    /// <summary>
    /// Cancelling fires the callback like a normal finish but leaves the Transform wherever it
    /// currently is.
    /// </summary>
    public void Cancel()
    {
        if (m_target != null)
        {
            CompleteTarget();
        }
    }

    /// <summary>
    /// A motion still in progress is completed first, firing its callback, before the new one
    /// starts from the current pose.
    /// </summary>
    public void SetTarget(MotionTarget a_target)
    {
        if (HasTarget)
        {
            CompleteTarget();
        }

        a_target.FromPosition = transform.position;
        a_target.FromRotation = transform.rotation;
        a_target.FromScale = transform.localScale;

        a_target.StartTime = Game.RealTime;

        m_target = a_target;
        enabled = m_target != null;

        // Applies progress 0 at once, or 1 when Duration is 0 or less. In that case the motion
        // completes and its callback runs inside this call, even when a Delay is set.
        OnTargetUpdated();
    }

    /// <summary>
    /// Restarts from the current pose toward a new end without completing anything. The running
    /// motion's callback and transition carry over, and no frame is applied until Update. A motion
    /// must already be set, since its callback is read.
    /// </summary>
    public void Retarget(MotionTarget a_target)
    {
        a_target.FromPosition = transform.position;
        a_target.FromRotation = transform.rotation;
        a_target.FromScale = transform.localScale;

        a_target.StartTime = Game.RealTime;

        a_target.Callback = m_target.Callback;
        a_target.Transition = m_target.Transition;

        m_target = a_target;

        enabled = m_target != null;
    }

    private void OnTargetUpdated()
    {
        float progress = m_target.Duration > 0.0f ? 0.0f : 1.0f;
        UpdateTransform(m_target, progress);
    }

    public void CompleteTarget()
    {
        // The field is cleared and Update disabled before the callback runs, so a callback that
        // calls SetTarget installs its new motion without it being wiped afterwards.
        MotionTarget target = m_target;
        m_target = null;

        enabled = false;

        target.Complete(this);
    }

    /// <summary>
    /// Coroutine that yields one frame at a time until no target remains.
    /// </summary>
    public IEnumerator WaitForAnimation()
    {
        while (HasTarget)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The blend factor comes from PositionEase when present, otherwise from raw t, and X, Y and Z
    /// then add sideways, vertical and along-track offsets. With the default curves,
    /// PositionEase(t) = t and X, Y and Z evaluate to 0, giving a straight line.
    /// </summary>
    public static Vector3 CalculatePosition(MotionTarget a_motionTarget, float a_t)
    {
        Vector3 toPosition = a_motionTarget.ToPosition;
        Vector3 fromPosition = a_motionTarget.FromPosition;
        FlightPath flightPath = a_motionTarget.FlightPath;

        // ReferenceEquals tests only the C# reference, bypassing Unity's overloaded null check for
        // destroyed objects.
        if (!ReferenceEquals(a_motionTarget.Parent, null))
        {
            toPosition = a_motionTarget.Parent.TransformPoint(toPosition);
        }

        Vector3 position = Vector3.zero;

        if (!ReferenceEquals(flightPath, null) && flightPath.PositionEase != null)
        {
            position = Vector3.Lerp(fromPosition, toPosition, flightPath.PositionEase.Evaluate(a_t));
        }
        else
        {
            position = Vector3.Lerp(fromPosition, toPosition, a_t);
        }

        if (!ReferenceEquals(flightPath, null))
        {
            if (flightPath.X != null || flightPath.Y != null || flightPath.Z != null)
            {
                // When start and end coincide, the direction is zero and so are all derived axes,
                // so the offsets add nothing unless UseWorldAxes is set.
                Vector3 forward = (toPosition - fromPosition).normalized;

                Vector3 right;
                Vector3 up;
                GetAxes(flightPath, ref forward, out right, out up);

                if (flightPath.X != null)
                {
                    position += right * flightPath.X.Evaluate(a_t);
                }

                if (flightPath.Y != null)
                {
                    position += up * flightPath.Y.Evaluate(a_t);
                }

                if (flightPath.Z != null)
                {
                    position += forward * flightPath.Z.Evaluate(a_t);
                }
            }
        }

        return position;
    }

    /// <summary>
    /// Slerps from the start rotation to the end rotation, then applies Pitch, Yaw and Roll in
    /// degrees about the start rotation's right, up and forward axes. Each is pre-multiplied, so it
    /// turns in world space.
    /// </summary>
    public static Quaternion CalculateRotation(MotionTarget a_motionTarget, float a_t)
    {
        Quaternion toRotation = a_motionTarget.ToRotation;
        Quaternion fromRotation = a_motionTarget.FromRotation;
        FlightPath flightPath = a_motionTarget.FlightPath;

        if (!ReferenceEquals(a_motionTarget.Parent, null))
        {
            toRotation = a_motionTarget.Parent.rotation * toRotation;
        }

        Quaternion rotation = Quaternion.Slerp(fromRotation, toRotation, a_t);

        if (!ReferenceEquals(flightPath, null))
        {
            if (flightPath.Pitch != null || flightPath.Yaw != null || flightPath.Roll != null)
            {
                Vector3 forward = fromRotation * Vector3.forward;
                Vector3 right = fromRotation * Vector3.right;
                Vector3 up = fromRotation * Vector3.up;

                if (flightPath.Pitch != null)
                {
                    rotation = Quaternion.AngleAxis(flightPath.Pitch.Evaluate(a_t), right) * rotation;
                }

                if (flightPath.Yaw != null)
                {
                    rotation = Quaternion.AngleAxis(flightPath.Yaw.Evaluate(a_t), up) * rotation;
                }

                if (flightPath.Roll != null)
                {
                    rotation = Quaternion.AngleAxis(flightPath.Roll.Evaluate(a_t), forward) * rotation;
                }
            }
        }

        return rotation;
    }

    /// <summary>
    /// Blends local scales by raw t, replaced by LocalScale(t) when that curve exists; the default
    /// curve maps t to t.
    /// </summary>
    public static Vector3 CalculateScale(MotionTarget a_motionTarget, float a_t)
    {
        Vector3 scale = Vector3.Lerp(a_motionTarget.FromScale, a_motionTarget.ToScale, a_t);
        FlightPath flightPath = a_motionTarget.FlightPath;

        if (!ReferenceEquals(flightPath, null) && flightPath.LocalScale != null)
        {
            scale = Vector3.Lerp(a_motionTarget.FromScale, a_motionTarget.ToScale, flightPath.LocalScale.Evaluate(a_t));
        }

        return scale;
    }

    /// <summary>
    /// Builds an orthonormal frame around the direction unless UseWorldAxes forces the world axes.
    /// Example: forward (0,0,1) gives right (1,0,0) and up (0,1,0). Straight up (0,1,0) makes the
    /// first cross product zero, so the fallback gives right (-1,0,0) and up (0,0,1).
    /// </summary>
    public static void GetAxes(FlightPath a_flightPath, ref Vector3 a_forward, out Vector3 a_right, out Vector3 a_up)
    {
        if (!ReferenceEquals(a_flightPath, null) && a_flightPath.UseWorldAxes)
        {
            a_forward = Vector3.forward;
            a_right = Vector3.right;
            a_up = Vector3.up;
        }
        else
        {
            a_right = Vector3.Cross(Vector3.up, a_forward).normalized;

            // The direction is parallel to world up, so the cross product with up vanishes and
            // world forward is used instead.
            if (a_right.magnitude == 0.0f)
            {
                a_right = Vector3.Cross(Vector3.forward, a_forward).normalized;
            }

            a_up = Vector3.Cross(a_forward, a_right).normalized;
        }
    }
}
