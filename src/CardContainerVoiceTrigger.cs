/*
 * Posts the configured voice trigger each time a card arrives in the sibling CardContainer.
 */
using UnityEngine;

[RequireComponent(typeof(CardContainer))]
public class CardContainerVoiceTrigger : MonoBehaviour
{
	[SerializeField] private Voice.Trigger m_arrivedTrigger = Voice.Trigger.None;

	//-------------------------------------------------------
	private void Awake()
	{
		var container = GetComponent<CardContainer>();
		container.CardArrivedEvent += OnCardArrived;
	}

	//-------------------------------------------------------
	private void OnCardArrived(Card a_card)
	{
		Voice.Instance.PostTrigger(m_arrivedTrigger);
	}
}
