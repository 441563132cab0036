/*
 * Scales a stat modification by a ratio and a cap chosen from whichever player stat component sits
 * on it: health, max health, food or gold. Any other stat throws NotSupportedException. The three
 * Apply overloads use one formula on float, int and ModifiableFloat diffs.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("King's Crown"), Category("Bespoke")]
public class KingsCrownTask : ActionTask
{
	[SerializeField, HideInInspector] public BBParameter<float> m_healthRatio;
	[SerializeField, HideInInspector] public BBParameter<int> m_healthMax;
	[SerializeField, HideInInspector] public BBParameter<float> m_maxHealthRatio;
	[SerializeField, HideInInspector] public BBParameter<int> m_maxHealthMax;
	[SerializeField, HideInInspector] public BBParameter<float> m_foodRatio;
	[SerializeField, HideInInspector] public BBParameter<int> m_foodMax;
	[SerializeField, HideInInspector] public BBParameter<float> m_goldRatio;
	[SerializeField, HideInInspector] public BBParameter<int> m_goldMax;
	protected override void OnExecute()
	{
		// Components are checked in the order health, max health, food, gold, and the first one
		// found decides.
		StatModification statModification = agent.Component as StatModification;

		PlayerHealthStat healthStat = statModification.GetComponent<PlayerHealthStat>();
		if (healthStat != null)
		{
			Apply(statModification as StatModification<float>, m_healthRatio.value, m_healthMax.value);
			EndAction();
			return;
		}

		PlayerMaxHealthStat maxHealthStat = statModification.GetComponent<PlayerMaxHealthStat>();
		if (maxHealthStat != null)
		{
			Apply(statModification as StatModification<ModifiableFloat>, m_maxHealthRatio.value, m_maxHealthMax.value);
			EndAction();
			return;
		}

		PlayerFoodStat foodStat = statModification.GetComponent<PlayerFoodStat>();
		if (foodStat != null)
		{
			Apply(statModification as StatModification<int>, m_foodRatio.value, m_foodMax.value);
			EndAction();
			return;
		}

		PlayerGoldStat goldStat = statModification.GetComponent<PlayerGoldStat>();
		if (goldStat != null)
		{
			Apply(statModification as StatModification<int>, m_goldRatio.value, m_goldMax.value);
			EndAction();
			return;
		}

		throw new NotSupportedException();
	}
	/// <summary>
	/// diffMod = max(floor(diff*ratio), -max), new diff = min(diff - diffMod, max(diff, -1)). With
	/// diff -10, ratio 0.5, max 3: -5 is clamped to -3, giving -7, so a loss shrinks by at most
	/// max. A diff of -1 stays -1. A gain of 4 at ratio 0.5 becomes 2.
	/// </summary>
	private void Apply(StatModification<float> a_statModification, float a_ratio, int a_max)
	{
		float baseDiff = a_statModification.Diff;
		float diffMod = Max(Floor(baseDiff * a_ratio), -a_max);
		a_statModification.Diff = Min(baseDiff - diffMod, Max(baseDiff, -1f));
	}
	/// <summary>
	/// Same formula with FloorToInt on int diffs.
	/// </summary>
	private void Apply(StatModification<int> a_statModification, float a_ratio, int a_max)
	{
		int baseDiff = a_statModification.Diff;
		int diffMod = Max(FloorToInt(baseDiff * a_ratio), -a_max);
		a_statModification.Diff = Min(baseDiff - diffMod, Max(baseDiff, -1));
	}
	/// <summary>
	/// Same formula on the ModifiableFloat's Value, cast back after.
	/// </summary>
	private void Apply(StatModification<ModifiableFloat> a_statModification, float a_ratio, int a_max)
	{
		float baseDiff = a_statModification.Diff.Value;
		float diffMod = Max(Floor(baseDiff * a_ratio), -a_max);
		a_statModification.Diff = (ModifiableFloat)Min(baseDiff - diffMod, Max(baseDiff, -1f));
	}
}
