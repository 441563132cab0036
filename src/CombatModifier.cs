/*
 * Base for serialized modifiers that change a float combat value. The static Modify asks a
 * subclass's GetValue for a number, read from either the source or the target. It then combines
 * that number with the incoming value using the chosen mode and clamps the result. A null modifier
 * behaves as Add with zero, so the value passes through only the full-range clamp.
 */
using System;
using UnityEngine;

public abstract class CombatModifier : MonoBehaviour
{
    public enum Entity
    {
        Target,
        Source
    }

    /// <summary>
    /// AddRatio and SubtractRatio treat the modifier value as a fraction of the current value, so
    /// 0.2 means plus or minus 20 percent.
    /// </summary>
    public enum Mode
    {
        Multiply,
        Add,
        Subtract,
        Min,
        Max,
        AddRatio,
        SubtractRatio,
    }

    [SerializeField]
    private Entity m_entity;

    [SerializeField]
    private Mode m_mode;

    /// <summary>
    /// Lower bound is in x and upper bound in y. The default spans the whole float range, so an
    /// unset clamp leaves finite results unchanged.
    /// </summary>
    [SerializeField]
    private Vector2 m_clamp = new Vector2( float.MinValue, float.MaxValue );

    /// <summary>
    /// The mode is applied first and the clamp last, so the clamp bounds the final value, not the
    /// modifier value. With an incoming 10: Multiply 1.5 gives 15, AddRatio 0.2 gives 12,
    /// SubtractRatio 0.25 gives 7.5, and Min 4 gives 4. A clamp of (0, 10) then turns the 15 into
    /// 10.
    /// </summary>
    public static void Modify( CombatModifier a_modifier, Targetable a_source, Targetable a_target, ref float a_value )
    {
        float l_modifierValue = 0f;
        Vector2 l_clamp = new Vector2( float.MinValue, float.MaxValue );
        if( a_modifier != null )
        {
            Targetable l_targetable = a_modifier.GetEntity( a_source, a_target );

            l_modifierValue = a_modifier.GetValue( l_targetable );
            l_clamp = a_modifier.m_clamp;
        }

        // With no modifier, the Add branch adds the zero set above. A mode outside the listed
        // cases throws NotSupportedException.
        switch( a_modifier != null ? a_modifier.m_mode : Mode.Add )
        {
            case Mode.Multiply:
                {
                    a_value *= l_modifierValue;
                }
                break;
            case Mode.Add:
                {
                    a_value += l_modifierValue;
                }
                break;
            case Mode.Subtract:
                {
                    a_value -= l_modifierValue;
                }
                break;
            case Mode.Min:
                {
                    a_value = Mathf.Min( a_value, l_modifierValue );
                }
                break;
            case Mode.Max:
                {
                    a_value = Mathf.Max( a_value, l_modifierValue );
                }
                break;
            case Mode.AddRatio:
                {
                    a_value += ( a_value * l_modifierValue );
                }
                break;
            case Mode.SubtractRatio:
                {
                    a_value -= ( a_value * l_modifierValue );
                }
                break;
            default:
                {
                    throw new NotSupportedException();
                }
        }

        a_value = Mathf.Clamp( a_value, l_clamp.x, l_clamp.y );
    }

    /// <summary>
    /// Chooses whose data GetValue reads: Target returns a_target and Source returns a_source. Any
    /// other enum value throws.
    /// </summary>
    private Targetable GetEntity( Targetable a_source, Targetable a_target )
    {
        switch( m_entity )
        {
            case Entity.Target:
                {
                    return a_target;
                }
            case Entity.Source:
                {
                    return a_source;
                }
            default:
                {
                    throw new NotSupportedException();
                }
        }
    }

    /// <summary>
    /// Each subclass supplies the number here, receiving whichever targetable GetEntity picked.
    /// </summary>
    protected abstract float GetValue( Targetable a_targetable );
}
