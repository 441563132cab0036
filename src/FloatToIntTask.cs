/*
 * Copies a blackboard float into a blackboard int and ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Float to Int")]
[Category("✫ Blackboard")]
public class FloatToIntTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<float> m_source = new BBParameter<float>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_target = new BBParameter<int>();

    protected override void OnExecute() 
    {
        // The cast truncates toward zero: 2.7 becomes 2, and -2.7 becomes -2.
        m_target.value = (int)m_source.value;

        EndAction();
    }
}
