/*
 * Breaks one limb off into its own ragdoll piece. It swaps the limb's renderers and removes the
 * limb's transforms through the parent AnimationSetup. It then spawns the same-named child of the
 * parent Ragdoll's template and matches its pose. Finally it hands the piece to the limb's
 * RagdollLinks and applies a reduced impulse to its listed impulse bodies.
 */
using UnityEngine;

public class RagdollLimb : MonoBehaviour
{
    public delegate void RigidbodyDelegate(Rigidbody a_body);

    [SerializeField]
    private SkinnedMeshRenderer m_skinnedRendererToHide = null;

    [SerializeField]
    private SkinnedMeshRenderer m_skinnedRendererToShow = null;

    [SerializeField]
    private float m_impulseScalar = 0.25f;

    private Transform m_ragdollInstance = null;

    /// <summary>
    /// Static, so one hook set here is called for every limb's impulse bodies, each after that
    /// body's impulse is added.
    /// </summary>
    private static RigidbodyDelegate m_onBodyPrepare = null;

    public static RigidbodyDelegate OnBodyPrepare { get { return m_onBodyPrepare; } set { m_onBodyPrepare = value; } }

    private AnimationSetup AnimationSetup { get { return ObjectUtils.GetParent<AnimationSetup>(transform.parent); } }

    public void SwitchToRagdoll(Vector3 a_position, Vector3 a_impulse)
    {
        if (m_skinnedRendererToHide != null)
        {
            m_skinnedRendererToHide.enabled = false;
        }

        if (m_skinnedRendererToShow != null)
        {
            m_skinnedRendererToShow.enabled = true;
        }

        Transform[] transforms = GetComponentsInChildren<Transform>();

        AnimationSetup.RemoveTransforms(transforms);

        Transform radollTemplatePrefab = ObjectUtils.GetParent<Ragdoll>(transform.parent).RagdollTemplatePrefab;
        Transform ragdollLimbPrefab = ObjectUtils.FindChild(radollTemplatePrefab, transform.name);

        m_ragdollInstance = Instantiate(ragdollLimbPrefab, transform.position, transform.rotation);
        CopyPose(transform, m_ragdollInstance);

        RagdollLink[] links = GetComponentsInChildren<RagdollLink>();

        foreach (RagdollLink link in links)
        {
            link.SwitchToRagdoll(m_ragdollInstance);
        }

        Rigidbody[] bodies = m_ragdollInstance.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody body in bodies)
        {
            body.interpolation = RigidbodyInterpolation.Interpolate;
        }

        RagdollDefinition ragdollDefinition = m_ragdollInstance.GetComponent<RagdollDefinition>();

        Transform[] impulseBodies = ragdollDefinition.ImpulseBodies;

        if (impulseBodies.Length > 0)
        {
            // Each impulse body gets an equal share further scaled by m_impulseScalar: with two
            // bodies and 0.25, each receives a_impulse × 0.125. Unlike Ragdoll, there is no
            // push-away mode.
            float scalar = 1.0f / impulseBodies.Length * m_impulseScalar;

            Vector3 impulse = a_impulse * scalar;

            for (int i = 0; i < impulseBodies.Length; i++)
            {
                Rigidbody body = impulseBodies[i].GetComponent<Rigidbody>();
                Vector3 position = body.ClosestPointOnBounds(a_position);

                body.AddForceAtPosition(impulse, position, ForceMode.Impulse);

                if (m_onBodyPrepare != null)
                {
                    m_onBodyPrepare(body);
                }
            }
        }
    }

    private void CopyPose(Transform a_from, Transform a_to)
    {
        // Transform.Find with a plain name matches only direct children of a_from, and each direct
        // child of the piece must have such a match. No lookup map is kept, unlike Ragdoll.
        foreach (Transform transform in a_to)
        {
            Transform target = a_from.Find(transform.name);

            transform.SetPositionAndRotation(target.position, target.rotation);
        }
    }
}
