/*
 * Reads the FloatAgent's value, combines it with a blackboard modifier by the chosen operation,
 * rounds it by the chosen mode, and writes it back. Modify applies the operation and hands the raw
 * result to Round, so rounding happens once, after the operation. An enum value outside either
 * switch throws NotSupportedException before anything is written.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Modify Float Agent")]
[Category("Modifiers")]
public class ModifyFloatAgentTask : ModifyNumberAgentTask<FloatAgent>
{
	[SerializeField, HideInInspector]
	public Operation m_operation;

	[SerializeField, HideInInspector]
	public Rounding m_rounding;

	[SerializeField, HideInInspector]
	public BBParameter<float> m_modifier = new BBParameter<float>();

	protected override void OnExecute()
	{
		if(agentObject != null) {
			agentObject.Set(Modify(agentObject));
		}

		EndAction(true);
	}

	private float Modify(FloatAgent a_agent)
	{
		float value = a_agent.Get();
		float modifier = m_modifier.value;
		switch(m_operation) {
			case Operation.Set:
				value = m_modifier;
				break;
			case Operation.Multiply:
				value *= m_modifier;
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
			// Scales by the modifier as a fraction: 8 with 0.25 gives 10.
			case Operation.AddRatio:
				value += value * modifier;
				break;
			case Operation.SubtractRatio:
				// 8 with 0.25 gives 6.
				value -= value * modifier;
				break;
			default:
				throw new System.NotSupportedException();
		}

		return Round(value);
	}

	private float Round(float a_value)
	{
		switch(m_rounding) {
			case Rounding.None:
				return a_value;
			case Rounding.Floor:
				return Mathf.Floor(a_value);
			case Rounding.Ceiling:
				return Mathf.Ceil(a_value);
			// Mathf.Round sends exact halves to the even number, so 2.5 becomes 2.
			case Rounding.Round:
				return Mathf.Round(a_value);
			default:
				throw new System.NotSupportedException();
		}
	}
}
