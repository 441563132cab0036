/*
 * Removes the map wall held in a blackboard parameter, if one is set, and then ends the action.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Walls")]
[Name("Remove Map Wall")]
public class RemoveMapWallTask : ActionTask {
    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutMapWall> m_mapWallLocation = new BBParameter<MapLayoutMapWall>();

    protected override void OnExecute() {
        base.OnExecute();

        // Make sure the wall isn't null, then remove it
        if (!m_mapWallLocation.isNull) {
            m_mapWallLocation.value.RemoveWall();
        }

        EndAction();
    }
}
