/*
 * Runs only during a chance card task. It passes when any offered card in the card choice
 * container is a chance card whose type is Failure, and otherwise fails, including when no task is
 * running.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

[Category("Bespoke")]
[Name("Seraph's Aura")]
public class ConditionTaskSeraphsAura : ConditionTask
{
    protected override bool OnCheck()
    {
        if( ChanceCardTask.RunningTask == null )
        {
            return false;
        }

        List<Card> cards = UI3D.Instance.CardChoice.Container.Cards;

        for( int i = 0; i < cards.Count; ++i )
        {
            ChanceCard chanceCard = cards[i] as ChanceCard;
            if( chanceCard != null && chanceCard.ChanceType == ChanceType.Failure )
            {
                return true;
            }
        }

        return false;
    }
}
