/// <summary>
/// Shows a fortune card's subtitle, and no text for any other kind of card.
/// </summary>
public class FortuneSubtitleCardTemplateComponent : LabelCardTemplateComponent
{
    protected override IStringLibraryReader GetText(Card a_card)
    {
        FortuneCard fortuneCard = a_card as FortuneCard;
        if (fortuneCard != null)
        {
            return fortuneCard.GetSubtitle();
        }

        return null;
    }
}
