/*
 * Finds the player trial whose dealer cards include the card behind the owning encounter, and
 * stores that trial's difficulty in a blackboard int, or zero when no trial matches.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Adventure")]
[Name("Get Trial Difficulty From Dealer Card")]
public class GetTrialDifficultyFromDealerCard : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_target = new BBParameter<int>();

    protected override string info
      => string.Format("Get Owner Trial Difficulty\nStore in {0}",
                       m_target);
    /// <summary>
    /// Cards are matched by their card data instance id, not by object identity. Each trial's
    /// dealer card instances are scanned in order, and the first trial holding a match is returned.
    /// The result is null when there is no encounter owner, no owner card or no match.
    /// </summary>
    private Trial Trial
    {
        get
        {
            Encounter owner = GetOwner<Encounter>(ownerSystem);
            if (owner != null)
            {
                Card ownerCard = owner.Card;
                if (ownerCard != null)
                {
                    List<TrialCard> trialCards = Player.Instance.TrialsData.TrialCards;
                    for (int i = 0; i < trialCards.Count; i++)
                    {
                        Trial trial = trialCards[i].Trial;
                        List<Card> dealerCards = trial.DealerCardInstances;
                        for (int j = 0; j < dealerCards.Count; j++)
                        {
                            Card card = dealerCards[j];
                            if (card.CardData.InstanceId == ownerCard.CardData.InstanceId)
                                return trial;
                        }
                    }
                }
            }
            return null;
        }
    }

    protected override void OnExecute()
    {
        Trial trial = Trial;
        if (trial != null)
        {
            m_target.value = trial.Difficulty;
        }
        else
        {
            // Zero is also the no-match result, so a trial whose difficulty is zero looks the same
            // as no trial.
            m_target.value = 0;
        }
        EndAction();
    }
}
