/*
 * Writes a purchasable card's gold value into a label.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class CardInfoValue : CardInfoComponent
{
    [SerializeField] private UILabel m_value;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        IPurchasable purchasable = a_card as IPurchasable;
        // Cards that are not purchasable leave the label's previous text in place.
        if (purchasable != null)
        {
            m_value.text = purchasable.Value(ShopState.ShopCurrency.Gold).ToString();
        }
    }
}
