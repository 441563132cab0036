/*
 * Base for components that change a TieredCombatEffects determinant; Start looks for one on this
 * object and, if none is found, on its parents.
 */
using UnityEngine;

public class TieredCombatEffectsModifier : MonoBehaviour
{
    protected TieredCombatEffects m_tieredCombatEffects;

    /// <summary>
    /// Null until Start has run, so subclasses check it before each use.
    /// </summary>
    public TieredCombatEffects Effects { get { return m_tieredCombatEffects; } }

    //------------------------------------------------------------------------//

    protected virtual void Start()
    {
        m_tieredCombatEffects = GetComponent<TieredCombatEffects>();
        if (m_tieredCombatEffects == null)
        {
            m_tieredCombatEffects = GetComponentInParent<TieredCombatEffects>();
        }
    }
}
