/*
 * Abstract base for strategies that pick each level's map layout, say when the last level is
 * reached, and place an anecdote. Init, Save and Load are optional overrides, and the base
 * versions hold no state.
 */
using Fentera.Data;
using UnityEngine;

using System.Collections.Generic;

public abstract class DungeonSize : MonoBehaviour, IMapLayoutDataSource
{
	public virtual IEnumerable<MapLayoutSet> MapLayoutSets
	{
		get
		{
			yield break;
		}
	}

	#region IMapLayoutDataSource

	public abstract bool IsOnLastLevel(Dungeon a_dungeon, int a_mapSlotRunningTotal);

	public abstract void GetAnecdoteLocation(Dungeon a_dungeon, out int a_dungeonIndex, out int a_levelIndex);

	public abstract MapLayoutData GetMapLayoutData(Dungeon a_dungeon);

	#endregion

	public virtual Fentera.Data.DungeonSizeData Save()
	{
		return new Fentera.Data.DungeonSizeData();
	}

	public virtual void Load(Fentera.Data.DungeonSizeData a_dungeonSizeData)
	{

	}

	public virtual void Init(Dungeon a_dungeon)
	{

	}

	public EncounterCard GetTransitionCardPrefab(Dungeon a_dungeon, MapLayoutData a_mapLayoutData)
	{
		// Adds this layout's unreserved slots to the dungeon's running total. The last-level test
		// thus covers the level built from this layout: true selects the end card pool, false the
		// level exit pool.
		if (IsOnLastLevel(a_dungeon, a_dungeon.MapSlotRunningTotal + a_mapLayoutData.UnreservedSlotDataCount))
		{
			return Dungeon.GetTransitionCardPrefab(a_dungeon.DungeonEndCards, a_dungeon.LevelIndex, a_dungeon.DungeonEndSelectionMode);
		}
		else
		{
			return Dungeon.GetTransitionCardPrefab(a_dungeon.LevelExitCards, a_dungeon.LevelIndex, a_dungeon.LevelExitSelectionMode);
		}
	}
}
