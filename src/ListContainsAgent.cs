/*
 * Passes when the task's agent object, cast to T, is an element of the blackboard list.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard/Lists")]
[Description("Check if the agent is contained in the target list")]
public class ListContainsAgent<T> : ConditionTask where T : class
{
    [SerializeField,HideInInspector]
    public BBParameter<List<T>> m_targetList;

    //--------------------------------------

    protected override string info
    {
        get { return m_targetList + " contains " + agent; }
    }

    //--------------------------------------

    protected override bool OnCheck()
    {
        // An agent object that is not a T becomes null through the as cast, so the check then asks
        // whether the list holds a null entry.
        return m_targetList.value.Contains(agent.Object as T);
    }
}
