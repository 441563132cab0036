/*
 * Shows an equipment card's artifact charges, either as a numeric counter or as an infinity
 * sprite. The background switches to the recharge sprite when the quantity is unlimited or applies
 * per combat. A per-combat setting overrides the default background chosen for a finite count.
 * Cards that aren't EquipmentCard leave every widget untouched.
 */
using UnityEngine;

public class CardInfoArtifactUses : CardInfoComponent
{
    [SerializeField]
    private UISprite m_bgSprite;
    [SerializeField]
    private UILabel m_counter;
    [SerializeField]
    private UISprite m_infiniteSprite;
    [SerializeField]
    private string m_defaultSpriteName = "gui_icon_stat_charge";
    [SerializeField]
    private string m_rechargeSpriteName = "gui_icon_stat_charge_recharge";

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        var equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {
            // A quantity of -1 means unlimited uses, so the counter is hidden instead of showing
            // -1.
            if (equipmentCard.ArtifactQuantity == -1)
            {
                m_counter.gameObject.SetActive(false);
                m_infiniteSprite.gameObject.SetActive(true);
                m_bgSprite.spriteName = m_rechargeSpriteName;
            }
            else
            {
                m_counter.text = equipmentCard.ArtifactQuantity.ToString();
                m_counter.gameObject.SetActive(true);
                m_infiniteSprite.gameObject.SetActive(false);
                m_bgSprite.spriteName = m_defaultSpriteName;
            }

            if (m_bgSprite != null && equipmentCard.ArtifactQuantityAppliesPerCombat)
            {
                m_bgSprite.spriteName = m_rechargeSpriteName;
            }
        }
    }
}
