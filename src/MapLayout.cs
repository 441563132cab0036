/*
 * Builds and queries the on-screen grid of a map: its slots, the walls between them, and the sets
 * of hidden and visibility-ignoring slots. Load turns MapLayoutData into slot objects with their
 * spices and, optionally, cards, then walls and index lists; Save writes the same state back,
 * indexed by grid position. Slots use integer grid coordinates, with x growing right and y growing
 * down, which is negative z in local space. Walls are found by index: the horizontal wall under
 * cell (x, y) is y * GridWidth + x, and the vertical wall right of it is y * (GridWidth - 1) + x.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapLayout : MonoBehaviour {
	/// <summary>
	/// Gap added to the slot prefab size between neighbouring cells; slot and wall positions both
	/// use this pitch.
	/// </summary>
	private readonly Vector2 m_gridSpacing = new Vector2(50, 50);

	private Fentera.Data.MapLayoutData.OrderMethodType m_orderMethod;
	private int m_gridWidth;
	private int m_gridHeight;
	private List<MapLayoutSlot> m_slots = new List<MapLayoutSlot>();
	private List<MapLayoutMapWall> m_verticalWalls = new List<MapLayoutMapWall>();
	private List<MapLayoutMapWall> m_horizontalWalls = new List<MapLayoutMapWall>();
	private MapLayoutSlot m_entry;
	private MapLayoutSlot m_exitSlot;
	private List<MapLayoutSlot> m_visibilityIgnoreSlots = new List<MapLayoutSlot>();
	private List<MapLayoutSlot> m_hiddenSlots = new List<MapLayoutSlot>();

	public int GridWidth {
		get { return m_gridWidth; }
	}

	public int GridHeight {
		get { return m_gridHeight; }
	}

	public Fentera.Data.MapLayoutData.OrderMethodType OrderMethod {
		get { return m_orderMethod; }
	}

	public List<MapLayoutSlot> Slots {
		get { return m_slots; }
	}

	public List<MapLayoutMapWall> VerticalWalls {
		get { return m_verticalWalls; }
	}

	public List<MapLayoutMapWall> HorizontalWalls {
		get { return m_horizontalWalls; }
	}

	public MapLayoutSlot Entry {
		get { return m_entry; }
		set { m_entry = value; }
	}

	public MapLayoutSlot ExitSlot {
		get { return m_exitSlot; }
		set { m_exitSlot = value; }
	}

	/// <summary>
	/// Cells with no slot object count as empty; for example, a 3 x 3 grid with 4 slots holding
	/// cards gives 9 - 4 = 5.
	/// </summary>
	public int EmptySlotCount {
		get { return GridWidth * GridHeight - Slots.Count(s => s.Cards.Count > 0); }
	}

	public IEnumerable<MapLayoutSlot> ActionableSlots {
		get { return Slots.Where(s => s.IsActionable(this)); }
	}

	public List<MapLayoutSlot> VisibilityIgnoreSlots {
		get { return m_visibilityIgnoreSlots; }
		set { m_visibilityIgnoreSlots = value; }
	}

	public IEnumerable<MapLayoutMapWall> Walls {
		get {
			foreach (MapLayoutMapWall wall in m_verticalWalls) {
				yield return wall;
			}

			foreach (MapLayoutMapWall wall in m_horizontalWalls) {
				yield return wall;
			}
		}
	}

	/// <summary>
	/// Negative indices return null. Otherwise the index is turned into grid coordinates with the
	/// layout's order method, and the result is null when no slot sits there.
	/// </summary>
	public static MapLayoutSlot GetSlot(MapLayout a_layout, int a_index) {
		if (a_index < 0) {
			return null;
		}
				
		Vector2 coords = Fentera.Data.MapLayoutData.GetCoords(a_layout.OrderMethod, a_layout.GridWidth, a_index);
		return a_layout.GetSlot(coords);
	}

	public static int GetSlotIndex(MapLayout a_mapLayout, MapLayoutSlot a_slot) {
		return Fentera.Data.MapLayoutData.GetIndex(a_mapLayout.OrderMethod, a_mapLayout.GridWidth, a_mapLayout.GridWidth, (int)a_slot.GridPosition.x, (int)a_slot.GridPosition.y);
	}

	public void Load(Fentera.Data.MapLayoutData a_data, Fentera.Data.MapData a_mapData, bool a_instantiateCards) {
		m_orderMethod = a_data.OrderMethod;
		m_gridWidth = a_data.GridWidth;
		m_gridHeight = a_data.GridHeight;

		// Card creation is deferred to a later pass that runs after the walls and the entry slot
		// are set up.
		List<KeyValuePair<MapLayoutSlot, Fentera.Data.MapSlotData>> slotCardsToLoad = new List<KeyValuePair<MapLayoutSlot, Fentera.Data.MapSlotData>>();

		for (int i = 0; i < a_data.SlotData.Length; i++) {
			Fentera.Data.MapSlotData slotData = a_data.SlotData[i];
			// Cells that allow no card category get no slot object, so lookups by index or
			// position return null for them.
			if (slotData.AllowedCategories == Fentera.Data.CardCategories.None) {
				continue;
			}

			MapLayoutSlot gridSlot = CreateSlot(slotData, i);

			if (a_instantiateCards) {
				slotCardsToLoad.Add(new KeyValuePair<MapLayoutSlot, Fentera.Data.MapSlotData>(gridSlot, slotData));
			}
			else {
				// Without instantiation, the slot only keeps the saved data for its cards.
				gridSlot.PrefillData = slotData;
			}

			gridSlot.RepositionCards();

			foreach (Fentera.Data.SpiceData spiceData in slotData.SpiceData) {
				Spice spice = AssetManager.Instance.Spices.GetById(spiceData.Id);
				// Spice ids not found in the asset library are skipped.
				if (spice != null) {
					Spice.Create(spice, gridSlot, spiceData);
				}
			}
		}

		for (int i = 0; i < a_data.HorizWallData.Length; i++) {
			Fentera.Data.MapWallData wallData = a_data.HorizWallData[i];
			CreateWall(wallData, i, MapWall.Direction.Horizontal, true);
		}

		for (int i = 0; i < a_data.VertWallData.Length; i++) {
			Fentera.Data.MapWallData wallData = a_data.VertWallData[i];
			CreateWall(wallData, i, MapWall.Direction.Vertical, true);
		}

		// A slot flagged Entry in its data already set m_entry during CreateSlot; only when none
		// did is the entry taken from the map's current slot index.
		if (Entry == null && a_mapData != null) {
			Entry = GetSlot(this, a_mapData.CurrentSlotIndex);
		}

		for (int i = 0; i < slotCardsToLoad.Count; i++) {
			KeyValuePair<MapLayoutSlot, Fentera.Data.MapSlotData> kvp = slotCardsToLoad[i];
			foreach (Fentera.Data.CardData cardData in kvp.Value.CardData) {

				// Card entries with an empty id are skipped, and each created card is darkened
				// according to its Complete flag.
				if (!string.IsNullOrEmpty(cardData.Id)) {
					EncounterCard card = Card.Create(cardData, kvp.Key) as EncounterCard;
					card.Darken(card.Complete);
				}
			}
		}

		// Both index lists are rebuilt from scratch, and indices that match no slot are dropped.
		m_visibilityIgnoreSlots = new List<MapLayoutSlot>();
		for (int i = 0; i < a_data.VisibilityIgnoreSlots.Count; i++) {
			int slotIndex = a_data.VisibilityIgnoreSlots[i];
			MapLayoutSlot slot = GetSlot(this, slotIndex);
			if (slot != null) {
				m_visibilityIgnoreSlots.Add(slot);
			}
		}

		m_hiddenSlots = new List<MapLayoutSlot>();
		for (int i = 0; i < a_data.HiddenSlots.Count; i++) {
			int slotIndex = a_data.HiddenSlots[i];
			MapLayoutSlot slot = GetSlot(this, slotIndex);
			if (slot != null) {
				m_hiddenSlots.Add(slot);
			}
		}
	}

	public Fentera.Data.MapLayoutData Save() {
		Fentera.Data.MapLayoutData data = new Fentera.Data.MapLayoutData();
		data.OrderMethod = OrderMethod;

		// Every cell gets a blank entry first, so cells without a slot still save as empty; slots
		// then overwrite the entry at the index of their grid position.
		for (int i = 0; i < data.SlotData.Length; i++) {
			data.SlotData[i] = new Fentera.Data.MapSlotData();
		}

		foreach (MapLayoutSlot slot in Slots) {
			Fentera.Data.MapSlotData slotData = slot.SaveMapSlotData();
			// Entry is set from m_entry, so only the current entry slot is flagged.
			slotData.Entry = (slot == m_entry);

			int index = Fentera.Data.MapLayoutData.GetIndex(OrderMethod, GridWidth, GridHeight, (int)slot.GridPosition.x, (int)slot.GridPosition.y);
			data.SlotData[index] = slotData;
		}

		data.VisibilityIgnoreSlots = new List<int>();
		for (int i = 0; i < m_visibilityIgnoreSlots.Count; i++) {
			MapLayoutSlot slot = m_visibilityIgnoreSlots[i];
			int slotIndex = GetSlotIndex(this, slot);

			data.VisibilityIgnoreSlots.Add(slotIndex);
		}

		data.HiddenSlots = new List<int>();
		for (int i = 0; i < m_hiddenSlots.Count; i++) {
			MapLayoutSlot slot = m_hiddenSlots[i];
			int slotIndex = GetSlotIndex(this, slot);

			data.HiddenSlots.Add(slotIndex);
		}

		foreach (MapLayoutMapWall wall in m_horizontalWalls) {
			Fentera.Data.MapWallData wallData = wall.SaveMapWallData();
			// Walls are written back at their own Index, the same index Load used when creating
			// them.
			data.HorizWallData[wall.Index] = wallData;
		}

		foreach (MapLayoutMapWall wall in m_verticalWalls) {
			Fentera.Data.MapWallData wallData = wall.SaveMapWallData();
			data.VertWallData[wall.Index] = wallData;
		}

		return data;
	}

	public MapLayoutSlot CreateSlot(Fentera.Data.MapSlotData a_slotData, int a_index) {
		Vector2 coords = Fentera.Data.MapLayoutData.GetCoords(OrderMethod, GridWidth, a_index);
		int x = (int)coords.x;
		int y = (int)coords.y;
		return CreateSlot(x, y, a_slotData);
	}

	public MapLayoutSlot CreateSlot(int x, int y, Fentera.Data.MapSlotData a_slotData) {
		MapLayoutSlot prefab = Map.Instance.MapLayoutSlotPrefab;
		MapLayoutSlot slot = Instantiate(prefab);
		slot.gameObject.name = "(" + x + ", " + y + ")";
		slot.transform.parent = this.transform;

		// The grid is centred on the layout's origin. For example, with GridWidth 3 and a pitch of
		// 150, xStart is -150, so columns 0, 1 and 2 sit at -150, 0 and 150. Rows start at
		// positive z and step toward negative z.
		float xStart = -(prefab.Size.x + m_gridSpacing.x) * ((GridWidth - 1) / 2f);
		float ZStart = (prefab.Size.y + m_gridSpacing.y) * ((GridHeight - 1) / 2f);
		float xStep = x * (prefab.Size.x + m_gridSpacing.x);
		float zStep = y * (prefab.Size.y + m_gridSpacing.y);

		slot.transform.localPosition = new Vector3(xStart + xStep, 0, ZStart - zStep);
		slot.transform.localRotation = Quaternion.identity;
		slot.transform.localScale = Vector3.one;

		slot.GridPosition = new Vector2(x, y);

		if (a_slotData.Entry) {
			m_entry = slot;
		}

		slot.LoadMapSlotData(a_slotData);

		m_slots.Add(slot);

		// Walls only learn about this slot if both wall lists already hold walls.
		RefreshNeighbouringWalls(slot);

		return slot;
	}

	public MapLayoutSlot GetSlot(Vector2 a_gridPosition) {
		// CreateSlot sets grid positions from whole numbers, so the exact comparison matches them.
		return m_slots.FirstOrDefault(s => s.GridPosition.x == a_gridPosition.x && s.GridPosition.y == a_gridPosition.y);
	}

	public MapLayoutSlot GetSlot(float x, float y) {
		return m_slots.FirstOrDefault(s => s.GridPosition.x == x && s.GridPosition.y == y);
	}

	/// <summary>
	/// Returns true only if the slot was hidden and is now shown. HideSlot mirrors this and returns
	/// false for a slot that is already hidden.
	/// </summary>
	public bool ShowSlot(MapLayoutSlot a_slot) {
		if (m_hiddenSlots.Contains(a_slot)) {
			m_hiddenSlots.Remove(a_slot);
			a_slot.SetShow();
			return true;
		}
		return false;
	}

	public bool HideSlot(MapLayoutSlot a_slot) {
		if (!m_hiddenSlots.Contains(a_slot)) {
			m_hiddenSlots.Add(a_slot);
			a_slot.SetHide();
			return true;
		}
		return false;
	}

	public bool CheckIgnoreVisibilityRange(MapLayoutSlot a_slot) {
		if (m_visibilityIgnoreSlots.Contains(a_slot)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts only walls that are both visible and impassable.
	/// </summary>
	public bool HasWalls() {
		for (int i = 0; i < m_horizontalWalls.Count; i++) {
			if (m_horizontalWalls[i].Visible && m_horizontalWalls[i].Impassable) {
				return true;
			}
		}

		for (int i = 0; i < m_verticalWalls.Count; i++) {
			if (m_verticalWalls[i].Visible && m_verticalWalls[i].Impassable) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks the four walls around the slot using the index scheme: for GridWidth 4 and slot (2,
	/// 1), up is horizontal 2, down is horizontal 6, left is vertical 4 and right is vertical 5.
	/// The x guards are needed because at column 0 the left index would hit the last vertical wall
	/// of the previous row.
	/// </summary>
	public bool IsSlotNextToWall(MapLayoutSlot a_slot) {
		if (m_verticalWalls.Count > 0 && m_horizontalWalls.Count > 0) {
			int index = (int) (a_slot.GridPosition.y - 1) * GridWidth + (int) a_slot.GridPosition.x;
			MapLayoutMapWall wallUp = GetWall(index, m_horizontalWalls);
			if (wallUp != null && wallUp.Impassable) {
				return true;
			}

			index = (int) a_slot.GridPosition.y * (GridWidth - 1) + (int) a_slot.GridPosition.x - 1;
			MapLayoutMapWall wallLeft = a_slot.GridPosition.x > 0 ? GetWall(index, m_verticalWalls) : null;
			if (wallLeft != null && wallLeft.Impassable) {
				return true;
			}

			index = (int) a_slot.GridPosition.y * GridWidth + (int) a_slot.GridPosition.x;
			MapLayoutMapWall wallDown = GetWall(index, m_horizontalWalls);
			if (wallDown != null && wallDown.Impassable) {
				return true;
			}

			index = (int) a_slot.GridPosition.y * (GridWidth - 1) + (int) a_slot.GridPosition.x;
			MapLayoutMapWall wallRight = a_slot.GridPosition.x < GridWidth - 1 ? GetWall(index, m_verticalWalls) : null;
			if (wallRight != null && wallRight.Impassable) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same index arithmetic as IsSlotNextToWall, but each side is only linked when the
	/// neighbouring cell lies inside the grid. Edge slots are therefore never attached to walls of
	/// another row or to indices outside the grid.
	/// </summary>
	private void RefreshNeighbouringWalls(MapLayoutSlot a_newSlot) {
		if (m_verticalWalls.Count > 0 && m_horizontalWalls.Count > 0) {
			int up = (int) (a_newSlot.GridPosition.y - 1) * GridWidth + (int) a_newSlot.GridPosition.x;
			int left = (int) (a_newSlot.GridPosition.y) * (GridWidth - 1) + (int) a_newSlot.GridPosition.x - 1;
			int down = (int) (a_newSlot.GridPosition.y) * GridWidth + (int) a_newSlot.GridPosition.x;
			int right = (int) (a_newSlot.GridPosition.y) * (GridWidth - 1) + (int) a_newSlot.GridPosition.x;

			Debug.LogFormat("Refreshing {0} - {1},{2},{3},{4} (TLBR) {5},{6}", a_newSlot.GridPosition, up, left, down, right, GridWidth, GridHeight);

			if (a_newSlot.GridPosition.y > 0) {
				AddNeighbour(up, a_newSlot, m_horizontalWalls);
			}
			if (a_newSlot.GridPosition.y < GridHeight - 1) {
				AddNeighbour(down, a_newSlot, m_horizontalWalls);
			}

			if (a_newSlot.GridPosition.x > 0) {
				AddNeighbour(left, a_newSlot, m_verticalWalls);
			}
			if (a_newSlot.GridPosition.x < GridWidth - 1) {
				AddNeighbour(right, a_newSlot, m_verticalWalls);
			}
		}
	}

	/// <summary>
	/// Linear search that returns null when no wall has that index.
	/// </summary>
	private MapLayoutMapWall GetWall(int a_index, List<MapLayoutMapWall> a_collection) {
		return a_collection.FirstOrDefault(w => w.Index == a_index);
	}
	
	private void AddNeighbour(int a_index, MapLayoutSlot a_slot, List<MapLayoutMapWall> a_collection) {
		MapLayoutMapWall wall = GetWall(a_index, a_collection);
		if (wall != null) {
			wall.AddNeighbour(a_slot);
		}
	}

	public void CreateWall(Fentera.Data.MapWallData a_data, int a_index, MapWall.Direction a_direction, bool a_spawnEffect) {
		GameObject go = new GameObject(string.Format("Wall_{0}_{1}", a_direction, a_index));
		go.transform.parent = transform;

		MapLayoutMapWall wall = go.AddComponent<MapLayoutMapWall>();
		wall.Init(this, a_index, a_direction);

		wall.transform.localRotation = Quaternion.identity;
		wall.transform.localScale = Vector3.one;
		wall.transform.localPosition = GetWallPosition(a_index, a_direction);
		wall.LoadMapWallData(a_data, a_spawnEffect);

		// Each wall gets a random yaw of up to 3 degrees either way, and vertical walls are also
		// turned 90 degrees.
		float r = UnityEngine.Random.Range(-3f, 3f);

		if (a_direction == MapWall.Direction.Vertical) {
			m_verticalWalls.Add(wall);
			wall.transform.localRotation = Quaternion.Euler(0, 90 + r, 0);
		}
		else {
			m_horizontalWalls.Add(wall);
			wall.transform.localRotation = Quaternion.Euler(0, r, 0);
		}
	}

	/// <summary>
	/// Splits the index into a row and a column using the number of walls per row: GridWidth for
	/// horizontal walls, GridWidth - 1 for vertical ones. It then shifts half a pitch right for
	/// vertical walls or half a pitch down for horizontal ones. For example, with GridWidth 4,
	/// vertical index 5 is row 1, column 2, halfway between slots (2, 1) and (3, 1).
	/// </summary>
	public Vector3 GetWallPosition(int a_index, MapWall.Direction a_direction) {
		MapLayoutSlot prefab = Map.Instance.MapLayoutSlotPrefab;

		int width = a_direction == MapWall.Direction.Horizontal ? GridWidth : GridWidth - 1;

		int horizontalI = a_index / width;
		int verticalI = a_index - horizontalI * width;

		float xStart = -(prefab.Size.x + m_gridSpacing.x) * ((GridWidth - 1) / 2f);
		float zStart = (prefab.Size.y + m_gridSpacing.y) * ((GridHeight - 1) / 2f);
		float xStep = verticalI * (prefab.Size.x + m_gridSpacing.x);
		float zStep = horizontalI * (prefab.Size.y + m_gridSpacing.y);

		if (a_direction == MapWall.Direction.Vertical) {
			xStep += ((prefab.Size.x + m_gridSpacing.x) / 2f);
		}
		else if (a_direction == MapWall.Direction.Horizontal) {
			zStep += ((prefab.Size.y + m_gridSpacing.y) / 2f);
		}

		return new Vector3(xStart + xStep, 0, zStart - zStep);
	}

	public MapLayoutMapWall GetWallBetween(MapLayoutSlot a_slotA, MapLayoutSlot a_slotB) {
		if (a_slotA == null || a_slotB == null) {
			return null;
		}

		return GetWallBetween(a_slotA.GridPosition, a_slotB.GridPosition);
	}

	public MapLayoutMapWall GetWallInDirection(MapLayoutSlot a_slot, Vector2 a_direction) {
		if (a_slot == null) {
			return null;
		}
		
		return GetWallInDirection(a_slot.GridPosition, a_direction);
	}

	public MapLayoutMapWall GetWallInDirection(Vector2 a_slot, Vector2 a_direction) {
		Vector2 neighbourSlot = a_slot + a_direction;
		return GetWallBetween(a_slot, neighbourSlot);
	}

	/// <summary>
	/// Meant for neighbouring positions. A change in x picks the vertical wall at the smaller x in
	/// A's row; otherwise it picks the horizontal wall below the smaller y in A's column. For
	/// example, with GridWidth 4, (1, 2) and (2, 2) give vertical index 2 * 3 + 1 = 7. Identical
	/// positions return null.
	/// </summary>
	public MapLayoutMapWall GetWallBetween(Vector2 a_posA, Vector2 a_posB) {
		Vector2 dir = (a_posA - a_posB);

		if (dir.x == 0 && dir.y == 0) {
			return null;
		}

		int index = -1;
		List<MapLayoutMapWall> collection = m_verticalWalls;

		if (dir.x != 0) {
			collection = m_verticalWalls;
			int x = (int) Mathf.Min(a_posA.x, a_posB.x);
			int y = (int) a_posA.y;

			index = y * (GridWidth - 1) + x;
		}
		else if (dir.y != 0) {
			collection = m_horizontalWalls;
			int x = (int) a_posA.x;
			int y = (int) Mathf.Min(a_posA.y, a_posB.y);

			index = y * (GridWidth) + x;
		}

		return collection.FirstOrDefault(w => w.Index == index);
	}

	/// <summary>
	/// Calls Discard on every vertical wall, then every horizontal wall; the wall lists themselves
	/// are left as they are.
	/// </summary>
	public void DiscardWalls() {
		foreach (MapLayoutMapWall wall in Walls) {
			wall.Discard();
		}
	}
}
