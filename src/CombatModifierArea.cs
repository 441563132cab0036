/*
 * Derives a modifier value from the live proxy areas that share a configured effect. It scans the
 * static list of all areas and counts matches either as areas or as summed targets. That count is
 * bounded and then multiplied by a fixed per-unit value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatModifierArea : CombatModifier
{
    public enum Count
    {
        Instances,
        Targets
    }

    [SerializeField]
    private CombatEffectProxy m_proxyEffect;

    [SerializeField]
    private float m_value;

    [SerializeField]
    private int m_min;

    [SerializeField]
    private int m_max;

    [SerializeField]
    private Count m_count;

    protected override float GetValue( Targetable a_targetable )
    {
        int l_result = 0;
        List<CombatProxyArea> l_areas = CombatProxyArea.AllAreas;
        for( int i = 0; i < l_areas.Count; i++ )
        {
            CombatProxyArea l_area = l_areas[i];
            // The Unity bool check skips null or destroyed entries. Areas holding another effect
            // are not counted.
            if( l_area && l_area.Effect == m_proxyEffect )
            {
                switch( m_count )
                {
                    case Count.Instances:
                        {
                            l_result++;
                            break;
                        }
                    case Count.Targets:
                        {
                            l_result += l_area.NumberOfTargets;
                            break;
                        }
                    default:
                        {
                            throw new NotSupportedException();
                        }
                }
            }
        }

        // A bound of zero or less is off. Min is applied before max, so if both are set with min
        // above max, max wins: min 4 and max 2 gives 2.
        if( m_min > 0 )
        {
            l_result = Mathf.Max( m_min, l_result );
        }

        if( m_max > 0 )
        {
            l_result = Mathf.Min( m_max, l_result );
        }

        // Example: value 0.1 with three matching areas counted as Instances and max 2 gives 0.1 *
        // 2 = 0.2. With min 5 and no matches, the result is 0.5.
        return m_value * l_result;
    }
}
