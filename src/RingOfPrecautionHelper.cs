/*
 * Swaps a card's appearance while a chance-card task hides its choice cards, and restores it when
 * the chances are revealed. Init stores the alternate appearance and subscribes to three events of
 * the task. On completion it unsubscribes from all three and destroys this component.
 */
using UnityEngine;
using static UnityEngine.Mathf;

public class RingOfPrecautionHelper : MonoBehaviour
{
	private CardAppearance m_cardAppearance;
	private CardAppearance m_lastAppearance;

	public CardAppearance CardAppearance { get { return m_cardAppearance; } }

	public void Init(ChanceCardTask a_chanceCardTask, CardAppearance a_cardAppearance)
	{
		m_cardAppearance = a_cardAppearance;
		m_lastAppearance = GetComponent<Card>().Appearance;
		a_chanceCardTask.OnHideChoiceCards += OnHideChoiceCards;
		a_chanceCardTask.OnRevealChances += OnRevealChances;
		a_chanceCardTask.OnComplete += OnChanceTaskComplete;
	}
	private void OnHideChoiceCards(ChanceCardTask a_chanceCardTask)
	{
		Card card = GetComponent<Card>();
		// The current appearance is saved before each swap so the reveal restores the latest one.
		m_lastAppearance = card.Appearance;
		card.Appearance = m_cardAppearance;
	}
	private void OnRevealChances(ChanceCardTask a_chanceCardTask)
	{
		Card card = GetComponent<Card>();
		card.Appearance = m_lastAppearance;
	}
	private void OnChanceTaskComplete(ChanceCardTask a_chanceCardTask)
	{
		a_chanceCardTask.OnHideChoiceCards -= OnHideChoiceCards;
		a_chanceCardTask.OnRevealChances -= OnRevealChances;
		a_chanceCardTask.OnComplete -= OnChanceTaskComplete;
		// Only this component is destroyed, not the card's GameObject.
		Destroy(this);
	}
}
