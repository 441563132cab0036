using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Puts a wall on a wall place of the map: the given kind of wall, or the challenge's wall when none is given.
[Category("Map")]
[Name("Add Map Wall")]
public class AddMapWallTask : ActionTask
{
  [SerializeField, HideInInspector]
  public BBParameter<MapWallLink> m_mapWallType = new BBParameter<MapWallLink>();

  [SerializeField, HideInInspector]
  public BBParameter<MapLayoutMapWall> m_mapWallLocation = new BBParameter<MapLayoutMapWall>();

  protected override string info
  {
    get { return "Add " + m_mapWallType + " wall at " + m_mapWallLocation; }
  }

  protected override void OnExecute()
  {
    // With no location nothing is added, but the action still ends.
    if (m_mapWallLocation.value != null)
    {
      // A null wall type is passed when no type link is given.
      string wallType = m_mapWallType.value != null ? m_mapWallType.value.Id : null;
      m_mapWallLocation.value.AddWall(wallType, true);
    }
    EndAction();
  }
}
