/*
 * Destroys one instance per listed prefab, matched by CardData.Id. It searches the card type's
 * default container first and then that container's refill container. Prefabs that fail to
 * resolve, or have no matching instance, are skipped.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Category("Card")]
[Name("Destroy Cards By Prefab")]
public class DestroyCardsByPrefab : ActionTask {

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_cardPrefabs = new BBParameter<List<CardLink>>();

    protected override void OnExecute() {
        for(int i = 0; i < m_cardPrefabs.value.Count; ++i) {

            Card cardPrefab = m_cardPrefabs.value[i].Resolve();
            if(cardPrefab != null) {
                CardContainer container = DeckManager.Instance.GetDefaultContainer(cardPrefab.CardType);
                // FirstOrDefault takes the earliest matching card in the container.
                Card card = container.Cards.FirstOrDefault(c => c.CardData.Id == cardPrefab.CardData.Id);

                if (card == null && container.RefillContainer != null) {
                    container = container.RefillContainer;
                    card = container.Cards.FirstOrDefault(c => c.CardData.Id == cardPrefab.CardData.Id);
                }

                if (card != null) {
                    // container was reassigned when the refill container was searched, so the card
                    // is removed from wherever it was found.
                    container.RemoveCard(card, 0f);
                    ObjectUtils.Destroy(card.gameObject);
                }
            }
        }
        EndAction();
    }
}
