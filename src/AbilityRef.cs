using UnityEngine;

/// <summary>
/// Sits on the reference of a piece of equipment that carries an ability, so that cards can show the ability's
/// cooldown and the hits it needs without loading the equipment.
/// </summary>
public class AbilityRef : MonoBehaviour
{
    [SerializeField]
    private float m_cooldown;

    /// <summary>
    /// Number of hits the ability needs, shown on cards without loading the equipment.
    /// </summary>
    [SerializeField]
    private int m_attackCounterTarget;

    public float Cooldown { get { return m_cooldown; } }
    public int AttackCounterTarget { get { return m_attackCounterTarget; } }
}
