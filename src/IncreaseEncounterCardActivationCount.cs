/*
 * Raises the agent card's activation count when it is an encounter card and then darkens it by its
 * completion state. Other cards, and a missing card, just end the task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Increase Activation Count")]
[Category("Card")]
public class IncreaseEncounterCardActivationCount : ActionTaskCard
{
  public IncreaseEncounterCardActivationCount() { }

  protected override void OnExecute()
  {
    Card card = Card;

    if (card == null)
    {
      EndAction();
      return;
    }

    EncounterCard encounterCard = card as EncounterCard;
    
    if (encounterCard != null)
    {
      encounterCard.IncreaseActivationCount();
      // Runs after the increase, so Complete is read once the count has changed.
      encounterCard.Darken(encounterCard.Complete);
    }

    EndAction();
  }
}
