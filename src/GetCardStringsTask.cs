/*
 * When the agent resolves to a card, appends a new StringLink for each configured key to a
 * blackboard list. The summary reports how many links are configured.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

[Category("Card")]
[Name("Get Strings from Card")]
public class GetCardStringsTask : ActionTaskCard
{
	#region Fields

	[SerializeField, HideInInspector]
	public List<StringLink> m_stringLinks = new List<StringLink>();

	[SerializeField, HideInInspector]
	public BBParameter<List<StringLink>> m_target = new BBParameter<List<StringLink>>();

	#endregion

	protected override string info
	{
		get
		{
			return string.Format("Get <b>{0}</b> strings from {1}\nStore in {2}", m_stringLinks.Count, agentInfo, m_target);
		}
	}

	protected override void OnExecute()
	{
		var card = Card;
		if (card != null)
		{
			for (var i = 0; i < m_stringLinks.Count; i++)
			{
				// Appends without clearing the target first, so repeated runs add the same keys
				// again.
				m_target.value.Add(new StringLink(m_stringLinks[i].Key));
			}
		}

		EndAction();
	}
}
