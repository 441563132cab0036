/*
 * An action task that gives the spice agent the rarity held in a blackboard parameter (Common by
 * default).
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Spice")]
[Name("Set Rarity")]
public class SetSpiceRarityTask : BaseSpiceTask
{
	[SerializeField, HideInInspector]
	public BBParameter<CardRarity> m_rarity = new BBParameter<CardRarity>(CardRarity.Common);

	protected override string info
	{
		get { return string.Format("Set {0} rarity to {1}", agentInfo, m_rarity); }
	}

	protected override void OnExecute()
	{
		Spice spice = SpiceAgent;
		if (spice != null)
		{
			spice.SetRarity(m_rarity.value);
		}
		// Reached with or without a spice agent, so the task always ends.
		EndAction();
	}
}
