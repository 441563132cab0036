/*
 * Lists which template bodies receive the impulse when a ragdoll spawns.
 */
using UnityEngine;

public class RagdollDefinition : MonoBehaviour
{
    [SerializeField]
    private Transform[] m_impulseBodies = null;

    public Transform[] ImpulseBodies { get { return m_impulseBodies; } }
}
