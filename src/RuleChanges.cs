/*
 * Keeps the player's equipped rule changes as pairs of a modifier reference and its owning
 * RuleChange, and turns that list into live modifiers. Init stores the data and resolves each
 * modifier prefab. CreateRuleChanges then instantiates one modifier per entry under this object,
 * at the same index as its entry, with its rule change as owner. The static helpers add an entry,
 * remove the first matching entry, and find an equipped rule change by asset id.
 */
using System;
using System.Collections.Generic;
using Fentera;
using NodeCanvas.Framework;
using UnityEngine;

public class RuleChanges : MonoBehaviour
{
	[Serializable]
	public class ModifierData
	{
		public ModifierRef Prefab;
		public RuleChange RuleChange;

		public Modifier Load()
		{
			if (Prefab == null)
				return null;
			return Prefab.ResolveModifierPrefab();
		}
	}

	[Serializable]
	public class Data
	{
		public List<ModifierData> ModifierData = new List<ModifierData>();
	}

	private Data m_data;
	private Modifier[] m_modifiers;

	public void Init(Data a_data)
	{
		m_data = a_data;

		if (m_data.ModifierData != null)
		{
			for (int i = 0; i < m_data.ModifierData.Count; ++i)
			{
				var md = m_data.ModifierData[i];
				if (md != null && md.Prefab != null)
					md.Load();
			}
		}
	}

	public void CreateRuleChanges()
	{
		if (m_data.ModifierData != null)
		{
			// Entries with no prefab leave a null slot, so the array indices stay aligned with
			// ModifierData.
			m_modifiers = new Modifier[m_data.ModifierData.Count];
			for (int i = 0; i < m_data.ModifierData.Count; i++)
			{
				var md = m_data.ModifierData[i];
				if (md.Prefab != null)
				{
					m_modifiers[i] = ObjectUtils.Instantiate<Modifier>(md.Load(), transform, true);
					m_modifiers[i].Owner = md.RuleChange;
				}
			}
		}
	}

	public static void Add(Data a_data, RuleChange a_ruleChange)
	{
		ModifierData md = new ModifierData
		{
		    Prefab = a_ruleChange.Modifier,
		    RuleChange = a_ruleChange
		};
		a_data.ModifierData.Add(md);
	}

	public static void Remove(Data a_data, RuleChange a_ruleChange)
	{
		for (int i = 0; i < a_data.ModifierData.Count; ++i)
		{
			if (a_data.ModifierData[i].RuleChange == a_ruleChange)
			{
				// Only the first entry for the rule change is removed, so a rule change added
				// twice needs two removals.
				a_data.ModifierData.RemoveAt(i);
				break;
			}
		}
	}

    public static RuleChange GetEquippedRuleChangeById(Data a_data, string a_id)
    {
        for (int i = 0; i < a_data.ModifierData.Count; ++i)
        {
            var ruleChange = a_data.ModifierData[i].RuleChange;
            if (ruleChange.AssetId == a_id)
            {
                return ruleChange;
            }
        }
        return null;
    }
}
