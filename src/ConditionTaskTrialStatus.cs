/*
 * Passes when the agent trial's status equals the chosen status; a missing trial fails.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Trials")]
[Name("Check Trial Status")]
public class ConditionTaskTrialStatus : ConditionTask<Trial>
{
    /// <summary>
    /// Compared by equality with the trial's Status, and may be bound to a blackboard variable.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<Trial.StatusType> m_status = new BBParameter<Trial.StatusType>();

    //-----------------------------------------------------------------------

    protected override string info {
        get {
            return string.Format("{0} status is {1}", agentInfo, m_status);
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        Trial trial = agentObject;
        if (trial != null && trial.Status == m_status.value)
            return true;

        return false;
    }
}
