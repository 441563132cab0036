/*
 * Passes when a pendulum task is running and its result equals the chosen chance type; with no
 * running task the check fails.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Pendulum")]
[Name("Pendulum Result")]
public class ConditionTaskPendulumResult : ConditionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<ChanceType> m_result;

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        return PendulumTask.RunningTask != null && PendulumTask.RunningTask.Result == m_result.value;
    }
}
