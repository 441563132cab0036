/*
 * Overrides the agent card's title with the blackboard's string link and ends right away; with no
 * card or no link nothing changes.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

// Gives the agent card another title (saved with the card).
[Name("Set Card Title")]
[Category("Card")]
public class SetCardTitleTask : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<StringLink> m_title = new BBParameter<StringLink>();

    protected override string info
    {
        get { return "Set " + agentInfo + " title to " + m_title; }
    }

    protected override void OnExecute()
    {
        Card card = Card;
        if (card != null && m_title.value != null)
        {
            card.SetOverrideTitle(m_title.value);
        }
        // Ending outside the check lets the graph move on even when nothing was set.
        EndAction();
    }
}
