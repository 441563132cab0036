/*
 * Two NodeCanvas action tasks work on an objective channel taken from a blackboard parameter. One
 * moves the channel to an objective by index, and the other sets the state of the channel's
 * current objective. Each task finishes in OnExecute by calling EndAction, whether or not it
 * changed anything, so the graph moves on straight away.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Moves an objective channel on to one of its objectives.
[Category("Objectives")]
[Name("Set Objective Index")]
public class SetObjectiveIndexTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<ObjectiveChannel> m_channel = new BBParameter<ObjectiveChannel>();

    [SerializeField, HideInInspector]
    public BBParameter<int> m_targetIndex = new BBParameter<int>();

    protected override string info
    {
        get { return "Set " + m_channel + " objective to " + m_targetIndex; }
    }

    protected override void OnExecute()
    {
        // With no channel bound, the index is not applied, but the action still ends.
        if (m_channel.value != null)
        {
            m_channel.value.SetIndex(m_targetIndex.value);
        }
        EndAction();
    }
}

// Sets the state of an objective channel's current objective.
[Category("Objectives")]
[Name("Set Objective State")]
public class SetObjectiveStateTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<ObjectiveChannel> m_channel = new BBParameter<ObjectiveChannel>();

    [SerializeField, HideInInspector]
    public ObjectiveChannel.Objective.StateType m_state;

    protected override string info
    {
        get { return "Set " + m_channel + " objective " + m_state; }
    }

    protected override void OnExecute()
    {
        // The state is only set when both the channel and its current objective exist. Otherwise
        // it is dropped without any report.
        if (m_channel.value != null && m_channel.value.CurrentObjective != null)
        {
            m_channel.value.CurrentObjective.SetState(m_state);
        }
        EndAction();
    }
}
