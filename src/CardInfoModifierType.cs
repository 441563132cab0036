/// <summary>
/// Writes Blessing or Curse from the global strings into the label for a ModifierCard, and throws
/// ArgumentOutOfRangeException for any other modifier type; non-modifier cards leave the label
/// untouched.
/// </summary>
public class CardInfoModifierType : CardInfoComponent
{
    [UnityEngine.SerializeField]
    private UILabel m_label;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        var modifierCard = a_card as ModifierCard;
        if (modifierCard != null)
        {
            switch (modifierCard.Type)
            {
                case ModifierCard.ModifierType.Blessing:
                    UIUtils.SetLabelText(m_label, GlobalStrings.Instance.Blessing);
                    break;
                case ModifierCard.ModifierType.Curse:
                    UIUtils.SetLabelText(m_label, GlobalStrings.Instance.Curse);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
