/*
 * Replaces an animated character with a physics ragdoll spawned from a template prefab and later
 * blends it back. Switching hides the listed renderers, spawns the template at the character's
 * pose, stops animation, and turns on physics for each RagdollBody. It then hands the instance to
 * each RagdollLink under this object, applies an impulse and records the motion. Reanimation calls
 * BeginReanimate, then ProcessReanimate with rising progress, then CompleteReanimate or
 * CancelReanimate. It plays the recording backwards, then lerps the ragdoll onto the character as
 * animation restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ragdoll : MonoBehaviour
{
    public delegate void ReanimatedDelegate();

    public delegate void RigidbodyDelegate(Rigidbody a_body);

    [SerializeField]
    private Transform m_ragdollTemplatePrefab = null;

    [SerializeField]
    private Renderer[] m_skinnedRenderersToHide = null;

    [SerializeField]
    private float m_reanimateDuration = 3.0f;

    /// <summary>
    /// Fraction of reanimation progress at which reverse playback of the recording ends and direct
    /// lerping toward the character begins; 0.925 leaves the last 7.5% for the lerp.
    /// </summary>
    [SerializeField]
    private float m_reanimateLerpProgress = 0.925f;

    [SerializeField]
    private float m_ragdollRecordDuration = 2.0f;

    [SerializeField]
    private float m_ragdollRecordInterval = 0.05f;

    private Transform m_ragdollInstance = null;

    private RagdollBody[] m_ragdollBodies = null;

    private RagdollLink[] m_ragdollLinks = null;

    /// <summary>
    /// Maps each direct child of the ragdoll instance to its same-named character transform and
    /// back; CopyPose fills it and LerpReanimate reads it.
    /// </summary>
    private Dictionary<Transform, Transform> m_transformRelationships = new Dictionary<Transform, Transform>();

    private Coroutine m_recordCoroutine = null;

    private bool[] m_hiddenSkinnedRenderers = null;

    /// <summary>
    /// Non-null only while a reanimation runs, which is what IsActive checks.
    /// </summary>
    private float? m_reanimateTime = null;

    private bool m_reanimateLerping = false;

    public Transform RagdollTemplatePrefab { get { return m_ragdollTemplatePrefab; } }

    public Transform SceneParent { get { return m_ragdollInstance; } }

    public RagdollBody[] RagdollBodies { get { return m_ragdollBodies; } }

    public RagdollLink[] RagdollLinks { get { return m_ragdollLinks; } }

    public bool IsActive
    {
        get
        {
            return m_ragdollInstance != null && !m_reanimateTime.HasValue;
        }
    }

    public void SwitchToRagdoll(Vector3 a_position, Vector3 a_impulse, bool a_impulseAway)
    {
        StartCoroutine(DoSwitchToRagdoll(a_position, a_impulse, a_impulseAway));
    }

    public void ReanimateFromRagdoll(ReanimatedDelegate a_onReanimated)
    {
        StartCoroutine(DoReanimateFromRagdoll(a_onReanimated));
    }

    /// <summary>
    /// Stops recording and animation, makes every body kinematic and snaps it to its latest
    /// recorded pose, and lets links prepare. The body and link arrays must come from a prior
    /// switch.
    /// </summary>
    public void BeginReanimate()
    {
        m_reanimateTime = Time.time;

        TerminateRecordCoroutine();

        Animation animation = GetComponent<Animation>();
        Animator animator = GetComponent<Animator>();

        if (animation != null)
        {
            animation.Stop();
            animation.enabled = false;
        }
        else if (animator != null)
        {
            animator.StopPlayback();
            animator.enabled = false;
        }

        foreach (RagdollBody body in m_ragdollBodies)
        {
            body.EnableRagdollComponents(false);
            body.BeginPlay();
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.BeginReanimate();

            link.BeginPlay();
        }
    }

    /// <summary>
    /// Maps overall progress onto two phases. With the default 0.925, progress 0.5 becomes
    /// InverseLerp(0, 0.925, 0.5) ≈ 0.54 of reverse playback. Progress 0.9625 falls in the lerp
    /// phase and becomes InverseLerp(0.925, 1, 0.9625) = 0.5.
    /// </summary>
    public void ProcessReanimate(float a_progress)
    {
        if (a_progress < m_reanimateLerpProgress)
        {
            a_progress = Mathf.InverseLerp(0.0f, m_reanimateLerpProgress, a_progress);

            foreach (RagdollBody body in m_ragdollBodies)
            {
                body.ProcessPlay(a_progress);
            }

            foreach (RagdollLink link in m_ragdollLinks)
            {
                link.ProcessPlay(a_progress);
            }
        }
        else
        {
            if (!m_reanimateLerping)
            {
                BeginReanimateLerping();
            }

            a_progress = Mathf.InverseLerp(m_reanimateLerpProgress, 1.0f, a_progress);

            LerpReanimate(a_progress);
        }
    }

    /// <summary>
    /// Also runs the playback-to-lerp switch if progress never reached the threshold. It restores
    /// the renderers' saved flags, destroys the instance and clears state so IsActive turns false.
    /// </summary>
    public void CompleteReanimate()
    {
        if (!m_reanimateLerping)
        {
            BeginReanimateLerping();
        }

        for (int i = 0; i < m_skinnedRenderersToHide.Length; i++)
        {
            Renderer hideRenderer = m_skinnedRenderersToHide[i];

            if (hideRenderer != null)
            {
                hideRenderer.enabled = m_hiddenSkinnedRenderers[i];
            }
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.CompleteReanimate();
        }

        TerminateRecordCoroutine();

        m_transformRelationships.Clear();

        Destroy(m_ragdollInstance.gameObject);

        m_ragdollInstance = null;
        m_ragdollLinks = null;
        m_reanimateTime = null;
        m_reanimateLerping = false;
    }

    /// <summary>
    /// Hands the bodies back to physics; the ragdoll instance stays and reanimation state is
    /// cleared, so IsActive is true again.
    /// </summary>
    public void CancelReanimate()
    {
        foreach (RagdollBody body in m_ragdollBodies)
        {
            body.EnableRagdollComponents(true);
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.CancelReanimate();
        }

        TerminateRecordCoroutine();

        m_reanimateTime = null;
        m_reanimateLerping = false;
    }

    private void TerminateRecordCoroutine()
    {
        if (m_recordCoroutine != null)
        {
            StopCoroutine(m_recordCoroutine);
            m_recordCoroutine = null;
        }
    }

    /// <summary>
    /// Snaps bodies and links to the first recorded pose, then re-enables Animation or Animator and
    /// fires its Reanimate trigger, so the character animates while LerpReanimate pulls the ragdoll
    /// onto it.
    /// </summary>
    private void BeginReanimateLerping()
    {
        m_reanimateLerping = true;

        foreach (RagdollBody body in m_ragdollBodies)
        {
            body.CompletePlay();
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.CompletePlay();
        }

        Animation animation = GetComponent<Animation>();
        Animator animator = GetComponent<Animator>();

        if (animation != null)
        {
            animation.enabled = true;
            animation.SendMessage("Trigger", "Reanimate");
        }
        else if (animator != null)
        {
            animator.enabled = true;
            animator.SetTrigger("Reanimate");
        }
    }

    /// <summary>
    /// Drives a full reanimation once per frame over m_reanimateDuration; with 3 seconds, 1.5
    /// seconds in gives progress 0.5.
    /// </summary>
    private IEnumerator DoReanimateFromRagdoll(ReanimatedDelegate a_onReanimated)
    {
        BeginReanimate();

        float time = Time.time;

        while ((Time.time - time) < m_reanimateDuration)
        {
            float progress = (Time.time - time) / m_reanimateDuration;

            ProcessReanimate(progress);

            yield return null;
        }

        // The loop exits before progress reaches 1, so this final call lands the lerp exactly on
        // the character's pose.
        ProcessReanimate(1.0f);
        
        CompleteReanimate();

        if (a_onReanimated != null)
        {
            a_onReanimated();
        }
    }

    private IEnumerator DoSwitchToRagdoll(Vector3 a_position, Vector3 a_impulse, bool a_impulseAway)
    {
        yield return new WaitForFixedUpdate();

        // Saves each renderer's enabled flag before hiding it so CompleteReanimate can restore it;
        // null entries keep false and are skipped in both places.
        m_hiddenSkinnedRenderers = new bool[m_skinnedRenderersToHide.Length];

        for (int i = 0; i < m_skinnedRenderersToHide.Length; i++)
        {
            Renderer hideRenderer = m_skinnedRenderersToHide[i];

            if (hideRenderer != null)
            {
                m_hiddenSkinnedRenderers[i] = hideRenderer.enabled;
                hideRenderer.enabled = false;
            }
        }

        m_ragdollInstance = Instantiate(m_ragdollTemplatePrefab, transform.position, transform.rotation);
        CopyPose(transform, m_ragdollInstance);

        Animation animation = GetComponent<Animation>();
        Animator animator = GetComponent<Animator>();

        if (animation != null)
        {
            animation.Stop();
            animation.enabled = false;
        }
        else if (animator != null)
        {
            animator.StopPlayback();
            animator.enabled = false;
        }

        m_ragdollBodies = m_ragdollInstance.GetComponentsInChildren<RagdollBody>();

        foreach (RagdollBody body in m_ragdollBodies)
        {
            body.EnableRagdollComponents(true);
        }

        // Links are gathered from the character's hierarchy, not the instance, and each is given
        // the instance.
        m_ragdollLinks = GetComponentsInChildren<RagdollLink>();

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.SwitchToRagdoll(m_ragdollInstance);
        }

        // The template root must carry a RagdollDefinition; with no impulse bodies listed, no
        // impulse is applied.
        RagdollDefinition ragdollDefinition = m_ragdollInstance.GetComponent<RagdollDefinition>();

        Transform[] impulseBodies = ragdollDefinition.ImpulseBodies;

        if (impulseBodies.Length > 0)
        {
            // Pushing away swaps the hit point for the bodies' centroid and points each share out
            // from it. Bodies at (0,0,0) and (2,0,0) give centroid (1,0,0), so an impulse of
            // length 10 pushes the first 5 along −x and the second 5 along +x.
            if (a_impulseAway)
            {
                a_position = Vector3.zero;

                for (int i = 0; i < impulseBodies.Length; i++)
                {
                    a_position += impulseBodies[i].position;
                }

                a_position /= impulseBodies.Length;
            }

            // The even split keeps the total impulse the same for any body count.
            float scalar = 1.0f / impulseBodies.Length;

            for (int i = 0; i < impulseBodies.Length; i++)
            {
                Rigidbody body = impulseBodies[i].GetComponent<Rigidbody>();
                Vector3 position = body.ClosestPointOnBounds(a_position);

                Vector3 impulse = a_impulse * scalar;

                if (a_impulseAway)
                {
                    impulse = (body.transform.position - a_position).normalized * impulse.magnitude;
                }

                body.AddForceAtPosition(impulse, position, ForceMode.Impulse);
            }
        }

        TerminateRecordCoroutine();

        m_recordCoroutine = StartCoroutine(RecordBodies());
    }

    private IEnumerator RecordBodies()
    {
        foreach (RagdollBody body in m_ragdollBodies)
        {
            body.BeginRecord(m_ragdollRecordDuration, m_ragdollRecordInterval);
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.BeginRecord(m_ragdollRecordDuration, m_ragdollRecordInterval);
        }

        yield return new WaitForFixedUpdate();

        float time = Time.time;

        while ((Time.time - time) < m_ragdollRecordDuration)
        {
            foreach (RagdollBody body in m_ragdollBodies)
            {
                body.ProcessRecord(Time.time);
            }

            foreach (RagdollLink link in m_ragdollLinks)
            {
                link.ProcessRecord(Time.time);
            }

            yield return new WaitForFixedUpdate();
        }

        foreach (RagdollBody body in m_ragdollBodies)
        {
            body.CompleteRecord();
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.CompleteRecord();
        }
    }

    private void LerpReanimate(float a_progress)
    {
        // Only direct children of the instance, the set CopyPose mapped, are moved. Each frame
        // blends from the current pose, so progress 1 lands exactly on the character's transforms.
        foreach (Transform transform in m_ragdollInstance)
        {
            if (m_transformRelationships.TryGetValue(transform, out Transform target))
            {
                Vector3 position = Vector3.Lerp(transform.position, target.position, a_progress);
                Quaternion rotation = Quaternion.Slerp(transform.rotation, target.rotation, a_progress);

                transform.SetPositionAndRotation(position, rotation);
            }
        }

        foreach (RagdollLink link in m_ragdollLinks)
        {
            link.ProcessReanimate(a_progress);
        }
    }

    private void CopyPose(Transform a_from, Transform a_to)
    {
        // Rebuilds the map on every switch. Each direct child of a_to needs a same-named transform
        // under a_from, and both directions are stored; two children matching the same transform
        // make Dictionary.Add throw.
        m_transformRelationships.Clear();

        foreach (Transform to in a_to)
        {
            Transform from = ObjectUtils.FindChild(a_from, to.name);

            to.SetPositionAndRotation(from.position, from.rotation);

            m_transformRelationships.Add(from, to);
            m_transformRelationships.Add(to, from);
        }
    }

    /// <summary>
    /// Takes over only the template and reanimate duration, then looks up each hidden renderer by
    /// its object name under a_newParent. Missing matches stay null and are listed in the returned
    /// text, which is empty when all were found.
    /// </summary>
    public string Copy(Ragdoll a_from, Transform a_newParent)
    {
        m_ragdollTemplatePrefab = a_from.m_ragdollTemplatePrefab;
        m_reanimateDuration = a_from.m_reanimateDuration;

        string error = string.Empty;

        Renderer[] skinnedMeshRenderers = new Renderer[a_from.m_skinnedRenderersToHide.Length];

        for (int i = 0; i < a_from.m_skinnedRenderersToHide.Length; i++)
        {
            Transform skinnedMeshRendererTransform = ObjectUtils.FindChild(a_newParent, a_from.m_skinnedRenderersToHide[i].transform.name);

            if (skinnedMeshRendererTransform != null)
            {
                skinnedMeshRenderers[i] = skinnedMeshRendererTransform.GetComponent<Renderer>();
            }

            if (skinnedMeshRenderers[i] == null)
            {
                error += "Could not find replacement SkinnedMeshRenderer " + a_from.m_skinnedRenderersToHide[i].transform.name + " on " + a_newParent.name + "'s ragdoll\n";
            }
        }

        m_skinnedRenderersToHide = skinnedMeshRenderers;

        return error;
    }
}
