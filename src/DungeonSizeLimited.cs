using Fentera.Data;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Controls number of dungeon levels with a fixed limit.
/// </summary>
public class DungeonSizeLimited : DungeonSize
{
	[SerializeField]
	private int m_numLevels = 1; // level index represents last level based on level index (level indices start at 0)

	#region IMapLayoutDataSource

	public override bool IsOnLastLevel(Dungeon a_dungeon, int a_mapSlotRunningTotal)
	{
		// Only the exact index m_numLevels - 1 counts as last. With the default of 1, only level 0
		// is last.
		return a_dungeon.LevelIndex == (m_numLevels - 1); // level indices start at 0
	}

	public override void GetAnecdoteLocation(Dungeon a_dungeon, out int a_dungeonIndex, out int a_levelIndex)
	{
		MapLayoutSet mapLayoutSet = a_dungeon.LocalMapLayoutSets.First();
		a_dungeonIndex = Mathf.FloorToInt(mapLayoutSet.Entries.Count * 0.5f); // puts the anecdote in the middle of the layouts.
		a_levelIndex = Mathf.FloorToInt(mapLayoutSet.Entries[a_dungeonIndex].Definition.Data.UnreservedSlotDataCount * 0.5f); // put the anecdote on the middle-most map slot.
	}

	public override MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
	{
		DeckManager deckManager = DeckManager.Instance;

		List<MapLayoutData> mapLayoutDataPossibilities = new List<MapLayoutData>();

		// Every entry of every local layout set is a candidate, so a layout listed twice is twice
		// as likely to be picked.
		foreach (MapLayoutSet mapLayoutSet in a_dungeon.LocalMapLayoutSets)
		{
			foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries) // get map layout data from all suitable locations
			{
				MapLayoutData mapLayoutData = entry.Definition.Data;
				mapLayoutDataPossibilities.Add(mapLayoutData);
			}
		}

		// The int overload of Random.Range excludes the max. With no candidates it returns 0, and
		// the indexer then throws.
		int index = Random.Range(0, mapLayoutDataPossibilities.Count);
		return mapLayoutDataPossibilities[index];
	}

	#endregion
}
