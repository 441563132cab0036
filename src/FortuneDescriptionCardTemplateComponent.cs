/// <summary>
/// Chooses the description text for a fortune card and its format parameters. A subtitle with a key
/// wins and is shown without parameters. Otherwise the fortune's task supplies both the description
/// and its parameters. A fortune without a task falls back to the shared equipment string when the
/// card carries the Equipment keyword.
/// </summary>
public class FortuneDescriptionCardTemplateComponent : LabelCardTemplateComponent
{
    protected override IStringLibraryReader GetText(Card a_card)
    {
        FortuneCard fortuneCard = a_card as FortuneCard;
        if (fortuneCard != null)
        {
            // Stays null when nothing matches, for example a fortune with no task and no Equipment
            // keyword, so the label gets no text.
            IStringLibraryReader desc = null;

            if (fortuneCard.SubTitle != null && fortuneCard.SubTitle.HasKey)
            {
                desc = fortuneCard.SubTitle;
            }
            else if (fortuneCard.Fortune != null)
            {
                IFortuneTask task = fortuneCard.Fortune.GetIFortuneTask();
                if (task != null)
                {
                    desc = task.GetDescription();
                }
                else
                {
                    foreach (Keyword keyword in fortuneCard.Keywords)
                    {
                        if (keyword == Keyword.Equipment)
                        {
                            desc = GlobalStrings.Instance.Equipment;
                            break;
                        }
                    }
                }
            }

            return desc;
        }

        return null;
    }

    /// <summary>
    /// Follows the same checks as GetText, so task parameters are produced only when the task's
    /// description was the chosen text.
    /// </summary>
    protected override object[] GetParameters(Card a_card)
    {
        FortuneCard fortuneCard = a_card as FortuneCard;
        if (fortuneCard != null)
        {
            if (fortuneCard.SubTitle != null && fortuneCard.SubTitle.HasKey)
            {
                return null;
            }
            else if (fortuneCard.Fortune != null)
            {
                IFortuneTask task = fortuneCard.Fortune.GetIFortuneTask();
                if (task != null)
                {
                    return task.GetDescriptionParams(this.GetStringLibrary(a_card));
                }
            }
        }
        return null;
    }
}
