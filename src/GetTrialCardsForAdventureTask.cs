/*
 * Narrows the base card-gathering task to trial cards and adds one filter: among the cards picked
 * in a run, at most one may have a companion type, and that card must also pass the adventure's
 * own trial-card check.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Trial Card(s) for Adventure")]
[Category("Adventure")]
public class GetTrialCardsForAdventureTask : GetCardsByConditionBaseTask
{
  public GetTrialCardsForAdventureTask() { }

  protected override CardType CardType
    => CardType.Trial;

  protected override string info
    => string.Format("<b>Get Trial Cards for Adventure</b>\n{0}",
                     base.info);

  public override IEnumerable<string> IconNames
  {
    get
    {
      yield return "task_adventure";
      yield return "task_getcard";
    }
  }

  /// <summary>
  /// The base checks run first. A trial card with a companion is then rejected if any card already
  /// in a_usedCards is a companion trial. For example, used = [plain trial, companion trial] makes
  /// a second companion trial fail, while a trial with no companion passes.
  /// </summary>
  protected override bool CheckConditions(Card a_card,
                                          List<Card> a_usedCards)
  {
    if(!base.CheckConditions(a_card, a_usedCards))
    {
      return false;
    }
    TrialCard trialCard = a_card as TrialCard;
    if(trialCard != null
       && trialCard.CompanionType != CompanionType.None)
    {
      for(int i = 0; i < a_usedCards.Count; ++i)
      {
        TrialCard otherCard = a_usedCards[i] as TrialCard;
        if(otherCard != null
           && otherCard.CompanionType != CompanionType.None)
        {
          return false;
        }
      }
      return Adventure.CanUseTrialCard(trialCard);
    }
    return true;
  }

  private CompanionCard GetCompanionCard()
  {
    if(Player.Instance == null)
    {
      return null;
    }
    return Player.Instance.CompanionCard;
  }
}
