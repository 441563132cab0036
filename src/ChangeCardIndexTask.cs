/*
 * Two card actions on the task's card. One moves it to the top or bottom of its container. The
 * other switches a spawner card's team and, if the card was in its old activation container, deals
 * it to the new one. Both always call EndAction, so the graph continues even when nothing changes.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using ParadoxNotion;

[Category("Card")]
[Name("Change Card Index")]
public class ChangeCardIndexTask : ActionTaskCard 
{
    public enum Mode
    {
        Bottom =1,
        Top = 2
    }

    [SerializeField, HideInInspector]
    public Mode m_mode = Mode.Top;

    protected override string info
    {
        get 
        {
            return string.Format("Move {0} to {1} of deck", agentInfo, m_mode);
        }
    }

    /// <summary>
    /// A missing card, or a mode value outside Top and Bottom, leaves the container unchanged.
    /// </summary>
    protected override void OnExecute()
    {
        Card card = Card;
        if (card != null)
        {
            switch (m_mode)
            {
                case Mode.Top:
                    card.Container.MoveCardToTop(card);
                    break;
                case Mode.Bottom:
                    card.Container.MoveCardToBottom(card);
                    break;
                default:
                    break;
            }
        }
        EndAction();
    }
}

[Category("Card")]
[Name("Change Card Team")]
public class ChangeCardTeamTask : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public TeamType m_targetTeam = TeamType.Player;

    protected override string info
    {
        get 
        {
            return "Change team to " + m_targetTeam; 
        }
    }

    private static readonly float DEAL_SPEED = 0.5f;

    /// <summary>
    /// Acts only on a SpawnerCard whose team differs from the target. The activation container is
    /// read before the team changes so it can be compared with the card's current one. Only a card
    /// still sitting there is dealt at DEAL_SPEED, after which the last History entry is removed.
    /// </summary>
    protected override void OnExecute()
    {
        SpawnerCard spawnerCard = Card as SpawnerCard;

        if ( ( spawnerCard != null ) && ( spawnerCard.Team != m_targetTeam ))
        {
            CardContainer oldContaner = SpawnerCard.GetAcitvationContainer(spawnerCard);

            spawnerCard.Team = m_targetTeam;

            if (spawnerCard.Container == oldContaner)
            {
                CardContainer newContainer = SpawnerCard.GetAcitvationContainer(spawnerCard);

                Card.Deal(spawnerCard, newContainer, DEAL_SPEED);

                spawnerCard.History.RemoveAt(spawnerCard.History.Count - 1);
            }
        }
        EndAction();
    }
}
