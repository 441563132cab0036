/*
 * Resolves the card links into cards, drops the missing ones, and discards the rest as one batch
 * spaced 0.05 seconds apart. The task ends only when the batch callback fires.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Name("Discard Cards")]
[Category("Card")]
public class DiscardListTask : ActionTask
{
	[SerializeField]
	[HideInInspector]
	public BBParameter<List<CardLink>> m_cards = new BBParameter<List<CardLink>>();

	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_discard";
		}
	}

	protected override string info
	{
		get
		{
			string text = "Discard Cards";
			if (m_cards != null && m_cards.value != null)
			{
				text = text + " in <" + m_cards + ">";
			}
			return text;
		}
	}

	protected override void OnExecute()
	{
		List<Card> cards = m_cards.value.Resolve<CardLink, Card>().ToList();
		// Walking backwards keeps RemoveAt from skipping the element that follows a removed one.
		for (int i = cards.Count - 1; i >= 0; i--)
		{
			// The implicit bool conversion of a Unity object also filters out cards that have been
			// destroyed.
			if (!cards[i])
			{
				cards.RemoveAt(i);
			}
		}
		CardBatchDeal.Data batch = new CardBatchDeal.Data
		{
			Cards = cards,
			Interval = 0.05f
		};
		batch.Callback = delegate
		{
			OnDiscardComplete();
		};
		Card.Discard(batch);
	}

	private void OnDiscardComplete()
	{
		EndAction();
	}
}
