/*
 * Never reports a last level, so levels keep coming. GetMapLayoutData first drains a queue filled
 * by QueueMapLayoutData or Load. With looping on, it next walks all layout entries in order using
 * a loop index. Otherwise, or when the index runs past every entry, it picks a random layout with
 * at least one unreserved slot. Save and Load carry the queue and the loop index.
 */
using Fentera.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonSizeEndless : DungeonSize
{
	[SerializeField]
	private bool m_loopEndless = false;

	/// <summary>
	/// Flat position across every entry of every local layout set, in set order.
	/// </summary>
	private int m_loopIndex = 0;
	private Queue<MapLayoutData> m_mapLayoutDataQueue = new Queue<MapLayoutData>();

	#region IMapLayoutDataSource

	public override bool IsOnLastLevel(Dungeon a_dungeon, int a_mapSlotRunningTotal)
	{
		return false;
	}

	/// <summary>
	/// Loads the dungeon size.
	/// </summary>
	public override void Load(DungeonSizeData a_dungeonSizeData)
	{
		base.Load(a_dungeonSizeData);

		DungeonSizeEndlessData dungeonSizeEndlessData = a_dungeonSizeData as DungeonSizeEndlessData;

		if (dungeonSizeEndlessData != null)
		{
			// Loaded layouts are added behind anything already queued, keeping their saved order.
			for (int i = 0; i < dungeonSizeEndlessData.MapLayoutDataQueue.Count; i++)
			{
				MapLayoutData mapLayoutData = new MapLayoutData(dungeonSizeEndlessData.MapLayoutDataQueue[i]);
				m_mapLayoutDataQueue.Enqueue(mapLayoutData);
			}
			m_loopIndex = dungeonSizeEndlessData.LoopIndex;
		}
	}

	/// <summary>
	/// Saves the dungeon size.
	/// </summary>
	public override DungeonSizeData Save()
	{
		DungeonSizeEndlessData dungeonSizeEndlessData = new Fentera.Data.DungeonSizeEndlessData();
		// ToList copies the queue in dequeue order without removing anything, so saving leaves
		// pending layouts in place.
		List<MapLayoutData> mapLayoutDataQueue = m_mapLayoutDataQueue.ToList();

		for (int i = 0; i < mapLayoutDataQueue.Count; i++)
		{
			dungeonSizeEndlessData.MapLayoutDataQueue.Add(new MapLayoutData(mapLayoutDataQueue[i]));
		}

		dungeonSizeEndlessData.LoopIndex = m_loopIndex;
		return dungeonSizeEndlessData;
	}

	public override MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
	{
		if (m_mapLayoutDataQueue.Count > 0)
		{
			return m_mapLayoutDataQueue.Dequeue();
		}

		List<MapLayoutSet> mapLayoutSets = a_dungeon.LocalMapLayoutSets.ToList();

		if (m_loopEndless)
		{
			// get layout at loop index
			int numEntries = 0;
			for (int i = 0; i < mapLayoutSets.Count; i++)
			{
				MapLayoutSet mapLayoutSet = mapLayoutSets[i];

				// Makes the loop index local to this set. With sets of 3 and 2 entries and
				// m_loopIndex 4, the first set fails (4 < 3 is false) and numEntries becomes 3.
				// The second set gives entryIndex 1, its last entry, so the index wraps to 0.
				int entryIndex = m_loopIndex - numEntries;
				if (entryIndex < mapLayoutSet.Entries.Count)
				{
					if (i == mapLayoutSets.Count - 1 && entryIndex == mapLayoutSet.Entries.Count - 1)
					{
						m_loopIndex = 0; // set to beginning
					}
					else
					{
						m_loopIndex++; // increment loop by 1
					}

					return mapLayoutSet.Entries[entryIndex].Definition.Data;
				}
				else
				{
					numEntries += mapLayoutSet.Entries.Count;
				}
			}
		}

		// endless mode - get random layout
		List<MapLayoutData> mapLayoutData = new List<MapLayoutData>();

		for (int i = 0; i < mapLayoutSets.Count; i++)
		{
			MapLayoutSet mapLayoutSet = mapLayoutSets[i];

			foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries)
			{
				if (entry.Definition.Data.UnreservedSlotDataCount > 0)
				{
					mapLayoutData.Add(entry.Definition.Data);
				}
			}
		}

		// If no entry has unreserved slots the list is empty, Range(0, 0) returns 0, and indexing
		// throws.
		return mapLayoutData[UnityEngine.Random.Range(0, mapLayoutData.Count)];
	}

	#endregion

	/// <summary>
	/// Gets the location in the dungeon to place the next anecdote.
	/// </summary>
	public override void GetAnecdoteLocation(Dungeon a_dungeon, out int a_dungeonIndex, out int a_levelIndex)
	{
		int numCards = Challenge.Instance.DecksCardCount + a_dungeon.EncounterCardCount;

		a_dungeonIndex = 1;
		// With 13 deck cards and 4 encounter cards, half of 17 floors to level index 8, always in
		// dungeon index 1.
		a_levelIndex = Mathf.FloorToInt(numCards * 0.5f);
	}

	/// <summary>
	/// Queues the map layout data to be used next.
	/// </summary>
	public void QueueMapLayoutData(MapLayoutData a_mapLayoutData)
	{
		m_mapLayoutDataQueue.Enqueue(a_mapLayoutData);
	}
}
