using Fentera.Data;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Adds an intro to endless sizing. While the dungeon's level index is below the intro length, each
/// level takes a random entry from the matching intro set. After that it falls back to endless
/// behaviour.
/// </summary>
public class DungeonSizeEndlessWithIntro : DungeonSizeEndless
{
	[SerializeField]
	private List<MapLayoutSetLink> m_introSequence = new List<MapLayoutSetLink>();

	public override IEnumerable<MapLayoutSet> MapLayoutSets
	{
		get
		{
			foreach (MapLayoutSet mapLayoutSet in base.MapLayoutSets)
			{
				yield return mapLayoutSet;
			}

			for (int i = 0; i < m_introSequence.Count; i++)
			{
				MapLayoutSet mapLayoutSet = m_introSequence[i].Resolve();
				if (mapLayoutSet != null)
				{
					yield return mapLayoutSet;
				}
			}
		}
	}

	public override MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
	{
		int levelIndex = a_dungeon.LevelIndex;
		if (levelIndex < m_introSequence.Count)
		{
			MapLayoutSet mapLayoutSet = m_introSequence[levelIndex].Resolve();
			// A link that resolves to null for this level falls through to the endless logic. The
			// integer Range excludes its upper bound, so every entry can be chosen.
			if (mapLayoutSet != null)
			{
				int entryIndex = Random.Range(0, mapLayoutSet.Entries.Count);
				return mapLayoutSet.Entries[entryIndex].Definition.Data;
			}
		}
		return base.GetMapLayoutData(a_dungeon);
	}
}
