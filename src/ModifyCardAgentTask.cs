/*
 * Writes the card resolved from the blackboard link into the bound CardAgent, then ends with
 * success.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Modify Card Agent")]
[Category("Modifiers")]
public class ModifyCardAgentTask : ModifyValueTypeAgentTask<CardAgent>
{
	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_card = new BBParameter<CardLink>();

	protected override void OnExecute()
	{
		if(agentObject != null) {
			agentObject.Set(m_card.value.Resolve());
		}

		// Reports success even when no agent is bound.
		EndAction(true);
	}
}
