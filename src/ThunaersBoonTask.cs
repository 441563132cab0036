/*
 * A card with m_keyword is activated through the owning card processor, and the task ends from the
 * activation callback. Any other card is dealt into the zoom container, discarded half a second
 * after arriving, and the task ends from the discard callback. With no card the task ends at once.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Bespoke")]
[Name("Thunaer's Boon")]
public class ThunaersBoonTask : ActionTaskCard
{
	// D A T A

	[SerializeField, HideInInspector]
	public BBParameter<Keyword> m_keyword = new BBParameter<Keyword>();

    // O V E R R I D E   M E T H O D S =====================================================================================

    protected override void OnExecute()
    {
        Card card = Card;
        if (card != null)
        {
            if (global::Card.HasKeyword(card, m_keyword.value))
            {
                ICardProcessorOwner campaignTree = CardProcessor.GetOwner<ITaskSystem>(ownerSystem);
                Card.Activate(card, campaignTree, OnActivate);
            }
            else
            {
                Card.DealData dealData = new Card.DealData
                {
                    Card = card,
                    ToContainer = UI3D.Instance.CardZoom.Container,
                    Callback = OnZoom
                };
                Card.Deal(dealData);
            }
        }
        else
        {
            OnComplete();
        }
    }

    private void OnZoom(Card a_card, CardContainer a_container)
    {
        // The coroutine keeps the zoomed card visible for 0.5 seconds before Discard starts.
        StartCoroutine(Discard(a_card));
    }

    private IEnumerator Discard(Card a_card)
    {
        yield return new WaitForSeconds(0.5f);
        Card.DealData discardData = new Card.DealData
        {
            Card = a_card,
            Callback = OnDiscard
        };
        Card.Discard(discardData);
    }

	private void OnActivate(Card a_card)
    {
        OnComplete();
    }

    private void OnDiscard(Card a_card, CardContainer a_container)
    {
        OnComplete();
    }

    private void OnComplete()
    {
        EndAction();
    }
}
