/*
 * Clamps a blackboard int into the range min to max and writes it back to the same parameter, so
 * 12 with min 0 and max 10 becomes 10. The action completes at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("✫ Blackboard")]
[Name("Clamp Int")]
public class ClampIntTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_min = new BBParameter<int>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_max = new BBParameter<int>();

    protected override void OnExecute()
    {
        m_value.value = Mathf.Clamp(m_value.value, m_min.value, m_max.value);

        EndAction();
    }
}
