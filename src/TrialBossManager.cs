using System;
using System.Collections.Generic;
using UnityEngine;

// The boss cards of the trials (CardManager holds it; CreateTrialBossCardsTask asks it): for each faction,
// from some difficulty up, the boss card and the cards that fight beside bosses of that faction. It counts
// the bosses handed out for each faction, so that each gets a name of its own (BossNames).
public class TrialBossManager : MonoBehaviour
{
	[Serializable]
	public class Entry
	{
		public CreatureType Faction;
		// The lowest difficulty the entry serves.
		public int Difficulty;
		public MonsterCard BossCard;
		public List<MonsterCard> SupportCards = new List<MonsterCard>();
	}

	[SerializeField]
	private List<Entry> m_entries = new List<Entry>();

	private Dictionary<CreatureType, int> m_bossCardsCreated = new Dictionary<CreatureType, int>();

	// The boss card of the faction for the difficulty; a_numCardsCreated is how many bosses of the faction
	// were handed out, this one included.
	public MonsterCard GetBossCard(CreatureType a_faction, CreatureType a_supportFaction, int a_difficulty, out int a_numCardsCreated)
	{
		// TryGetValue leaves the count at zero for a faction not yet seen, so when null is
		// returned the out value is the count so far, without this one.
		m_bossCardsCreated.TryGetValue(a_faction, out a_numCardsCreated);
		Entry entry = GetEntry(a_faction, a_difficulty);
		if (entry == null || entry.BossCard == null)
		{
			return null;
		}

		// The count goes up only when a card is handed out: the first boss of a faction gives 1,
		// the second 2.
		m_bossCardsCreated[a_faction] = ++a_numCardsCreated;
		return entry.BossCard;
	}

	// The cards of the support faction that fight beside a boss of the difficulty; null when it has none.
	public List<MonsterCard> GetSupportCards(CreatureType a_faction, CreatureType a_supportFaction, int a_difficulty)
	{
		// The entry is looked up by the support faction, not by the boss's faction.
		Entry entry = GetEntry(a_supportFaction, a_difficulty);
		// A copy, so callers can change the list without touching the entry.
		return entry == null ? null : new List<MonsterCard>(entry.SupportCards);
	}

	// The faction's entry with the highest difficulty not above the one asked for.
	private Entry GetEntry(CreatureType a_faction, int a_difficulty)
	{
		Entry best = null;
		for (int i = 0; i < m_entries.Count; i++)
		{
			Entry entry = m_entries[i];
			// The strict greater-than keeps the earlier entry in list order when two share a
			// difficulty; nothing at or below the difficulty gives null.
			if (entry.Faction == a_faction && entry.Difficulty <= a_difficulty && (best == null || entry.Difficulty > best.Difficulty))
			{
				best = entry;
			}
		}
		return best;
	}
}
