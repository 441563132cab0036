/*
 * Shows a stat card's value in a label and pulses the label's scale when the card signals that a
 * change is shown. It subscribes in SetCard and unsubscribes in OnFree. The label is also the
 * component's only wear label.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatValueCardTemplateComponent : CardTemplateComponent
{
	[SerializeField]
	private UILabel m_label = null;

	private GoTween m_pulseTween;

	private Vector3 m_startingScale;

	private static readonly GoTweenConfig s_statChangeTween = new GoTweenConfig().scale(2f, false).setEaseType(GoEaseType.BackIn);

	public override IEnumerable<UILabel> WearLabels
	{
		get
		{
			yield return m_label;
		}
	}

	private void Awake()
	{
		// Stores the resting scale so an interrupted pulse can be reset to it.
		m_startingScale = m_label.transform.localScale;
	}

	public override void SetCard(Card a_card)
	{
		StatCard statCard = a_card as StatCard;
		if (!(statCard == null))
		{
			OnStatChanged(statCard);
			statCard.OnStatUpdated += OnStatChanged;
			statCard.OnStatChangeShown += OnStatChangeShown;
		}
	}

	protected override void OnFree(Card a_card)
	{
		StatCard statCard = a_card as StatCard;
		if (!(statCard == null))
		{
			statCard.OnStatUpdated -= OnStatChanged;
			statCard.OnStatChangeShown -= OnStatChangeShown;
		}
	}

	private void OnStatChanged(StatCard a_statCard)
	{
		m_label.text = a_statCard.GetStatValueString();
	}

	private void OnStatChangeShown(StatCard a_starCard)
	{
		// A running pulse is destroyed and the scale restored first, so a quick second change does
		// not start from an already enlarged label.
		if (m_pulseTween != null)
		{
			m_pulseTween.destroy();
			m_label.transform.localScale = m_startingScale;
		}
		// Scales the label toward 2 over 2 seconds with a back-in ease.
		m_pulseTween = Go.to(m_label.transform, 2f, s_statChangeTween);
	}
}
