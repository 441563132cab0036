/*
 * Integer counterpart of the float modifier: applies the chosen operation with a blackboard
 * integer to the IntAgent's value and writes it back, with no rounding step.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Modify Int Agent")]
[Category("Modifiers")]
public class ModifyIntAgentTask : ModifyNumberAgentTask<IntAgent>
{
	[SerializeField, HideInInspector]
	public Operation m_operation;

	[SerializeField, HideInInspector]
	public BBParameter<int> m_modifier = new BBParameter<int>();

	protected override void OnExecute()
	{
		if(agentObject != null) {
			agentObject.Set(Modify(agentObject));
		}

		EndAction(true);
	}

	private int Modify(IntAgent a_agent)
	{
		int value = a_agent.Get();
		int modifier = m_modifier.value;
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
			// The ratio is a whole multiple here: 5 with modifier 2 gives 15, and 5 with 1 doubles
			// to 10.
			case Operation.AddRatio:
				value += value * modifier;
				break;
			case Operation.SubtractRatio:
				// 5 with modifier 1 gives 0.
				value -= value * modifier;
				break;
			default:
				// An unknown operation throws before Set, leaving the agent unchanged.
				throw new System.NotSupportedException();
		}

		return value;
	}
}
