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
				string text2 = text;
				text = text2 + " in <" + m_cards + ">";
			}
			return text;
		}
	}

	protected override void OnExecute()
	{
		List<Card> list = m_cards.value.Resolve<CardLink, Card>().ToList();
		for (int num = list.Count - 1; num >= 0; num--)
		{
			if (!list[num])
			{
				list.RemoveAt(num);
			}
		}
		CardBatchDeal.Data obj = new CardBatchDeal.Data
		{
			Cards = list,
			Interval = 0.05f
		};
		CardBatchDeal.Data batch = obj;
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
