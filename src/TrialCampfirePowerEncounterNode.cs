/*
 * An EncounterNode whose nested encounter comes from a trial card held in a blackboard parameter.
 * The card's CampfirePowerEncounterPrefabLink supplies the prefab, which is instantiated on each
 * entry and destroyed on exit. Each new instance takes the card's blackboard, and GetCards adds
 * the resolved card.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Trial Campfire Encounter")]
[Icon("BT")]
public class TrialCampfirePowerEncounterNode : EncounterNode
{
	[SerializeField]
	[HideInInspector]
	public BBParameter<CardLink> m_trialCard = new BBParameter<CardLink>();

	public override bool LazyInstantiate { get { return true; } }
	public override Encounter EncounterPrefab 
	{ 
		get 
		{ 
			TrialCard trialCard = this.TrialCard;
			if (trialCard != null)
			{
				// Resolved on every access, with no cache.
				return AssetBundleLinkAttribute.Resolve<Encounter>(trialCard.CampfirePowerEncounterPrefabLink);
			}
			else
			{
				return null;
			}
		}
	}

	protected override void OnInstantiateEncounter(Encounter a_encounter)
	{
		if (a_encounter != null)
		{
			TrialCard trialCard = this.TrialCard;
			if (trialCard != null)
			{
				// Runs from InstantiateEncounter, before EncounterNode applies its primer to the
				// instance's blackboard.
				a_encounter.blackboard = trialCard.blackboard;
			}
		}
	}

	public override System.Collections.Generic.IEnumerable<Card> GetCards()
	{
		foreach (Card card in base.GetCards())
		{
			yield return card;
		}

		// The card is added only when the parameter is bound and holds a value that resolves.
		if (!m_trialCard.isNone && !m_trialCard.isNull)
		{
			Card card = m_trialCard.value.Resolve();
			if (card != null)
			{
				yield return card;
			}
		}
	}

	private TrialCard TrialCard
	{
		get
		{
			if (m_trialCard.value != null)
			{
				// Null when the link does not resolve or resolves to a card that is not a
				// TrialCard.
				return m_trialCard.value.Resolve() as TrialCard;
			}
			return null;
		}
	}
}
