/*
 * Spawns a copy of the agent spice on the slot read from the blackboard, turns it to the chosen
 * direction, and stores a link to it in the target variable.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;
using System.Collections.Generic;

[Name("Create Spice")]
[Category("Spice")]
public class CreateSpiceTask : BaseSpiceTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<MapLayoutSlot> m_slot = new BBParameter<MapLayoutSlot>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<Spice.Direction> m_rotation = new BBParameter<Spice.Direction>(Spice.Direction.Up);

    [SerializeField]
    [HideInInspector]
    public BBParameter<SpiceLink> m_target = new BBParameter<SpiceLink>();

    protected override string info {
        get {
           return string.Format("Create {0} on {1}", this.agentInfo, this.m_slot);
        }
    }

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "meeple";
        }
    }

    protected override void OnExecute()
    {
        m_target.value = new SpiceLink(CreateSpice());
        EndAction();
    }

    /// <summary>
    /// Returns null when either the agent spice or the slot is missing. The target then still gets
    /// a new link, wrapping null.
    /// </summary>
    private Spice CreateSpice()
    {
        Spice result = null;
        Spice spice = this.SpiceAgent;
        if(spice != null)
        {
            MapLayoutSlot slot = m_slot.value;
            if(slot != null)
            {
                result = Spice.Create(spice, slot);
                // Spice.GetRotation converts the direction enum to a rotation, which is applied as
                // the local rotation of the new spice.
                result.transform.localRotation = Spice.GetRotation(m_rotation.value);
            }
        }
        return result;
    }
}
