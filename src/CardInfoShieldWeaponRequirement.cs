/*
 * Shows a requirement line only for shield equipment, filling the linked string with the global
 * one-handed text. For any other card, including non-equipment, the label is disabled.
 */
using UnityEngine;

public class CardInfoShieldWeaponRequirement : CardInfoComponent
{
    [SerializeField]
    private UILabel m_label;
    [SerializeField]
    private Color m_failColour;
    [SerializeField]
    private StringLink m_stringLink = new StringLink();

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        EquipmentCard equipCard = a_card as EquipmentCard;
        if (equipCard != null && equipCard.EquipmentCategory == Equipment.EquipmentType.Shield)
        {
            // The label is enabled here because the else branch disables it, and a previous card
            // may have hidden it.
            m_label.enabled = true;

            GlobalStrings globalStrings = GlobalStrings.Instance;

            GlobalStringLibrary globalStringLibrary = GlobalStringLibrary.Instance;
            UIUtils.SetLabelText(
                m_label,
                m_stringLink,
                UIManager.StringLibrary,
                null,
                globalStrings.OneHanded
            );
        }
        else
        {
            m_label.enabled = false;
        }
    }
}
