using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Remove Monster Card")]
[Category("Card")]
public class RemoveMonsterCardTask : ActionTask {
    /// <summary>
    /// Used only on the automatic path; the choice path discards with Discard's defaults.
    /// </summary>
    private static readonly float DISCARD_DURATION = 2f;

    // Inputting amount of cards to remove
    [SerializeField, HideInInspector]
    public BBParameter<int> m_num;

    // Inputting the CreatureType of the monster cards to remove (any if not specified)
    [SerializeField, HideInInspector]
    public BBParameter<CreatureType> m_creatureType = new BBParameter<CreatureType>(CreatureType.All);

    // Whether the player will have choice of which card to remove
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_choice = new BBParameter<bool>(true);

    // Whether the chosen cards, in order from first to last, are random
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_random = new BBParameter<bool>(true);

    // Output for which cards were removed (in case you'd like to do something with them afterwards)
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_removedCards = new BBParameter<List<CardLink>>();

    private CardChoice m_cardChoice;
    private int m_counter;

    protected override void OnExecute() {
        m_cardChoice = UI3D.Instance.CardChoice;

        // Finding out how many cards we have left to delete
        m_counter = (int)m_num;

        // Gathering up Monster Cards we can throw away
        List<Card> cards = new List<Card>();
        foreach (SpawnerCard card in Encounter.CombatSpawnerCards) {
            MonsterCard monsterCard = card as MonsterCard;
            if (monsterCard != null && monsterCard.ContainsCreatureType(m_creatureType.value)) {
                cards.Add(monsterCard);
            }
        }

        // Ends at once when m_num is 0 or less or no monster card qualifies.
        if (m_counter > 0 && cards.Count > 0) {
            if (m_choice.value) {
                // Capped, so the choice can finish when fewer cards exist than m_num.
                m_counter = Mathf.Min(m_counter, cards.Count);
                // Setting up our CardChoice with our possible Monster Cards
                CardChoice.ChoiceData choice = new CardChoice.ChoiceData {
                    text = (int)m_num <= 1 ? UIStrings.Instance.DiscardCardPrompt : UIStrings.Instance.DiscardCardsPrompt,
                    textArgs = new[] { m_num.ToString() },
                    cards = cards,
                    continueAction = DiscardChoice,
                    continueText = UIStrings.Instance.Discard
                };
                m_cardChoice.SetupChoice(choice);
                // The action stays running until DiscardChoice ends it.
                return;
            }
            else {
                while (m_counter > 0 && cards.Count > 0) {
                    int index = 0;

                    // If we're getting the cards randomly, get a random one
                    // Otherwise, select them from the end of the list
                    if (m_random.value) {
                        index = Random.Range(0, cards.Count);
                    }
                    else {
                        // Taking from the end makes the order fixed and predictable.
                        index = cards.Count - 1;
                    }

                    Card card = cards.ElementAt(index);
                    // Removed cards are recorded only when an output list exists.
                    if (m_removedCards != null && m_removedCards.value != null) {
                        m_removedCards.value.Add(new CardLink(card));
                    }

                    Card.Discard(card, DISCARD_DURATION, null);

                    cards.RemoveAt(index);
                    m_counter--;
                }
            }
        }
        EndAction();
    }

    protected override string info {
        get {
            string infoString = "Remove " + m_num + " Monster Cards";
            if (m_removedCards != null && m_removedCards.value != null && !m_removedCards.isNone) {
                infoString += "\nstored into " + m_removedCards;
            }
            return infoString;
        }
    }

    /// <summary>
    /// Runs once per card the player picks, until m_counter reaches 0.
    /// </summary>
    private void DiscardChoice(UISelectable a_selectable) {
        Card card = a_selectable.GetComponent<Card>();
        if (card != null) {
            // Hover over the next closest card so our UI isn't stuck
            UISelectable selectOn = a_selectable.selectOnLeft ?? a_selectable.selectOnRight;
            if (selectOn != null) {
                UISelection.TryHover(selectOn);
            }

            if (m_removedCards != null && m_removedCards.value != null) {
                m_removedCards.value.Add(new CardLink(card));
            }

            Card.Discard(card);
            m_counter--;

            UISelectableGroup group = m_cardChoice.SelectableGroup;
            if (m_counter <= 0) {
                // The cards not picked are dealt back to their activation containers before the
                // group is unlocked and the action ends.
                List<Card> remainingCards = m_cardChoice.EndChoice(true);
                Card.Deal(new CardBatchDeal.Data {
                    Cards = remainingCards,
                    GetContainer = c => SpawnerCard.GetAcitvationContainer(c as SpawnerCard)
                });
                UISelection.UnlockGroup(group);
                EndAction(true);
            }
            else {
                // The prompt shows how many have been removed so far. For example, m_num 3 and
                // m_counter 1 give "2".
                group.TitleContextText = (int)m_num <= 1 ? UIStrings.Instance.DiscardCardPrompt : UIStrings.Instance.DiscardCardsPrompt;
                group.TitleContextParams = new object[] {
                    ((int)m_num - m_counter).ToString()
                };
                m_cardChoice.Container.RepositionCards();
            }
        }
    }
}
