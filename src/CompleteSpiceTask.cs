/*
 * Sets the Complete flag of the spice agent to the blackboard bool, which defaults to true, then
 * ends the action at once.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Category("Spice")]
[Name("Complete Spice")]
public class CompleteSpiceTask : BaseSpiceTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_complete = new BBParameter<bool>(true);

    protected override string info { get { return string.Format("Set {0} complete to {1}", this.agentInfo, this.m_complete.value); } }

    protected override void OnExecute()
    {
        this.SpiceAgent.Complete = this.m_complete.value;
        this.EndAction();
    }
}
