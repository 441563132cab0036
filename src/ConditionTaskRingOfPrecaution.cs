/*
 * Runs only while a chance card task is running. It scans the cards offered in the card choice
 * container and passes on the first curse modifier or pain fortune card. With no running task or
 * no such card it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

// Local imports.

[Category("Bespoke")]
[Name("Ring of Precaution")]
public class ConditionTaskRingOfPrecaution : ConditionTask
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
            // Each card is tested against both kinds in turn, so the scan stops at whichever
            // matching card comes first.
            ModifierCard card = cards[i] as ModifierCard;
            if( card != null && card.Type == ModifierCard.ModifierType.Curse )
            {
                return true;
            }

            FortuneCard fortune = cards[i] as FortuneCard;
            if( fortune != null && fortune.Type == FortuneCard.FortuneType.Pain )
            {
                return true;
            }
        }

        return false;
    }
}
