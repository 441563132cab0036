/*
 * Appends links to the current combat spawner cards whose team fits within the chosen team flags
 * to a blackboard list, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;
using System.Collections.Generic;

[Name("Get Active Spawner Cards")]
[Category("Card")]
public class GetActiveSpawnerCardsTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbCards = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<TeamType> m_team = new BBParameter<TeamType>();

    protected override void OnExecute()
    {
        // With no list bound, nothing is collected, but the action still ends.
        if (m_bbCards != null && m_bbCards.value != null)
        {
            foreach (SpawnerCard card in Encounter.CombatSpawnerCards)
            {
                // This is a subset test on bit flags. A card with bits 01 against a filter of 11
                // passes, because 01 & 11 is 01. A card with bits 11 against a filter of 01 fails,
                // because 11 & 01 is 01, not 11.
                if ((card.Team & m_team.value) == card.Team)
                {
                    m_bbCards.value.Add(new CardLink(card));
                }
            }
        }

        EndAction();
    }

    protected override string info
    {
        get
        {
            string infoString = "Get Active Spawner Cards";
            infoString += "\non team " + m_team;

            if (m_bbCards != null && m_bbCards.value != null && !m_bbCards.isNone)
            {
                infoString += "\nstored into " + m_bbCards.ToString();
            }


            return infoString;
        }
    }
}
