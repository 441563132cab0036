/*
 * Shows an equipment card's equipped marker and, when the player's fame is below the card's
 * requirement, the required amount. Cards that are not equipment leave every widget unchanged.
 */
using UnityEngine;

public class InventoryCardSummary : UICardAttachment
{
    [SerializeField] GameObject m_EquippedContainer = null;
    [Header("Fame")]
    [SerializeField] GameObject m_FameRequirementContainer = null;
    [SerializeField] UILabel m_FameLabel = null;
    [SerializeField] StringLink m_FameText = null;

    protected override void OnSet()
    {
        UpdateSummary();
    }

    public void UpdateSummary()
    {
        EquipmentCard card = Card as EquipmentCard;
        if (card != null)
        {
            m_EquippedContainer.SetActive(card.IsEquipped);

            // Hidden first, so it stays hidden when there is no requirement or when it is already
            // met.
            m_FameRequirementContainer.SetActive(false);

            if (card.RequiredFame > 0)
            {
                int currentFame = Player.Instance.Fame.Get();
                if (currentFame < card.RequiredFame)
                {
                    m_FameRequirementContainer.SetActive(true);
                    // Shows the required fame through the string link's text.
                    UIUtils.SetLabelText(m_FameLabel, m_FameText, card.RequiredFame);
                }
            }
        }
    }
}
