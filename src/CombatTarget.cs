/*
 * Describes where a hit lands: a Targetable, a position, or both. The Targetable-only constructor
 * sets the position to Vector3.zero, and the position-only constructor leaves Targetable null,
 * which the effects check before acting.
 */
using UnityEngine;

public struct CombatTarget
{
    private Targetable m_targetable;
    private Vector3 m_position;

    public CombatTarget(Targetable a_targetable)
    {
        m_targetable = a_targetable;
        m_position = Vector3.zero;
    }
    public CombatTarget(Vector3 a_position)
    {
        m_targetable = null;
        m_position = a_position;
    }
    public CombatTarget(Targetable a_targetable, Vector3 a_position)
    {
        m_targetable = a_targetable;
        m_position = a_position;
    }

    public Targetable Targetable { get { return m_targetable; } }
    public Vector3 Position { get { return m_position; } }
}
