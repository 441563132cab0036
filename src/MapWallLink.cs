/*
 * Serializable reference to a MapWall asset in the asset manager's wall library that can also
 * carry an instance id; it counts as null only when the instance id is empty and the base link
 * also reports null.
 */
using System;
using NodeCanvas.Framework;
using UnityEngine;

[Serializable]
public class MapWallLink : AssetLink<MapWall>, IAgentComponent
{
  public override Type Type
  {
    get { return typeof(MapWall); }
  }

  public override bool IsNull
  {
    get
    {
      return string.IsNullOrEmpty(m_instanceId) && base.IsNull;
    }
  }

  public override IAssetQuery<MapWall> AssetLibrary
  {
    get { return AssetManager.Instance.MapWalls; }
  }
  
  public string m_instanceId;
  public string InstanceId
  {
    get
    {
      return m_instanceId;
    }
    set
    {
      m_instanceId = value;
    }
  }

  public Component Component
  {
    get
    {
      return Resolve();
    }
  }
  
  public MapWallLink()
  {
  }
  
  public MapWallLink(MapWall a_mapWall)
  {
    Set(a_mapWall);
  }
}
