using Fentera.Data;

using System.Linq;
using UnityEngine;

/// <summary>
/// Controls dungeon layout based on level index. First layout will be used on level 0, second on level 1, etc.
/// </summary>
public class DungeonSizeLevelIndex : DungeonSize
{
	/// <summary>
	/// It is the last level once LevelIndex reaches the final entry of the first layout set.
	/// Because the test is &gt;=, any index past the end also counts as last.
	/// </summary>
	public override bool IsOnLastLevel(Dungeon a_dungeon, int a_mapSlotRunningTotal)
	{
		MapLayoutSet mapLayoutSet = a_dungeon.LocalMapLayoutSets.First();
		return (a_dungeon.LevelIndex >= (mapLayoutSet.Entries.Count - 1));
	}

	public override MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
	{
		MapLayoutSet mapLayoutSet = a_dungeon.LocalMapLayoutSets.First();

		int index = a_dungeon.LevelIndex; // level index represents index of map layout to use.
		if (index >= 0 && index < mapLayoutSet.Entries.Count)
		{
			return mapLayoutSet.Entries[index].Definition.Data;
		}
		else
		{
			// A negative index or one past the end returns null instead of throwing.
			return null;
		}
	}

	public override void GetAnecdoteLocation(Dungeon a_dungeon, out int a_dungeonIndex, out int a_levelIndex)
	{
		MapLayoutSet mapLayoutSet = a_dungeon.LocalMapLayoutSets.First();
		// Worked example: 5 layouts give index 2, and 4 layouts also give index 2. If that layout
		// has 7 unreserved slots, the level index is 3.
		a_dungeonIndex = Mathf.FloorToInt(mapLayoutSet.Entries.Count * 0.5f); // puts the anecdote in the middle of the layouts.
		a_levelIndex = Mathf.FloorToInt(mapLayoutSet.Entries[a_dungeonIndex].Definition.Data.UnreservedSlotDataCount * 0.5f); // put the anecdote on the middle-most map slot.
	}
}
