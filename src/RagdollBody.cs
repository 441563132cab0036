/*
 * Records one ragdoll body's world pose at a fixed interval after it goes limp, and plays that
 * record backwards to pose it again. BeginRecord allocates ceil(duration / interval) slots and
 * stores the starting pose in slot 0. ProcessRecord fills a slot for each whole interval elapsed,
 * and CompleteRecord closes the record at exactly start plus duration. BeginPlay, ProcessPlay and
 * CompletePlay then move the transform from the last slot back to the first.
 */
using UnityEngine;

using System;

public class RagdollBody : MonoBehaviour
{
    [SerializeField]
    private float m_playOffset = 0.0f;

    [SerializeField]
    private GoEaseType m_playEaseType;

    [SerializeField]
    private string m_effectLabel = null;

    private Rigidbody m_rigidbody = null;

    private Collider[] m_colliders = null;

    private Pose[] m_recordedPoses = null;

    private Pose m_lastRecordedPose = new Pose();

    private float m_lastRecordedPoseTime = 0.0f;

    private float? m_recordStartTime = null;

    private float m_recordDuration = 0.0f;

    private float m_recordInterval = 0.0f;

    public Model Model { get { return GetComponent<Model>(); } }

    public Rigidbody Rigidbody { get { return m_rigidbody; } }

    public Collider[] Colliders { get { return m_colliders; } }

    public float PlayOffset { get { return m_playOffset; } set { m_playOffset = value; } }

    public string EffectLabel { get { return m_effectLabel; } }

    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_colliders = GetComponentsInChildren<Collider>(true);
    }

    /// <summary>
    /// Enabling makes the body dynamic, interpolated and collidable; disabling makes it kinematic
    /// with colliders off so playback can move it directly.
    /// </summary>
    public void EnableRagdollComponents(bool a_enable)
    {
        m_rigidbody.isKinematic = !a_enable;
        m_rigidbody.interpolation = a_enable ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None;

        foreach (Collider collider in m_colliders)
        {
            collider.enabled = a_enable;
        }
    }

    public void BeginRecord(float a_duration, float a_interval)
    {
        m_recordStartTime = Time.time;
        m_recordDuration = a_duration;
        m_recordInterval = a_interval;

        int poseCount = Mathf.CeilToInt(m_recordDuration / m_recordInterval);

        m_recordedPoses = new Pose[poseCount];

        Transform transform = this.transform;

        RecordPose(0, transform.position, transform.rotation, Time.time);
    }

    public void ProcessRecord(float a_time)
    {
        Transform transform = this.transform;

        ProcessRecord(a_time, transform.position, transform.rotation);
    }

    public void ProcessRecord(float a_time, Vector3 a_position, Quaternion a_rotation, bool a_force = false)
    {
        float delta = a_time - m_lastRecordedPoseTime;

        // Fills one slot per whole interval elapsed, or one slot anyway when forced. Progress is 1
        // whenever a whole interval is covered, so catch-up slots take the current pose; only a
        // forced call with less than an interval left blends part way.
        while (delta >= m_recordInterval || a_force)
        {
            float progress = Mathf.Min(delta / m_recordInterval, 1.0f);

            Vector3 position = Vector3.Lerp(m_lastRecordedPose.Position, a_position, progress);
            Quaternion rotation = Quaternion.Slerp(m_lastRecordedPose.Rotation, a_rotation, progress);

            // Slot for the next interval boundary: with start 1.00, last sample 1.00 and interval
            // 0.05, (1.05 − 1.00) / 0.05 = 1. The result is clamped to the last slot.
            int index = Mathf.RoundToInt((m_lastRecordedPoseTime + m_recordInterval - m_recordStartTime.Value) / m_recordInterval);

            index = Mathf.Min(index, m_recordedPoses.Length - 1);

            RecordPose(index, position, rotation, m_lastRecordedPoseTime + m_recordInterval);

            delta -= m_recordInterval;

            a_force = false;
        }
    }

    public void CompleteRecord()
    {
        float time = Time.time - m_recordStartTime.Value;

        // A late finish estimates the pose at the exact end time. Example: start 0, duration 2,
        // last sample 1.95 and now 2.03 give scalar 0.05 / 0.08 = 0.625. The forced call then
        // stores it at index round(2.0 / 0.05) = 40, clamped to slot 39 of 40.
        if (time > m_recordDuration)
        {
            float delta = Time.time - m_lastRecordedPoseTime;
            float diff = m_recordStartTime.Value + m_recordDuration - m_lastRecordedPoseTime;
            float scalar = delta > 0.0f ? diff / delta : 1.0f;

            Transform transform = this.transform;

            Vector3 position = Vector3.Lerp(m_lastRecordedPose.Position, transform.position, scalar);
            Quaternion rotation = Quaternion.Slerp(m_lastRecordedPose.Rotation, transform.rotation, scalar);

            ProcessRecord(m_recordStartTime.Value + m_recordDuration, position, rotation, true);
        }
        else
        {
            ProcessRecord(Time.time);
        }

        m_recordStartTime = null;
    }

    public void BeginPlay()
    {
        PlayPose(m_recordedPoses.Length - 1);
    }

    /// <summary>
    /// Runs the record backwards: nothing moves until a_t passes m_playOffset, the remainder is
    /// eased, and the result picks a point between slots. Offset 0.2, a_t 0.6 and a linear ease
    /// give 0.5; with 40 slots, index 19.5 blends halfway between slots 19 and 20, while 1 reaches
    /// slot 0.
    /// </summary>
    public void ProcessPlay(float a_t)
    {
        a_t = Mathf.Clamp01(Mathf.InverseLerp(m_playOffset, 1.0f, a_t));

        Func<float, float, float, float, float> ease = GoTweenUtils.easeFunctionForType(m_playEaseType);

        a_t = ease(a_t, 0f, 1f, 1f);

        float index = (1.0f - a_t) * (m_recordedPoses.Length - 1);
        int indexA = Mathf.CeilToInt(index);
        int indexB = indexA - 1;

        if (indexB < 0)
        {
            indexB = 0;
        }

        index -= indexB;

        Pose poseA = m_recordedPoses[indexA];
        Pose poseB = m_recordedPoses[indexB];

        Vector3 position = Vector3.Lerp(poseB.Position, poseA.Position, index);
        Quaternion rotation = Quaternion.Slerp(poseB.Rotation, poseA.Rotation, index);

        PlayPose(position, rotation);
    }

    public void CompletePlay()
    {
        PlayPose(0);
    }

    private void RecordPose(int a_index, Vector3 a_position, Quaternion a_rotation, float a_time)
    {
        m_lastRecordedPose.Position = a_position;
        m_lastRecordedPose.Rotation = a_rotation;
        m_lastRecordedPoseTime = a_time;

        // Pose is a struct, so the array gets a copy and later changes to m_lastRecordedPose leave
        // stored slots unchanged.
        m_recordedPoses[a_index] = m_lastRecordedPose;
    }

    private void PlayPose(int a_index)
    {
        Pose pose = m_recordedPoses[a_index];

        PlayPose(pose.Position, pose.Rotation);
    }

    private void PlayPose(Vector3 a_position, Quaternion a_rotation)
    {
        Transform transform = this.transform;

        transform.position = a_position;
        transform.rotation = a_rotation;
    }

    private struct Pose
    {
        public Vector3 Position;
        public Quaternion Rotation;
    }
}
