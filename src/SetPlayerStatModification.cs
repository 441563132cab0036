/*
 * Modify applies one operation of m_modifier to a float and then rounds it. The int and float
 * subclasses feed it the agent's Diff, clamp the result by the optional floor and ceiling, and
 * write it back. Clamping comes after rounding, and the floor is applied before the ceiling, so if
 * both are set with min above max the ceiling wins.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

// Changes the difference that a stat modification carries while a stat event about it runs (the agent is the
// modification): the twin of ModifyFloatAgentTask, with an optional floor and ceiling.
public abstract class SetPlayerStatModification<T> : ModifyNumberAgentTask<StatModification<T>>
{
	[SerializeField, HideInInspector]
	public BBParameter<bool> m_useMin = new BBParameter<bool>();

	[SerializeField, HideInInspector]
	public BBParameter<T> m_min = new BBParameter<T>();

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_useMax = new BBParameter<bool>();

	[SerializeField, HideInInspector]
	public BBParameter<T> m_max = new BBParameter<T>();

	[SerializeField, HideInInspector]
	public Operation m_operation;

	[SerializeField, HideInInspector]
	public Rounding m_rounding;

	[SerializeField, HideInInspector]
	public BBParameter<float> m_modifier = new BBParameter<float>();

	protected float Modify(float a_value)
	{
		float value = a_value;
		float modifier = m_modifier.value;
		switch (m_operation)
		{
			case Operation.Set:
				value = modifier;
				break;
			case Operation.Multiply:
				value *= modifier;
				break;
			case Operation.Add:
				value += modifier;
				break;
			case Operation.Subtract:
				value -= modifier;
				break;
			case Operation.Min:
				value = Mathf.Min(value, modifier);
				break;
			case Operation.Max:
				value = Mathf.Max(value, modifier);
				break;
			// The ratio cases scale by the value itself: 20 with modifier 0.25 gives 25 for
			// AddRatio and 15 for SubtractRatio.
			case Operation.AddRatio:
				value += value * modifier;
				break;
			case Operation.SubtractRatio:
				value -= value * modifier;
				break;
			// An operation without a case throws here rather than passing the value through.
			default:
				throw new System.NotSupportedException();
		}

		switch (m_rounding)
		{
			case Rounding.None:
				return value;
			case Rounding.Floor:
				return Mathf.Floor(value);
			case Rounding.Ceiling:
				return Mathf.Ceil(value);
			case Rounding.Round:
				return Mathf.Round(value);
			default:
				throw new System.NotSupportedException();
		}
	}
}

[Name("Set Player Int Stat Modification")]
[Category("PlayerStatModification")]
public class SetPlayerIntStatModification : SetPlayerStatModification<int>
{
	protected override void OnExecute()
	{
		if (agentObject != null)
		{
			// Rounding to int comes after Modify's own rounding. Diff 5 multiplied by 1.5 gives
			// 7.5, which Rounding.None keeps and Mathf.RoundToInt turns into 8.
			int diff = Mathf.RoundToInt(Modify(agentObject.Diff));
			if (m_useMin.value)
			{
				diff = Mathf.Max(diff, m_min.value);
			}
			if (m_useMax.value)
			{
				diff = Mathf.Min(diff, m_max.value);
			}
			agentObject.Diff = diff;
		}

		// Ends with success even without an agent, so a missing modification does not fail the
		// graph.
		EndAction(true);
	}
}

[Name("Set Player Float Stat Modification")]
[Category("PlayerStatModification")]
public class SetPlayerFloatStatModification : SetPlayerStatModification<float>
{
	protected override void OnExecute()
	{
		if (agentObject != null)
		{
			// The float task keeps Modify's result as it is; only the m_rounding setting rounds
			// it.
			float diff = Modify(agentObject.Diff);
			if (m_useMin.value)
			{
				diff = Mathf.Max(diff, m_min.value);
			}
			if (m_useMax.value)
			{
				diff = Mathf.Min(diff, m_max.value);
			}
			agentObject.Diff = diff;
		}

		EndAction(true);
	}
}
