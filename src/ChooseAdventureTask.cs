/*
 * Opens the adventure choice with a list of adventure cards and ends the action once the player
 * activates one. Normally the cards come from the blackboard links. With the AllTrials cheat, the
 * list instead holds every adventure card GetCardSource can supply from the default and discard
 * sources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Adventure")]
[Name("Choose Adventure")]
public class ChooseAdventureTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_adventureCardList = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_baseDifficulty = new BBParameter<int>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_diffcultyOffset = new BBParameter<int>();

    protected override void OnExecute()
    {
        List<Card> cards = new List<Card>();

        if (DebugMenu_Cheats.AllTrials)
        {
            // Each call asks for an adventure card not yet in the list, so the loop stops once the
            // source has none left to offer.
            AdventureCard card = GetCheatCard(cards);
            while (card != null)
            {
                cards.Add(card);
                card = GetCheatCard(cards);
            }
        }
        else
        {
            // Links are resolved in order, and whatever each one resolves to is added without a
            // null check.
            for (int i = 0; i < m_adventureCardList.value.Count; ++i)
            {
                Card card = m_adventureCardList.value[i].Resolve();
                cards.Add(card);
            }
        }

        AdventureChoice.ChoiceData choiceData = new AdventureChoice.ChoiceData()
        {
            Cards = cards,
            CardProcessorOwner = CardProcessor.GetOwner(ownerSystem),
            BaseDifficulty = m_baseDifficulty.value,
            DifficultyOffset = m_diffcultyOffset.value,
            Callback = OnAdventureCardActivated
        };

        UI3D.Instance.AdventureDeckBuilder.BeginAdventureChoice(choiceData);
    }

    /// <summary>
    /// The activated card itself is not used; its activation only signals the end.
    /// </summary>
    void OnAdventureCardActivated(Card a_card)
    {
        EndAction();
    }

    private AdventureCard GetCheatCard(List<Card> a_cards)
    {
        return GetCardSource.GetCard(GetCardSources.Instance.DefaultAndDiscard, CardType.Adventure, delegate(Card c) { return CheckCheatCard(a_cards, c); }, false) as AdventureCard;
    }

    private bool CheckCheatCard(List<Card> a_cards, Card a_card)
    {
        if (a_card.CardType != CardType.Adventure)
        {
            return false;
        }

        if (a_cards.Contains(a_card as AdventureCard))
        {
            return false;
        }

        return true;
    }
}
