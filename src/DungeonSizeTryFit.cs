/*
 * Plans a dungeon's levels by randomly packing map layouts until their unreserved slots cover the
 * encounter cards from both the dungeon and the challenge decks. GetMapLayoutData builds and
 * caches this plan on its first call, then returns the layout at the dungeon's level index;
 * IsOnLastLevel uses the same card count to tell when no layout fits the cards left.
 */
using Fentera.Data;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonSizeTryFit : DungeonSize
{
	private List<MapLayoutData> m_generatedLayouts = null; // the dungeon's map layouts, a level each, planned on the first call

	public override MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
	{
		List<MapLayoutData> possibilities = new List<MapLayoutData>();

		foreach (MapLayoutSet mapLayoutSet in a_dungeon.LocalMapLayoutSets)
		{
			foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries) // get everything
			{
				possibilities.Add(entry.Definition.Data);
			}
		}

		int numDungeonCards = a_dungeon.EncounterCardCount;
		int numChallengeCards = 0; // encounter cards from the challenge decks
		foreach (CardSet cardSet in Challenge.Instance.Decks)
		{
			numChallengeCards += cardSet.Cards.Count(c => c is EncounterCard);
		}

		int encounterCardCount = numDungeonCards + numChallengeCards;

		int mapSlotRunningTotal = 0;

		List<MapLayoutData> generatedLayouts = new List<MapLayoutData>();

		while (m_generatedLayouts == null && mapSlotRunningTotal < encounterCardCount) // planned once; later levels take theirs from the plan
		{
			// Only layouts small enough for the cards still unplaced are candidates. With 10 cards
			// and layouts of 6 and 4 unreserved slots, a first pick of 6 leaves 4, so only the 4
			// fits and the total reaches 10; when nothing fits, the plan stops short.
			IEnumerable<MapLayoutData> pool = possibilities.Where(l => l.UnreservedSlotDataCount <= (encounterCardCount - mapSlotRunningTotal));
			if (pool.Any())
			{
				MapLayoutData mapLayoutData = pool.ElementAt(Random.Range(0, pool.Count()));
				generatedLayouts.Add(mapLayoutData);
				mapSlotRunningTotal += mapLayoutData.UnreservedSlotDataCount;
			}
			else
			{
				break;
			}
		}

		// The plan is ordered by filled slot count, fewest first, and any level index outside it
		// gets null.
		m_generatedLayouts = m_generatedLayouts ?? generatedLayouts.OrderBy(m => m.FilledSlotData.Count).ToList();
		int index = a_dungeon.LevelIndex; // level index represents index of map layout to use.
		if (index >= 0 && index < m_generatedLayouts.Count)
		{
			return m_generatedLayouts[index];
		}
		else
		{
			return null;
		}
	}

	public override bool IsOnLastLevel(Dungeon a_dungeon, int a_mapSlotRunningTotal)
	{
		int numDungeonCards = a_dungeon.EncounterCardCount;
		int numChallengeCards = 0; // encounter cards from the challenge decks
		foreach (CardSet cardSet in Challenge.Instance.Decks)
		{
			numChallengeCards += cardSet.Cards.Count(c => c is EncounterCard);
		}

		int encounterCardCount = numDungeonCards + numChallengeCards;

		List<MapLayoutData> possibilities = new List<MapLayoutData>();

		foreach (MapLayoutSet mapLayoutSet in a_dungeon.LocalMapLayoutSets)
		{
			foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries) // get layouts that fit the remaining layout
			{
				if (entry.Definition.Data.UnreservedSlotDataCount <= (encounterCardCount - a_mapSlotRunningTotal))
				{
					possibilities.Add(entry.Definition.Data);
				}
			}
		}
		// True when no layout fits what is left: with 10 cards, 8 already placed and a smallest
		// layout of 4, none fits.
		return possibilities.Count == 0;
	}

	public override void GetAnecdoteLocation(Dungeon a_dungeon, out int a_dungeonIndex, out int a_levelIndex)
	{
		int numCards = Challenge.Instance.DecksCardCount + a_dungeon.EncounterCardCount;

		a_dungeonIndex = 1;
		// The anecdote goes in dungeon 1 at half the combined card count, rounded down, so 7 cards
		// give level 3.
		a_levelIndex = Mathf.FloorToInt(numCards * 0.5f);
	}
}
