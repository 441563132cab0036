/*
 * Totals the dealer card prefabs and the optional dealer card prefabs across every trial card the
 * player holds. It then writes the two totals and their sum to whichever blackboard ints are
 * bound, and ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Adventure")]
[Name("Get Trial Dealer Card Prefabs Count")]
public class GetTrialDealerCardPrefabsCountTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_dealerCardPrefabCount = new BBParameter<int>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_optionalDealerCardPrefabCount = new BBParameter<int>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_combinedDealerCardPrefabCount = new BBParameter<int>();

    protected override void OnExecute()
    {
        // Both counters start at zero, so a player with no trial cards gets zero in each bound
        // output.
        int dealerCardPrefabs = 0;
        int optionalDealerCardPrefabs = 0;

        List<TrialCard> trialCards = Player.Instance.TrialsData.TrialCards;
        for (int i = 0; i < trialCards.Count; i++)
        {
            TrialCard card = trialCards[i];
            dealerCardPrefabs += card.Trial.DealerCardPrefabs.Count;
            optionalDealerCardPrefabs += card.Trial.OptionalDealerCardPrefabs.Count;
        }

        // Each output is written only when its parameter is bound and not null, and skipping one
        // does not affect the others. For example, 3 regular and 2 optional prefabs write 3, 2 and
        // 5.
        if (!m_dealerCardPrefabCount.isNone && !m_dealerCardPrefabCount.isNull)
        {
            m_dealerCardPrefabCount.value = dealerCardPrefabs;
        }

        if (!m_optionalDealerCardPrefabCount.isNone && !m_optionalDealerCardPrefabCount.isNull)
        {
            m_optionalDealerCardPrefabCount.value = optionalDealerCardPrefabs;
        }

        if (!m_combinedDealerCardPrefabCount.isNone && !m_combinedDealerCardPrefabCount.isNull)
        {
            m_combinedDealerCardPrefabCount.value = dealerCardPrefabs + optionalDealerCardPrefabs;
        }

        EndAction();
    }
}
