/// <summary>
/// Titles a fortune card with its fortune title and any other card with its own title, and resolves
/// the text in the fortune string library whenever the card's own title has no key.
/// </summary>
public class FortuneTitleCardTemplateComponent : LabelCardTemplateComponent
{
    protected override IStringLibraryReader GetText(Card a_card)
    {
        FortuneCard fortuneCard = a_card as FortuneCard;
        if (fortuneCard != null)
        {
            return fortuneCard.GetFortuneTitle();
        }

        return a_card.Title;
    }

    protected override StringLibrary GetStringLibrary(Card a_card)
    {
        if (a_card.Title == null || !a_card.Title.HasKey)
        {
            return FortuneStringLibrary.Instance;
        }

        return base.GetStringLibrary(a_card);
    }
}
