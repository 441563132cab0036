/*
 * Sets the map's visibility range from a blackboard int, and ends only when the map calls back
 * through the EndAction passed to SetVisibility.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category( "Map" )]
[Name( "Update Map Visibility" )]
public class MapVisibilityTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_range = new BBParameter<int>();

    public MapVisibilityTask() { }

    protected override string info
      => "Update Map Visibility to " + m_range;

    protected override void OnExecute()
    {
        base.OnExecute();

        Map.Instance.SetVisibility( m_range.value , EndAction );
    }
}
