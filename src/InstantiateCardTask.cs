/*
 * Creates a new instance of the agent card in the default container for its card type and flags it
 * as instantiated on demand. The new card is returned through a single link, a list, or both.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Card")]
[Name("Instantiate")]
public class InstantiateCardTask : ActionTaskCard
{
  [SerializeField]
  [HideInInspector]
  public BBParameter<CardLink> m_storeIn = new BBParameter<CardLink>();

  [SerializeField]
  [HideInInspector]
  public BBParameter<List<CardLink>> m_storeInList = new BBParameter<List<CardLink>>();

  public InstantiateCardTask() { }

  protected override string info
    => string.Format("Instantiate {0} and store in {1}", agentInfo, m_storeIn);

  protected override void OnExecute()
  {
    Card card = Card;
    if(card != null)
    {
      CardContainer container = DeckManager.Instance.GetDefaultContainer(card.CardType);
      Card instantiatedCard = Card.Create(card, container, true, (CardData)null);
      instantiatedCard.CardData.InstantiatedOnDemand = true;

      CardMark mark = CardMark.GetInheritedMark(ownerSystem);

      // Only encounter cards take the mark inherited from the owning system. Other card types are
      // created unmarked.
      if (mark != null && instantiatedCard is EncounterCard)
        instantiatedCard.SetMark(mark);

      if (!m_storeIn.isNone)
        m_storeIn.value = new CardLink(instantiatedCard);

      // The list is appended to, not replaced, and is skipped when its value is null.
      if(m_storeInList.value != null)
        m_storeInList.value.Add(new CardLink(instantiatedCard));
    }
    EndAction();
  }
}
