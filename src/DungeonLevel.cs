/*
 * Pairs a private copy of a map layout with the exit card prefab for one dungeon level.
 */
using Fentera.Data;

using System;

[Serializable]
public class DungeonLevel
{
	private MapLayoutData m_mapLayoutData = null;
	private EncounterCard m_exitCardPrefab = null;

	public DungeonLevel(MapLayoutData a_mapLayoutData, EncounterCard a_exitCardPrefab)
	{
		// The layout is copied into a new object with Clone instead of keeping the caller's
		// reference; the prefab is stored as given.
		m_mapLayoutData = new MapLayoutData();
		m_mapLayoutData.Clone(a_mapLayoutData);

		m_exitCardPrefab = a_exitCardPrefab;
	}

	public MapLayoutData MapLayoutData
	{
		get { return m_mapLayoutData; }
	}

	public EncounterCard ExitCardPrefab
	{
		get { return m_exitCardPrefab; }
	}
}
