using UnityEngine;

// I am a map wall.
public class MapLayoutMapWall : MonoBehaviour
{
  public struct WallSlotNeighbours
  {
    public MapLayoutSlot SlotA;
    public MapLayoutSlot SlotB;
  }

  Fentera.Data.MapWallData m_prefillData;

  bool m_visible;
  bool m_pendingVisibility;
  string m_wallModel;

  MapWall m_mapWall;
  
  public int Index
  {
    get { return m_index; }
  }

  int m_x;
  int m_y;
  int m_index;

  MapWall.Direction m_direction;
  public MapWall.Direction Direction
  {
    get { return m_direction; }
  }

  WallSlotNeighbours m_neighbours;

  public bool Impassable
  {
    get
    {
      // Kept in step with the live wall by AddWall and RemoveWall.
      return m_prefillData.HasWall;
    }
  }
  
  public bool Visible
  {
    get { return m_visible; }
  }
  
  void OnDestroy()
  {
    // Unsubscribe so the slots stop calling into a destroyed wall.
    ClearNeighbours();
  }

  // I belong to a layout. I shall be added to this layout at the provided index in the correct direction.
  public void Init(MapLayout a_layout, int a_index, MapWall.Direction a_direction)
  {
    m_index = a_index;
    m_direction = a_direction;

    int width = a_layout.GridWidth;
    // Vertical walls lie between neighbouring columns, so each row has one fewer of them than the
    // grid is wide. With width 5, index 12 gives x=2, y=2 for a horizontal wall and x=0, y=3 for a
    // vertical one.
    int w = (a_direction == MapWall.Direction.Horizontal) ? width : (width - 1);

    m_y = a_index / w;
    m_x = a_index - (m_y * w);

    InitVisibility(a_layout);
  }
  
  void InitVisibility(MapLayout a_layout)
  {
    // guys I belong to these two slots.
    GetNeighbours(a_layout);
    UpdateVisibility();
  }
  
  void ClearNeighbours()
  {
    if (m_neighbours.SlotA != null)
    {
      m_neighbours.SlotA.OnSlotVisibilityChangeEvent -= MapLayoutSlot_OnSlotVisibilityChangeEvent;
      m_neighbours.SlotA.CardArrivedEvent -= MapLayoutSlot_CardArrivedEvent;
      m_neighbours.SlotA.CardReleasedEvent -= MapLayoutSlot_CardReleasedEvent;
    }

    if (m_neighbours.SlotB != null)
    {
      m_neighbours.SlotB.OnSlotVisibilityChangeEvent -= MapLayoutSlot_OnSlotVisibilityChangeEvent;
      m_neighbours.SlotB.CardArrivedEvent -= MapLayoutSlot_CardArrivedEvent;
      m_neighbours.SlotB.CardReleasedEvent -= MapLayoutSlot_CardReleasedEvent;
    }
  }
  
  void MapLayoutSlot_CardReleasedEvent(Card a_card)
  {
    // If our pending visiblity is true then it really should be true
    SetVisibility(m_pendingVisibility);
  }
  
  void MapLayoutSlot_CardArrivedEvent(Card a_card)
  {
    // If our pending visiblity is false then it really should be false
    SetVisibility(m_pendingVisibility);
  }

  void MapLayoutSlot_OnSlotVisibilityChangeEvent(bool a_visible)
  {
    UpdateVisibility();
  }

  public void LoadMapWallData (Fentera.Data.MapWallData a_data, bool a_spawnEffect)
  {
    m_prefillData = a_data;
    
    m_visible = a_data.Visible;
    m_wallModel = a_data.WallModel;
    
    if (a_data.HasWall)
    {
      AddWall(a_data.WallModel, a_spawnEffect);
    }
  }

  public Fentera.Data.MapWallData SaveMapWallData()
  {
    // Starts from the loaded data so other fields round-trip; only visibility and model are
    // overwritten.
    Fentera.Data.MapWallData saveData = new Fentera.Data.MapWallData(m_prefillData);
    
    saveData.Visible = m_visible;
    saveData.WallModel = m_wallModel;

    return saveData;
  }

  public void AddWall (string a_wallType, bool a_spawnAnimation)
  {
    // A wall holds one model at most; a second add returns without refreshing the map.
    if (m_mapWall != null)
    {
      return;
    }

    MapWall wall = null;

    // An empty type falls back to the challenge's wall. With neither, HasWall stays as it was, but
    // the map is still refreshed.
    if (!string.IsNullOrEmpty(a_wallType))
    {
      MapWall spiceWallPrefab = AssetManager.Instance.MapWalls.GetById(a_wallType);
      wall = MapWall.Create(spiceWallPrefab, transform, a_spawnAnimation);
    }
    else if (Challenge.Instance.MapWall != null)
    {
      // Use the challenges map wall
      wall = MapWall.Create(Challenge.Instance.MapWall, transform, a_spawnAnimation);
    }
    
    if (wall != null)
    {
      // The stored model may be empty, so a later reload also falls back to the challenge's wall.
      m_wallModel = a_wallType;
      m_prefillData.HasWall = true;
      m_mapWall = wall;      
    }

    Map.Instance.RefreshVisibility(null);
  }

  public void RemoveWall()
  {
    if (m_mapWall != null)
    {
      m_mapWall.Destroy("spice_destroyed");
      m_mapWall = null;
    }

    // Cleared even when no model existed, so the wall is passable afterwards either way.
    m_prefillData.HasWall = false;

    Map.Instance.RefreshVisibility(null);
  }
  
  public void Discard()
  {
    RemoveWall();
    ClearNeighbours();
  }
  
  public void SetVisibility(bool a_visible, bool a_setPending = false)
  {
    if (a_setPending)
    {
      m_pendingVisibility = a_visible;
    }

    // SetActive is skipped when nothing changes, but the pending value above is still recorded.
    if (m_visible == a_visible)
    {
      return;
    }

    gameObject.SetActive(a_visible);
    m_visible = a_visible;
  }

  public void UpdateVisibility()
  {
    // Turn on visibility percent if one or both of my neighbors are revealed
    bool slotAVisible = m_neighbours.SlotA != null ? !m_neighbours.SlotA.Hidden : false;
    bool slotBVisible = m_neighbours.SlotB != null ? !m_neighbours.SlotB.Hidden : false;
    
    // If one of the two slots is visible, then this wall should be visible.
    bool wallVisible = slotAVisible || slotBVisible;
    // Passing true records this as the pending value, which a card arriving or leaving a neighbour
    // slot later reapplies.
    SetVisibility(wallVisible, true);
  }

  public void AddNeighbour(MapLayoutSlot a_slot)
  {
    // If the slot is null, return. Else, if we dont have a slot A set that, else if we don't have a slot B set that. 

    if (a_slot == null)
    {
      return;
    }
    
    if (m_neighbours.SlotA == null)
    {
      m_neighbours.SlotA = a_slot;      
      m_neighbours.SlotA.OnSlotVisibilityChangeEvent += MapLayoutSlot_OnSlotVisibilityChangeEvent;
      m_neighbours.SlotA.CardArrivedEvent += MapLayoutSlot_CardArrivedEvent;
      m_neighbours.SlotA.CardReleasedEvent += MapLayoutSlot_CardReleasedEvent;
    }
    else if (m_neighbours.SlotB == null)
    {
      m_neighbours.SlotB = a_slot;
      m_neighbours.SlotB.OnSlotVisibilityChangeEvent += MapLayoutSlot_OnSlotVisibilityChangeEvent;
      m_neighbours.SlotB.CardArrivedEvent += MapLayoutSlot_CardArrivedEvent;
      m_neighbours.SlotB.CardReleasedEvent += MapLayoutSlot_CardReleasedEvent;
    }
    else
    {
      // A third slot is not attached, but visibility is still recomputed below.
      Debug.LogErrorFormat("Trying to add neighbour {0} to wall {3}-{4} when two are already assigned: {1} and {2}", a_slot.GridPosition, m_neighbours.SlotA.GridPosition, m_neighbours.SlotB.GridPosition, m_direction, m_index);
    }
    
    UpdateVisibility();
  }

  public void RemoveNeighbour(MapLayoutSlot a_slot)
  {
    if (m_neighbours.SlotA == a_slot)
    {
      m_neighbours.SlotA.OnSlotVisibilityChangeEvent -= MapLayoutSlot_OnSlotVisibilityChangeEvent;
      m_neighbours.SlotA.CardArrivedEvent -= MapLayoutSlot_CardArrivedEvent;
      m_neighbours.SlotA.CardReleasedEvent -= MapLayoutSlot_CardReleasedEvent;
      m_neighbours.SlotA = null;
    }
    else if (m_neighbours.SlotB == a_slot)
    {
      m_neighbours.SlotB.OnSlotVisibilityChangeEvent -= MapLayoutSlot_OnSlotVisibilityChangeEvent;
      m_neighbours.SlotB.CardArrivedEvent -= MapLayoutSlot_CardArrivedEvent;
      m_neighbours.SlotB.CardReleasedEvent -= MapLayoutSlot_CardReleasedEvent;
      m_neighbours.SlotB = null;
    }
  }

  // Get the two slots I belong to
  void GetNeighbours(MapLayout a_layout)
  {
    Vector2 positionA;
    Vector2 positionB;

    if (m_direction == MapWall.Direction.Horizontal)
    {
      // I am a HORIZONTAL WALL!
      positionA = new Vector2(m_x, m_y);
      // Horizontal walls separate (x,y) from (x,y+1), and vertical walls separate (x,y) from
      // (x+1,y). AddNeighbour ignores a null slot.
      positionB = new Vector2(m_x, m_y + 1);
    }
    else
    {
      // I am a VERTICAL WALL
      positionA = new Vector2(m_x, m_y);
      positionB = new Vector2(m_x + 1, m_y);
    }

    AddNeighbour(a_layout.GetSlot(positionA));
    AddNeighbour(a_layout.GetSlot(positionB));
  }
}
