/*
 * Looks up the map layout slot at the blackboard Vector2 through the current map's layout and
 * stores it in the target, then ends at once.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Category("✫ Blackboard")]
[Name("Vector2 to MapLayoutSlot")]
public class Vec2ToMapSlotTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<Vector2> m_from = new BBParameter<Vector2>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<MapLayoutSlot> m_to = new BBParameter<MapLayoutSlot>();

    protected override void OnExecute()
    {
        m_to.value = Map.Instance.MapLayout.GetSlot(m_from.value);
        EndAction();
    }
}
