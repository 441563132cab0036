using UnityEngine;

/// <summary>
/// Sits on a bone of a model. Once the model switches to its ragdoll, the bone follows the ragdoll's bone of
/// the same name; its poses can be recorded while it falls and played back in reverse to reanimate it, as the
/// RagdollBody does for the bodies.
/// </summary>
public class RagdollLink : MonoBehaviour
{
    private Transform m_ragdollBone = null;

    private bool m_following = false;

    private Vector3[] m_recordedPositions = null;

    private Quaternion[] m_recordedRotations = null;

    private float m_recordStartTime = 0.0f;

    private float m_recordInterval = 0.0f;

    private int m_recordedCount = 0;

    public void SwitchToRagdoll(Transform a_ragdollRoot)
    {
        // The root is checked first because it may itself be the bone with this name.
        m_ragdollBone = (a_ragdollRoot.name == transform.name) ? a_ragdollRoot : ObjectUtils.FindChild(a_ragdollRoot, transform.name);
        // Without a matching bone the link never follows.
        m_following = m_ragdollBone != null;
    }

    /// <summary>
    /// LateUpdate runs after Update and animation, so the ragdoll pose overrides the animated one
    /// each frame.
    /// </summary>
    private void LateUpdate()
    {
        if (m_following && m_ragdollBone != null)
        {
            transform.SetPositionAndRotation(m_ragdollBone.position, m_ragdollBone.rotation);
        }
    }

    public void BeginRecord(float a_duration, float a_interval)
    {
        // Always at least one slot. For example, a duration of 1 and an interval of 0.25 give 4.
        int poseCount = Mathf.Max(1, Mathf.CeilToInt(a_duration / a_interval));

        m_recordedPositions = new Vector3[poseCount];
        m_recordedRotations = new Quaternion[poseCount];
        m_recordStartTime = Time.time;
        m_recordInterval = a_interval;
        m_recordedCount = 0;

        // Writes slot 0 with the pose at the start time.
        ProcessRecord(Time.time);
    }

    public void ProcessRecord(float a_time)
    {
        // Every slot up to the current one takes the present pose, so frames skipped by a long
        // frame repeat it. Calls past the last slot change nothing.
        int index = Mathf.FloorToInt((a_time - m_recordStartTime) / m_recordInterval);

        while (m_recordedCount <= index && m_recordedCount < m_recordedPositions.Length)
        {
            m_recordedPositions[m_recordedCount] = transform.position;
            m_recordedRotations[m_recordedCount] = transform.rotation;
            ++m_recordedCount;
        }
    }

    public void CompleteRecord()
    {
        ProcessRecord(Time.time);
    }

    public void BeginReanimate()
    {
        // Stops following so that playback can set the transform.
        m_following = false;
    }

    public void BeginPlay()
    {
        PlayPose(m_recordedCount - 1);
    }

    /// <summary>
    /// Plays the recording backwards: 0 is the last pose recorded, 1 the first.
    /// </summary>
    public void ProcessPlay(float a_progress)
    {
        if (m_recordedCount == 0)
            return;

        // For example, 4 poses and a progress of 0.5 give index 1.5, so pose 1 blends toward pose
        // 2 by 0.5.
        float index = (1.0f - Mathf.Clamp01(a_progress)) * (m_recordedCount - 1);
        int indexA = Mathf.CeilToInt(index);
        // At index 0 both ends are pose 0.
        int indexB = Mathf.Max(0, indexA - 1);
        float t = index - indexB;

        transform.position = Vector3.Lerp(m_recordedPositions[indexB], m_recordedPositions[indexA], t);
        transform.rotation = Quaternion.Slerp(m_recordedRotations[indexB], m_recordedRotations[indexA], t);
    }

    public void CompletePlay()
    {
        PlayPose(0);
    }

    /// <summary>
    /// Blends the bone from its played pose back to the pose the animation gives it.
    /// </summary>
    public void ProcessReanimate(float a_progress)
    {
        if (m_recordedCount == 0)
            return;

        // Progress 0 gives the first recorded pose, and 1 leaves the transform's current pose.
        transform.position = Vector3.Lerp(m_recordedPositions[0], transform.position, a_progress);
        transform.rotation = Quaternion.Slerp(m_recordedRotations[0], transform.rotation, a_progress);
    }

    public void CompleteReanimate()
    {
        m_following = false;
        m_ragdollBone = null;
        // Drops the recording, so later plays and reanimations do nothing.
        m_recordedCount = 0;
    }

    public void CancelReanimate()
    {
        // Resumes following only if a ragdoll bone is still set.
        m_following = m_ragdollBone != null;
    }

    private void PlayPose(int a_index)
    {
        // Does nothing when nothing was recorded or the index is out of range.
        if (a_index < 0 || a_index >= m_recordedCount)
            return;

        transform.position = m_recordedPositions[a_index];
        transform.rotation = m_recordedRotations[a_index];
    }
}
