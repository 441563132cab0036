using System;
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

// The names of the trial bosses: each faction has a list of names, dealt out in an order shuffled for the
// run, so that the bosses of a faction (counted by TrialBossManager) each get a name of their own and keep
// it when the run is saved and loaded.
public class BossNames : MonoBehaviour
{
	[Serializable]
	public class Name
	{
		public StringLink ShortName = new StringLink();
		public StringLink LongName = new StringLink();
	}

	[Serializable]
	public class Entry
	{
		public CreatureType Faction;
		public List<Name> Names = new List<Name>();
	}

	// Static Reference
	private static BossNames m_instance;

	[SerializeField]
	private List<Entry> m_entries = new List<Entry>();

	private Dictionary<CreatureType, List<int>> m_nameOrders = new Dictionary<CreatureType, List<int>>();

	public static BossNames Instance
	{
		get { return m_instance; }
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	// The names of the faction's boss number a_groupIndex of the run; empty links when the faction has none.
	public void GetCreatureName(CreatureType a_faction, int a_groupIndex, out StringLink a_shortName, out StringLink a_longName)
	{
		a_shortName = new StringLink();
		a_longName = new StringLink();

		Entry entry = m_entries.Find(e => e.Faction == a_faction);
		if (entry == null || entry.Names.Count == 0)
		{
			return;
		}

		List<int> order;
		// A missing order, or one whose length no longer matches the name list (for example after
		// a load), is replaced with a fresh shuffle.
		if (!m_nameOrders.TryGetValue(a_faction, out order) || order.Count != entry.Names.Count)
		{
			order = new List<int>();
			for (int i = 0; i < entry.Names.Count; i++)
			{
				order.Add(i);
			}
			order.Shuffle();
			m_nameOrders[a_faction] = order;
		}

		// The index wraps, so bosses beyond the name count reuse names. With 3 names, group index
		// 4 takes order[1].
		Name name = entry.Names[order[a_groupIndex % order.Count]];
		a_shortName = name.ShortName;
		a_longName = name.LongName;
	}

	public BossSaveData Save()
	{
		BossSaveData data = new BossSaveData();
		foreach (KeyValuePair<CreatureType, List<int>> pair in m_nameOrders)
		{
			BossSaveData.FactionOrder factionOrder = new BossSaveData.FactionOrder();
			factionOrder.Faction = pair.Key;
			// The list is copied so that later shuffles do not change data already saved.
			factionOrder.NameOrder = new List<int>(pair.Value);
			data.FactionOrders.Add(factionOrder);
		}
		return data;
	}

	public void Load(BossSaveData a_data)
	{
		// The orders are cleared first, so null data leaves every faction to be shuffled again on
		// its first request.
		m_nameOrders.Clear();
		if (a_data == null)
		{
			return;
		}

		for (int i = 0; i < a_data.FactionOrders.Count; i++)
		{
			m_nameOrders[a_data.FactionOrders[i].Faction] = new List<int>(a_data.FactionOrders[i].NameOrder);
		}
	}
}
