using UnityEngine;

/// <summary>
/// Puts the player in a disabled state when lit by a holy torch flurry
/// </summary>
public class ActionFlurried : ActionDisabled
{
    /// <summary>
    /// Serialized so each instance can set its own effect names in the inspector; ActionFrozen
    /// returns fixed names instead.
    /// </summary>
    [SerializeField]
    private string                  m_startEffect       = "flurried_start";

    [SerializeField]
    private string                  m_stopEffect        = "flurried_stop";

    /// <summary>
    /// Gets the effect
    /// </summary>
    protected override string StartEffect
    {
        get { return m_startEffect; }
    }

    /// <summary>
    /// Gets the effect
    /// </summary>
    protected override string StopEffect
    {
        get { return m_stopEffect; }
    }
}
