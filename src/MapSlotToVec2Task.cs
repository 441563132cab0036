/*
 * Copies a map slot's grid position into a blackboard Vector2, writing (-1, -1) when the slot
 * parameter is null, then ends at once.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Category("✫ Blackboard")]
[Name("MapLayoutSlot to Vector2")]
public class MapSlotToVec2Task : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<MapLayoutSlot> m_from = new BBParameter<MapLayoutSlot>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<Vector2> m_to = new BBParameter<Vector2>();

    protected override void OnExecute()
    {
        if(!m_from.isNull)
        {
            m_to.value = m_from.value.GridPosition;
        }
        else
        {
            m_to.value = new Vector2(-1, -1);
        }
        EndAction();
    }
}
