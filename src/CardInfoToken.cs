using UnityEngine;
public class CardInfoToken : CardInfoComponent
{
    [SerializeField]
    private UISprite m_tickSprite;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // Both states are reset first because the object is reused across refreshes. A card that
        // can still give tokens is shown without the tick.
        this.gameObject.SetActive(true);
        m_tickSprite.gameObject.SetActive(false);

        // if the card can't give it a token then either it already has one so
        // show a tick to indicate the cc won it, or it's not applicable to this cc
        if (!a_card.CanGiveTokens)
        {
            // if the equipment token owner won this challenge then show the tickbox
            if (a_card.TokenOwner != null && a_card.TokenOwner.WonThisChallenge)
            {
                m_tickSprite.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
