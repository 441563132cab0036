/*
 * Turns a difference value into an effect-name suffix, using three ascending thresholds: below the
 * first gives an empty string, and above the last gives "_slow".
 */
using UnityEngine;

public class CardContainerEffectConfig : ScriptableObject {
    [SerializeField] private float m_containerEffectThresholdIgnore = 0.1f;
    [SerializeField] private float m_containerEffectThresholdFast = 0.3f;
    [SerializeField] private float m_containerEffectThresholdMedium = 0.6f;

    /// <summary>
    /// With the defaults, 0.05 gives empty, 0.3 gives "_fast" (the bound is inclusive), 0.45 gives
    /// "_medium" and 0.7 gives "_slow".
    /// </summary>
    public string GetEffectType(float a_diff)
    {
        if(a_diff < m_containerEffectThresholdIgnore)
        {
            return string.Empty;
        }
        else if(a_diff <= m_containerEffectThresholdFast)
        {
            return "_fast";
        }
        else if (a_diff <= m_containerEffectThresholdMedium)
        {
            return "_medium";
        }
        else
        {
            return "_slow";
        }
    }
}
