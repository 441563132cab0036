using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// checks the power of an ai controller
/// </summary>
public class ConditionTaskAIPower : ConditionTask<AIController>
{
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public int m_power;

    #region Constructors

    /// <summary>
    /// info
    /// </summary>
    protected override string info { get { return "AI power is " + m_power; } }

	#endregion
    #region Protected Methods

    /// <summary>
    /// check condition
    /// </summary>
    /// <returns></returns>
    protected override bool OnCheck()
    {
        // Exact match only. A controller whose power is above or below m_power fails.
        return agentObject.Power == m_power;
    }

    #endregion
}
