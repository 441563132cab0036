/*
 * Holds one faction's ordered tiers of rule-change links. Applying a tier resolves each link,
 * instantiates every resolved prefab with no saved data so it gets a fresh instance id, and equips
 * the copy on the player.
 */
using UnityEngine;

public class FactionRuleChangeConfig : MonoBehaviour
{
	[SerializeField] private CreatureType m_faction;
	[SerializeField] private Tier[] m_ruleChangeTiers;

	public CreatureType Faction { get { return m_faction; } }

	public bool CanApplyRuleChanges(int a_index)
	{
		return a_index < m_ruleChangeTiers.Length;
	}

	public void ApplyRuleChangeTier(int a_index)
	{
		Tier tier = m_ruleChangeTiers[a_index];
		for (int i = 0; i < tier.RuleChanges.Length; ++i)
		{
			RuleChange ruleChangePrefab = tier.RuleChanges[i].Resolve();
			if (ruleChangePrefab != null)
			{
				RuleChange ruleChange = RuleChange.Create(ruleChangePrefab, null);
				PlayerRuleChanges.Equip(ruleChange);
			}
		}
	}

	[System.Serializable]
	public class Tier
	{
		public RuleChangeLink[] RuleChanges;
	}
}
