/*
 * Sends the agent's card to the discard deck that DeckManager picks for it, and ends the task once
 * the discard callback fires.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Name("Discard Card")]
[Category("Card")]
[Task.AllowNullAgent]
public class DiscardTask : SendCardTask
{
	protected override CardContainer TargetContainer
	{
		get
		{
			return DeckManager.Instance.GetDiscardDeck(Card);
		}
	}

	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_discard";
		}
	}

	protected override void SendCard(Card a_card)
	{
		// The global qualifier reaches the Card type, because the inherited Card member shadows
		// that name here.
		global::Card.Discard(a_card, TargetContainer, delegate
		{
			EndAction();
		});
	}

	protected override string info
	{
		get
		{
			return "Discard " + agentInfo;
		}
	}
}
