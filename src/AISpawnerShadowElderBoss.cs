/*
 * An AISpawnerSimple that also exposes a serialized thrall Transform.
 */
using UnityEngine;

public class AISpawnerShadowElderBoss : AISpawnerSimple
{
    [SerializeField] private Transform m_thrallTransform;

    public Transform ThrallTransform { get { return m_thrallTransform; } }
}
