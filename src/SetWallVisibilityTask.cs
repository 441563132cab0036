/*
 * Sets the visibility of the wall held in a blackboard parameter to the chosen flag, then ends at
 * once. If no wall is bound, nothing changes and the task still ends.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

using UnityEngine;


[Category("Walls"), Name("Set Wall Visibility")]
public class SetWallVisibilityTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutMapWall> m_mapWallLocation = new BBParameter<MapLayoutMapWall>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_visible = new BBParameter<bool>();

    protected override void OnExecute()
    {
        base.OnExecute();

        if(!m_mapWallLocation.isNull)
        {
            m_mapWallLocation.value.SetVisibility(m_visible.value, false);
        }

        EndAction();
    }
}
