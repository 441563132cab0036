/*
 * Copies the index of an objective channel into an integer blackboard variable. If the channel is
 * null, the variable is left unchanged, and the action ends either way.
 */
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Category("Challenge/Objectives")]
[Name("Get Objective Index")]
public class GetObjectiveIndexTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<ObjectiveChannel> m_channel = new BBParameter<ObjectiveChannel>();

    [SerializeField, HideInInspector]
    public BBParameter<int> m_storeIn = new BBParameter<int>();

    protected override string info
    {
        get
        {
            return "Objective: Store " + m_channel + " index in " + m_storeIn;
        }
    }

    protected override void OnExecute()
    {
        if(m_channel.value != null)
        {
            m_storeIn.value = m_channel.value.Index;
        }
        EndAction();
    }
}
