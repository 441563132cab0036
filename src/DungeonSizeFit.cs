/*
 * Plans the whole dungeon up front. Init lists the distinct unreserved-slot counts of the
 * dungeon's layouts. It finds every non-decreasing sequence of them that sums to the challenge
 * deck count plus the dungeon's encounter cards, using exactly m_numLevels parts when that is
 * non-zero. It then picks one at random. Each GetMapLayoutData call advances m_sizeIndex through
 * that sequence and returns a random layout of the needed size, preferring unused ones. Save and
 * Load persist the indices and used layouts, while m_combos is built only by Init.
 */
using Fentera.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonSizeFit : DungeonSize
{
	[SerializeField]
	private int m_numLevels = 0; // num levels to randomly generate combination for; if 0 - endless
	/// <summary>
	/// Index into m_combos. CurrentCombo throws when it is out of range, for example when Init
	/// found no combos.
	/// </summary>
	private int m_comboIndex = 0;

	private List<Combo> m_combos = new List<Combo>();
	/// <summary>
	/// Starts at -1 so the first GetMapLayoutData call moves to position 0.
	/// </summary>
	private int m_sizeIndex = -1;
	private List<MapLayoutData> m_usedMapLayoutData = new List<MapLayoutData>();

	private Combo CurrentCombo
	{
		get { return m_combos[m_comboIndex]; }
	}

	/// <summary>
	/// Each size that fits seeds a search. With sizes 2 and 3 and 7 cards in unlimited mode, seed 2
	/// grows to 2,2,3 (sum 7) and is kept. Branch 2,3 can only add 3, giving 8, and stops. Seed 3
	/// reaches 3,3 and then overshoots, so the result is the single combo 2,2,3.
	/// </summary>
	public static List<Combo> GetCombos(List<int> a_mapLayoutSizes, int a_numCards, int a_numLevels)
	{
		List<Combo> combosFound = new List<Combo>(); // all valid combos

		for (int i = 0; i < a_mapLayoutSizes.Count; i++)
		{
			int n = a_mapLayoutSizes[i];

			if (n <= a_numCards)
			{
				List<Combo> combos = new List<Combo>();

				Combo combo = new Combo();
				combo.MapSizes.Add(n);

				GetComboRecursive(a_mapLayoutSizes, a_numCards, a_numLevels, combo, combos);

				for (int j = 0; j < combos.Count; j++)
				{
					combosFound.Add(combos[j]);
				}
			}
		}

		return combosFound;
	}

	private static void GetComboRecursive(List<int> a_mapLayoutSizes, int a_cardLimit, int a_numLevels, Combo a_combo, List<Combo> a_finishedCombos)
	{
		int comboSize = a_combo.TotalComboSize;

		// Reaching the limit with too few parts adds nothing further: only a zero part would fit,
		// and the ordering allows that only after another zero.
		if (comboSize == a_cardLimit) // card limit reached with valid combo
		{
			if (a_numLevels == 0 || a_combo.MapSizes.Count == a_numLevels) // has num levels been reached
			{
				a_finishedCombos.Add(a_combo);
				return;
			}
		}

		if (a_numLevels == 0 || a_combo.MapSizes.Count < a_numLevels)
		{
			for (int i = 0; i < a_mapLayoutSizes.Count; i++)
			{
				// create new combo for branching
				Combo newCombo = new Combo(a_combo);

				int thisNum = a_mapLayoutSizes[i];
				int lastNum = newCombo.MapSizes[newCombo.MapSizes.Count - 1];

				// Parts never decrease, so each multiset of sizes is produced once. A zero size
				// needs a set level count, which stops zero padding in unlimited mode. The sum may
				// never pass the limit.
				if (thisNum >= lastNum && (thisNum > 0 || a_numLevels > 0) && comboSize + thisNum <= a_cardLimit)
				{
					newCombo.MapSizes.Add(thisNum);
					GetComboRecursive(a_mapLayoutSizes, a_cardLimit, a_numLevels, newCombo, a_finishedCombos);
				}
			}
		}
	}

	#region IMapLayoutDataSource

	public override bool IsOnLastLevel(Dungeon a_dungeon, int a_mapSlotRunningTotal)
	{
		// Depends only on the position in the chosen plan; both arguments are ignored.
		return m_sizeIndex == CurrentCombo.MapSizes.Count - 1;
	}

	public override MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
	{
		m_sizeIndex++;

		// After every planned size is used, the method returns null while m_sizeIndex keeps rising
		// on each call.
		if (m_sizeIndex >= 0 && m_sizeIndex < CurrentCombo.MapSizes.Count)
		{
			int size = CurrentCombo.MapSizes[m_sizeIndex];
			MapLayoutData mapLayoutData = GetMapLayoutDataOfSize(a_dungeon, size);
			m_usedMapLayoutData.Add(mapLayoutData);

			return mapLayoutData;
		}

		return null;
	}

	#endregion

	public override DungeonSizeData Save()
	{
		DungeonSizeFitData dungeonSizeFitData = new DungeonSizeFitData();
		dungeonSizeFitData.ComboIndex = m_comboIndex;
		dungeonSizeFitData.SizeIndex = m_sizeIndex;
		for (int i = 0; i < m_usedMapLayoutData.Count; i++)
		{
			dungeonSizeFitData.UsedMapLayoutData.Add(new MapLayoutData(m_usedMapLayoutData[i]));
		}
		return dungeonSizeFitData;
	}

	public override void Load(DungeonSizeData a_dungeonSizeData)
	{
		base.Load(a_dungeonSizeData);

		DungeonSizeFitData dungeonSizeFitData = a_dungeonSizeData as DungeonSizeFitData;

		if (dungeonSizeFitData != null)
		{
			m_comboIndex = dungeonSizeFitData.ComboIndex;
			m_sizeIndex = dungeonSizeFitData.SizeIndex;
			for (int i = 0; i < dungeonSizeFitData.UsedMapLayoutData.Count; i++)
			{
				m_usedMapLayoutData.Add(new MapLayoutData(dungeonSizeFitData.UsedMapLayoutData[i]));
			}
		}
	}

	public override void Init(Dungeon a_dungeon)
	{
		base.Init(a_dungeon);

		m_combos = GetCombos(a_dungeon, Challenge.Instance);

		if (m_combos.Count > 0)
		{
			m_comboIndex = UnityEngine.Random.Range(0, m_combos.Count);
		}
		else
		{
			Debug.LogError("DungeonSizeFit.Init unable to find any fits for " + a_dungeon + " in " + Challenge.Instance, a_dungeon);
		}
	}

	/// <summary>
	/// Gets all combinations of the dungeon's map layout sizes that fit into the challenge's total card count.
	/// </summary>
	public List<Combo> GetCombos(Dungeon a_dungeon, Challenge a_challenge)
	{
		List<int> mapLayoutSizes = GetMapLayoutSizes(a_dungeon);
		int numCards = a_challenge.DecksCardCount + a_dungeon.EncounterCardCount;
		return GetCombos(mapLayoutSizes, numCards, m_numLevels);
	}

	private MapLayoutData GetMapLayoutDataOfSize(Dungeon a_dungeon, int a_size)
	{
		List<MapLayoutData> mapLayoutData = new List<MapLayoutData>();

		foreach (MapLayoutSet mapLayoutSet in a_dungeon.LocalMapLayoutSets)
		{
			foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries)
			{
				if (entry.Definition.Data.UnreservedSlotDataCount == a_size)
				{
					mapLayoutData.Add(entry.Definition.Data);
				}
			}
		}

		return GetUnusedMapLayoutData(mapLayoutData);
	}

	private MapLayoutData GetUnusedMapLayoutData(List<MapLayoutData> a_possibleMapLayoutData)
	{
		List<MapLayoutData> possibleButUnusedMapLayoutData = a_possibleMapLayoutData.Where(m => !m_usedMapLayoutData.Contains(m)).ToList();
		if (!possibleButUnusedMapLayoutData.Any())
		{
			// all were previously used, retry after removing any that might have been used already
			for (int i = 0; i < a_possibleMapLayoutData.Count; i++)
			{
				// Only these candidates are dropped from the used list, so layouts of other sizes
				// keep their history before the retry.
				m_usedMapLayoutData.Remove(a_possibleMapLayoutData[i]);
			}
			return GetUnusedMapLayoutData(a_possibleMapLayoutData);
		}
		else
		{
			int index = UnityEngine.Random.Range(0, possibleButUnusedMapLayoutData.Count);
			return possibleButUnusedMapLayoutData[index];
		}
	}

	/// <summary>
	/// Gets a sorted list of all distinct map layout sizes that this dungeon has.
	/// </summary>
	private List<int> GetMapLayoutSizes(Dungeon a_dungeon)
	{
		List<int> mapSizes = new List<int>();

		foreach (MapLayoutSet mapLayoutSet in a_dungeon.LocalMapLayoutSets)
		{
			foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries)
			{
				int n = entry.Definition.Data.UnreservedSlotDataCount;

				if (!mapSizes.Contains(n))
				{
					mapSizes.Add(n);
				}
			}
		}

		// Ascending order makes the combo search try smaller sizes first.
		return mapSizes.OrderBy(s => s).ToList();
	}

	#region IMapLayoutDataSource

	public override void GetAnecdoteLocation(Dungeon a_dungeon, out int a_dungeonIndex, out int a_levelIndex)
	{
		Combo combo = CurrentCombo;
		// Takes the middle plan position, then half its size. For plan 2,2,3 that is dungeon index
		// 1 (3 × 0.5 floored) and level index 1 (2 × 0.5).
		a_dungeonIndex = Mathf.FloorToInt(combo.MapSizes.Count * 0.5f);
		a_levelIndex = Mathf.FloorToInt(combo.MapSizes[a_dungeonIndex] * 0.5f);
	}

	#endregion

	/// <summary>
	/// One candidate plan: an unreserved-slot count per level, in play order. The copy constructor
	/// duplicates the list so search branches stay independent.
	/// </summary>
	public class Combo
	{
		public List<int> MapSizes = new List<int>();

		public Combo()
		{

		}

		public Combo(Combo a_combo)
		{
			MapSizes = new List<int>(a_combo.MapSizes);
		}

		/// <summary>
		/// Recomputed on every read by summing MapSizes.
		/// </summary>
		public int TotalComboSize
		{
			get
			{
				int total = 0;

				for (int i = 0; i < MapSizes.Count; i++)
				{
					total += MapSizes[i];
				}

				return total;
			}
		}
	}
}
