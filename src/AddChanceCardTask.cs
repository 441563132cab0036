/*
 * Every requested card is built before the minigame is touched, so the blackboard list gets all of
 * them even when no minigame runs. The action ends only once the running task has taken the cards,
 * or at once when there is no running task or nothing was made.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Creates chance cards (so many of each chance type), lists them in m_bbCards, and deals them into the chance
// cards minigame that is running, if one is.
[Category("Chance Cards")]
[Name("Add Chance Cards")]
public class AddChanceCardTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbCards = new BBParameter<List<CardLink>>();

    [SerializeField, HideInInspector]
    public List<ChanceCardTask.ChanceTypeDescriptor> m_chanceTypeDescriptors = new List<ChanceCardTask.ChanceTypeDescriptor>();

    protected override string info
    {
        get { return "Add Chance Cards" + (m_bbCards.isNone ? string.Empty : " to <" + m_bbCards.name + ">"); }
    }

    protected override void OnExecute()
    {
        List<Card> cards = new List<Card>();
        foreach (ChanceCardTask.ChanceTypeDescriptor descriptor in m_chanceTypeDescriptors)
        {
            // A descriptor whose Count is zero or negative adds no cards.
            for (int i = 0; i < descriptor.Count.value; ++i)
            {
                Card card = ChanceCardTask.CreateChanceCard(descriptor.ChanceType);
                cards.Add(card);
                // When the blackboard list is unset, cards are still made and dealt, just not
                // recorded.
                if (m_bbCards.value != null)
                {
                    m_bbCards.value.Add(new CardLink(card));
                }
            }
        }

        ChanceCardTask runningTask = ChanceCardTask.RunningTask;
        if (runningTask != null && cards.Count > 0)
        {
            // EndAction is put off into the callback so the graph waits until the minigame has
            // taken the cards.
            runningTask.AddCards(cards, () => EndAction(), false);
        }
        else
        {
            EndAction();
        }
    }
}
