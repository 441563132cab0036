/*
 * Holds a level's spawn layouts and a precomputed height grid of navigable points, and answers
 * spatial queries against both. BuildNavGrid raycasts a regular grid over the baked NavMesh and
 * keeps heights only for cells with a complete path to the first spawn set's player spawn. It then
 * crops the grid to those cells, and the heights and bounds are serialized. At Awake, InitNavGrid
 * re-derives the grid size and origin from the stored bounds, LevelManager is told the level
 * loaded, a spawn set is chosen if none was, and the AI spawns are gathered for the portal
 * queries. The query methods return lists that are reused across calls.
 */
using Fentera;
using System;
using Fentera.Cameras;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

[Serializable]
public class SpawnSet
{
	public Transform PlayerSpawn;
	public Transform[] EnemyAISpawns;
	public Transform[] FriendlyAISpawns;
}

[ExecuteInEditMode]
public class Level : MonoBehaviour 
{
	[SerializeField]
	private LevelSettings m_levelSettings;
	
	[SerializeField]
	private CameraDefinition m_defaultCameraPrefab;	

	[SerializeField]
	private SpawnSet[] m_spawnSets;

	[SerializeField]
	private GameObject m_navigationBake;
	
	/// <summary>
	/// Grid heights in row-major order, at index z * sizeX + x. float.MaxValue marks a cell with no
	/// reachable navigation point.
	/// </summary>
	[SerializeField, HideInInspector]
	private float[] m_navGrid;		
	
	/// <summary>
	/// Sizes and start coordinates are not serialized. InitNavGrid rebuilds them from these bounds
	/// and m_navGridSpacing, so the spacing must match the one used at build time for the stored
	/// indices to line up.
	/// </summary>
	[SerializeField, HideInInspector]
	private Bounds m_navGridBounds;
	
	[SerializeField]
	private bool m_debugNavGrid;

	[SerializeField]
	private Transform m_uniqueEncounterObjectSpawnTransform;

	[SerializeField]
	private bool m_isTrapLevel;

	[SerializeField]
	private AnimatedCamera m_introCamera;

	private Transform m_playerSpawn;
	private Transform[] m_enemyAISpawns;
	private Transform[] m_friendlyAISpawns;
	
	[SerializeField]
	private float m_navGridSpacing = 2.0f;

	private int m_navGridSizeX;

	private int m_navGridSizeZ;

	private float m_navGridStartX;

	private float m_navGridStartZ;

	/// <summary>
	/// AI spawns of the active set, with friendly spawns first. Awake gathers them for the portal
	/// queries.
	/// </summary>
	private List<Transform> m_allSpawns = new List<Transform>();

	/// <summary>
	/// These are shared result buffers: every query clears and refills the same list, so a caller
	/// must finish with a result before the next query of the same kind.
	/// </summary>
	private List<Vector3> m_navPointsQuery = new List<Vector3>();

	private List<Transform> m_transformsQuery = new List<Transform>();

	//
	// Accessors
	//
	public static Level Instance
	{
		get 
		{
			// Resolves through LevelManager's current level, and is null when no LevelManager
			// exists.
			if (LevelManager.Instance != null)
			{
				return LevelManager.Instance.CurrentLevel;
			}

			return null;
		}
	}

	public LevelSettings LevelSettings
	{
		get
		{
			return m_levelSettings;
		}
	}

	public CameraDefinition DefaultCameraPrefab
	{
		get
		{
			return m_defaultCameraPrefab;
		}
	}

	public Transform PlayerSpawn
	{
		get
		{
			return m_playerSpawn;
		}
	}

	public float NavGridSpacing
	{
		get
		{
			return m_navGridSpacing;
		}
	}

	public GameObject NavigationBake
	{
		get
		{
			return m_navigationBake;
		}
	}

	public SpawnSet[] SpawnSets
	{
		get
		{
			return m_spawnSets;
		}
	}

	public int SpawnSetCount
	{
		get
		{
			return m_spawnSets == null ? 0 : m_spawnSets.Length;
		}
	}

	public int SpawnSet
	{
		set
		{
			// The value must index m_spawnSets. An out-of-range value throws before any active
			// spawn changes.
			SpawnSet spawnSet = m_spawnSets[value];

			m_playerSpawn = spawnSet.PlayerSpawn;
			m_enemyAISpawns = spawnSet.EnemyAISpawns;
			m_friendlyAISpawns = spawnSet.FriendlyAISpawns;
		}
	}

	public bool IsTrapLevel
	{
		get
		{
			return m_isTrapLevel;
		}
	}	

	public AnimatedCamera IntroCamera
	{
		get
		{
			return m_introCamera;
		}
	}

	//
	// Unity
	//
	void Awake()
	{
		// Runs first so the grid sizes and origin exist before OnLevelLoaded or any query uses the
		// grid.
		InitNavGrid();

		if (LevelManager.Instance != null)
		{
			LevelManager.Instance.OnLevelLoaded(this);
		}

		// Without a pre-load (a dev run opens the level itself) LevelManager chose no spawn set: the level picks one.
		if (m_playerSpawn == null && SpawnSetCount > 0)
		{
			SpawnSet = UnityEngine.Random.Range(0, SpawnSetCount);
		}

		// Cleared before refilling so the list holds only the active set's spawns.
		m_allSpawns.Clear();
		m_allSpawns.AddRange(m_friendlyAISpawns);
		m_allSpawns.AddRange(m_enemyAISpawns);
	}

	//
	// Methods
	//
	public Transform GetSpawner(TeamType a_team, int a_index)
	{
		// The Player team maps to the friendly AI spawns and any other team throws
		// NotSupportedException. An index past the array also throws.
		switch (a_team)
		{
		case TeamType.Enemy:
			return m_enemyAISpawns[a_index];
		case TeamType.Player:
			return m_friendlyAISpawns[a_index];
		default:
			throw(new NotSupportedException());
		}
	}
	
	public List<Vector3> GetAllNavPoints()
	{
		// Walks every cell and places it in the world at start + index * spacing, skipping cells
		// marked float.MaxValue. An index past the stored array is logged and skipped.
		m_navPointsQuery.Clear();
		
		if (m_navGrid != null)
		{
			for (int z = 0; z < m_navGridSizeZ; z++)
			{
				float gridZ = m_navGridStartZ + (z * m_navGridSpacing);
				
				for (int x = 0; x < m_navGridSizeX; x++)
				{
					float gridX = m_navGridStartX + (x * m_navGridSpacing);
					int gridIndex = (z * m_navGridSizeX) + x;

					if (gridIndex >= m_navGrid.Length)
					{
						Debug.LogException(new Exception("GetAllNavPoints out of bounds on NavGrid in " + SceneManager.GetActiveScene().path));
						continue;
					}
					
					Vector3 gridPoint = new Vector3(gridX, m_navGrid[gridIndex], gridZ);
					
					if (gridPoint.y < float.MaxValue)
					{
						m_navPointsQuery.Add(gridPoint);
					}
				}
			}
		}
		
		return m_navPointsQuery;
	}

	public List<Vector3> GetNavPointsInRange(Vector3 a_origin, Vector2 a_range)
	{
		m_navPointsQuery.Clear();
		
		if (m_navGrid != null)
		{
			float gridMinX = m_navGridStartX;
			float gridMaxX = m_navGridStartX + (m_navGridSizeX * m_navGridSpacing);
			float gridMinZ = m_navGridStartZ;
			float gridMaxZ = m_navGridStartZ + (m_navGridSizeZ * m_navGridSpacing);
			
			float x = a_origin.x;
			float y = a_origin.y;
			float z = a_origin.z;
			// a_range.x is the minimum distance and a_range.y the maximum. The search square is
			// turned into cell indices, and because InverseLerp clamps to 0..1 the indices stay
			// within 0..size. For example, start X 0, spacing 2 and 50 columns span 0 to 100. An
			// origin at x 30 with range.y 10 gives InverseLerp(0, 100, 20) = 0.2, times 50 with
			// ceiling gives 10, and the end at 40 gives 20, so columns 10 to 20 are searched, at
			// world x 20 to 40.
			int startGridX = Mathf.CeilToInt(Mathf.InverseLerp(gridMinX, gridMaxX, x - a_range.y) * m_navGridSizeX);
			int endGridX = Mathf.FloorToInt(Mathf.InverseLerp(gridMinX, gridMaxX, x + a_range.y) * m_navGridSizeX);
			int startGridZ = Mathf.CeilToInt(Mathf.InverseLerp(gridMinZ, gridMaxZ, z - a_range.y) * m_navGridSizeZ);
			int endGridZ = Mathf.FloorToInt(Mathf.InverseLerp(gridMinZ, gridMaxZ, z + a_range.y) * m_navGridSizeZ);
			
			float minRangeSqrDist = a_range.x * a_range.x;
			float maxRangeSqrDist = a_range.y * a_range.y;
			
			// The < size bound drops the index equal to size that clamping can produce.
			for (int gridZ = startGridZ; gridZ <= endGridZ && gridZ < m_navGridSizeZ; gridZ++)
			{
				float gridPointZ = m_navGridStartZ + (gridZ * m_navGridSpacing);
				float gridPointZDist = gridPointZ - z;
				gridPointZDist = gridPointZDist * gridPointZDist;
				
				for (int gridX = startGridX; gridX <= endGridX && gridX < m_navGridSizeX; gridX++)
				{
					float gridPointX = m_navGridStartX + (gridX * m_navGridSpacing);
					float gridPointXDist = gridPointX - x;
					gridPointXDist = gridPointXDist * gridPointXDist;
					int gridIndex = (gridZ * m_navGridSizeX) + gridX;

					if (gridIndex >= m_navGrid.Length)
					{
						Debug.LogException(new Exception("GetNavPointsInRange out of bounds on NavGrid in " + SceneManager.GetActiveScene().path));
						continue;
					}
					
					float gridPointY = m_navGrid[gridIndex];
					
					if (gridPointY < float.MaxValue)
					{
						float gridPointYDist = gridPointY - y;
						gridPointYDist *= gridPointYDist;
						// The distance is full 3D, including height, and both range bounds are
						// inclusive.
						float distSqr = gridPointXDist + gridPointYDist + gridPointZDist;
						
						if (distSqr >= minRangeSqrDist && distSqr <= maxRangeSqrDist)
						{
							Vector3 gridPoint = new Vector3(gridPointX, gridPointY, gridPointZ);
							m_navPointsQuery.Add(gridPoint);
						}
					}
				}
			}
		}
		
		return m_navPointsQuery;
	}

	public Vector3 GetClosestNavPoint(Vector3 a_position)
	{
		Vector3? closestRetVal = null;
		
		if (m_navGrid != null)
		{
			float gridMinX = m_navGridStartX;
			float gridMaxX = m_navGridStartX + (m_navGridSizeX * m_navGridSpacing);
			float gridMinZ = m_navGridStartZ;
			float gridMaxZ = m_navGridStartZ + (m_navGridSizeZ * m_navGridSpacing);

			float x = a_position.x;
			float y = a_position.y;
			float z = a_position.z;
			// Only cells within 10 units of the position on x and z are searched, using the same
			// clamped index mapping as GetNavPointsInRange.
			int startGridX = Mathf.CeilToInt(Mathf.InverseLerp(gridMinX, gridMaxX, x - 10f) * m_navGridSizeX);
			int endGridX = Mathf.FloorToInt(Mathf.InverseLerp(gridMinX, gridMaxX, x + 10f) * m_navGridSizeX);
			int startGridZ = Mathf.CeilToInt(Mathf.InverseLerp(gridMinZ, gridMaxZ, z - 10f) * m_navGridSizeZ);
			int endGridZ = Mathf.FloorToInt(Mathf.InverseLerp(gridMinZ, gridMaxZ, z + 10f) * m_navGridSizeZ);
			
			float closestDist = float.PositiveInfinity;
			
			for (int gridZ = startGridZ; gridZ <= endGridZ && gridZ < m_navGridSizeZ; gridZ++)
			{
				float gridPointZ = m_navGridStartZ + (gridZ * m_navGridSpacing);
				float gridPointZDist = gridPointZ - z;
				gridPointZDist = gridPointZDist * gridPointZDist;
				
				for (int gridX = startGridX; gridX <= endGridX && gridX < m_navGridSizeX; gridX++)
				{
					float gridPointX = m_navGridStartX + (gridX * m_navGridSpacing);
					float gridPointXDist = gridPointX - x;
					gridPointXDist = gridPointXDist * gridPointXDist;
					int gridIndex = (gridZ * m_navGridSizeX) + gridX;
					
					if (gridIndex >= m_navGrid.Length)
					{
						Debug.LogException(new Exception("GetNavPointsInRange out of bounds on NavGrid in " + SceneManager.GetActiveScene().path));
						break;
					}
					
					float gridPointY = m_navGrid[gridIndex];
					
					if (gridPointY < float.MaxValue)
					{
						float gridPointYDist = gridPointY - y;
						gridPointYDist *= gridPointYDist;
						float distSqr = gridPointXDist + gridPointYDist + gridPointZDist;
						
						if (distSqr < closestDist)
						{
							Vector3 gridPoint = new Vector3(gridPointX, gridPointY, gridPointZ);
							closestRetVal = gridPoint;
							closestDist = distSqr;
						}
					}
				}
			}
		}
		
		// With no grid, or no valid cell in the window, the result is Vector3.zero.
		return closestRetVal.HasValue ? closestRetVal.Value : Vector3.zero;
	}
	
	public bool HasNavGrid()
	{
		return m_navGrid != null;
	}

	public void BuildNavGrid()
	{
		// The first spawn set's player spawn is the target every cell must reach, so without it
		// nothing is built.
		if (m_spawnSets == null || m_spawnSets.Length == 0 || m_spawnSets[0].PlayerSpawn == null)
		{
			return;
		}
		
		// The baked NavMesh triangles become a temporary mesh collider, so the rays hit only
		// navigable surfaces.
		NavMeshTriangulation navMesh = NavMesh.CalculateTriangulation();
		
		Mesh meshToScan = new Mesh();
		meshToScan.vertices = navMesh.vertices;
		meshToScan.triangles = navMesh.indices;
		
		MeshCollider meshCollider = GetComponent<MeshCollider>();
		
		if (meshCollider == null)
		{
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}
		
		meshCollider.sharedMesh = meshToScan;
		m_navGridBounds = meshCollider.bounds;
		// Sizes and origin for the uncropped grid come from the collider's bounds.
		InitNavGrid();
		
		// Rays start half a unit above the top and reach one unit past the full height, so any
		// surface inside the bounds can be hit.
		float rayY = m_navGridBounds.max.y + 0.5f;
		float rayDist = (m_navGridBounds.max.y - m_navGridBounds.min.y) + 1f;
		
		m_navGrid = new float[m_navGridSizeX * m_navGridSizeZ];
		
		NavMeshPath dummyPath = new NavMeshPath();
		
		int minIndexX = int.MaxValue;
		int maxIndexX = int.MinValue;
		int minIndexZ = int.MaxValue;
		int maxIndexZ = int.MinValue;
		float minY = float.MaxValue;
		float maxY = float.MinValue;
		
		for (int z = 0; z < m_navGridSizeZ; z++)
		{
			float gridZ = m_navGridStartZ + (z * m_navGridSpacing);
			
			for (int x = 0; x < m_navGridSizeX; x++)
			{
				float gridX = m_navGridStartX + (x * m_navGridSpacing);
				Ray ray = new Ray(new Vector3(gridX, rayY, gridZ), Vector3.down);
				RaycastHit hitInfo;
				
				float hitPointY = float.MaxValue;
				
				// A cell keeps its height only when the ray hits and a complete NavMesh path runs
				// from the hit point to the player spawn; partial paths count as unreachable. The
				// min and max indices track the rectangle that holds the reachable cells.
				if (meshCollider.Raycast(ray, out hitInfo, rayDist) && 
				    NavMesh.CalculatePath(hitInfo.point, m_spawnSets[0].PlayerSpawn.position, NavMesh.AllAreas, dummyPath) &&
				    dummyPath.status == NavMeshPathStatus.PathComplete)
				{
					hitPointY = hitInfo.point.y;
						
					minIndexX = Mathf.Min(minIndexX, x);
					maxIndexX = Mathf.Max(maxIndexX, x);
					minIndexZ = Mathf.Min(minIndexZ, z);
					maxIndexZ = Mathf.Max(maxIndexZ, z);
						
					minY = Mathf.Min(minY, hitPointY);
					maxY = Mathf.Max(maxY, hitPointY);
				}
				
				int gridIndex = (z * m_navGridSizeX) + x;
				m_navGrid[gridIndex] = hitPointY;
			}
		}
		
		// Crops the grid to the rectangle of reachable cells. For example, reachable columns 3 to
		// 7 and rows 2 to 4 give a 5 by 3 grid of 15 heights, copied row by row, with the origin
		// moved 3 and 2 cells in.
		int newSizeX = (maxIndexX - minIndexX) + 1;
		int newSizeZ = (maxIndexZ - minIndexZ) + 1;
		float[] newNavGrid = new float[newSizeX * newSizeZ];
		int newNavGridIndex = 0;
		
		for (int z = minIndexZ; z <= maxIndexZ; z++)
		{
			for (int x = minIndexX; x <= maxIndexX; x++)
			{
				int gridIndex = (z * m_navGridSizeX) + x;
				
				newNavGrid[newNavGridIndex] = m_navGrid[gridIndex];
				newNavGridIndex++;
			}
		}
		
		Vector3 newBoundsMin = new Vector3(m_navGridStartX + (minIndexX * m_navGridSpacing), minY, m_navGridStartZ + (minIndexZ * m_navGridSpacing));
		// The max corner uses index + 1 so the bounds cover whole cells, and y spans the reachable
		// heights. These bounds are what InitNavGrid reads at the next Awake.
		Vector3 newBoundsMax = new Vector3(m_navGridStartX + ((maxIndexX + 1) * m_navGridSpacing), maxY, m_navGridStartZ + ((maxIndexZ + 1) * m_navGridSpacing));
		
		Vector3 newBoundsCenter = (newBoundsMin + newBoundsMax) * 0.5f;
		Vector3 newBoundsSize = newBoundsMax - newBoundsMin;
		Bounds newNavGridBounds = new Bounds(newBoundsCenter, newBoundsSize);
		
		m_navGrid = newNavGrid;
		m_navGridBounds = newNavGridBounds;
		m_navGridSizeX = newSizeX;
		m_navGridSizeZ = newSizeZ;
		m_navGridStartX = newBoundsMin.x;
		m_navGridStartZ = newBoundsMin.z;
		
		// The temporary mesh and collider are removed with DestroyImmediate, which also works
		// outside play mode.
		DestroyImmediate(meshToScan);
		DestroyImmediate(meshCollider);
	}

	private void InitNavGrid()
	{
		// The cell count per axis is the bounds width divided by the spacing, floored, and the
		// span of cells is centred on the bounds. For example, bounds x from 0 to 9 with spacing 2
		// give floor(4.5) = 4 cells and half 2. The start is 0 + 4.5 - 4 = 0.5, so the cells cover
		// 0.5 to 8.5 around the centre 4.5.
		Vector3 boundsSize = m_navGridBounds.min;
		Vector3 boundsMax = m_navGridBounds.max;
		m_navGridSizeX = Mathf.FloorToInt((boundsMax.x - boundsSize.x) / m_navGridSpacing);
		m_navGridSizeZ = Mathf.FloorToInt((boundsMax.z - boundsSize.z) / m_navGridSpacing);
		int halfSizeX = m_navGridSizeX / 2;
		int halfSizeZ = m_navGridSizeZ / 2;
		
		m_navGridStartX = boundsSize.x + ((boundsMax.x - boundsSize.x) * 0.5f) - (halfSizeX * m_navGridSpacing);
		m_navGridStartZ = boundsSize.z + ((boundsMax.z - boundsSize.z) * 0.5f) - (halfSizeZ * m_navGridSpacing);
	}

	public void InstantiateEncounterObject(LevelProp a_prefab)
	{
		if (m_uniqueEncounterObjectSpawnTransform == null)
		{
			Debug.LogError("Cannot create unique encounter object for level. No spawn transform set.");
			return;
		}

		if (a_prefab == null)
		{
			Debug.LogError("Cannot create unique encounter object for level. Supplied prefab is null");
			return;
		}

		// The object is parented to the spawn transform and its local pose is reset, so it sits
		// exactly on that transform and moves with it.
		Transform newEncounterObjecTransform = Instantiate(a_prefab, m_uniqueEncounterObjectSpawnTransform).transform;
		newEncounterObjecTransform.localPosition = Vector3.zero;
		newEncounterObjecTransform.localRotation = Quaternion.identity;
	}

	public List<Transform> GetPortalTransformsInRange(Vector3 a_origin, Vector2 a_range)
	{
		m_transformsQuery.Clear();

		// Only spawns with no child transforms are considered. Distance is measured on the
		// horizontal plane with y zeroed, and both bounds are exclusive, so a spawn exactly at
		// range.x or range.y is left out.
		for (int i = 0; i < m_allSpawns.Count; i++)
		{
			Transform spawn = m_allSpawns[i];

			if (spawn.childCount == 0)
			{
				Vector3 dif = a_origin - spawn.position;
				dif.y = 0.0f;

				float mag = dif.magnitude;

				if (mag > a_range.x && mag < a_range.y)
				{
					m_transformsQuery.Add(spawn);
				}
			}
		}

		return m_transformsQuery;
	}

	public List<Transform> GetPortalTransformsInRange(Vector3 a_origin, float a_minRange)
	{
		m_transformsQuery.Clear();

		// Applies the same filter with only an exclusive minimum distance and no maximum. The
		// result shares its buffer with the other overload.
		for (int i = 0; i < m_allSpawns.Count; i++)
		{
			Transform spawn = m_allSpawns[i];

			if (spawn.childCount == 0)
			{
				Vector3 dif = a_origin - spawn.position;
				dif.y = 0.0f;

				float mag = dif.magnitude;

				if (mag > a_minRange)
				{
					m_transformsQuery.Add(spawn);
				}
			}
		}

		return m_transformsQuery;
	}
}
