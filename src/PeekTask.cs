/*
 * Shows each linked card one at a time in a card-choice prompt, records every shown card in a
 * second list, and can move each one to the top or bottom of a container. OnExecute resets the
 * index and either starts PeekNext or ends at once when the list is empty. PeekNext builds the
 * prompt, and its continue or cancel callback runs HandlePeek. HandlePeek records and places the
 * card, closes the choice, advances the index and loops back into PeekNext until the list is done.
 * EndPeeking then optionally clears the source list and ends the action, while m_index and
 * m_peekCard carry state between these callbacks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Name("Peek"), Category("Card")]
public class PeekTask : ActionTask, IKeywordOwner
{
    /// <summary>
    /// When true, each peeked card is dealt into m_container at the position m_mode selects; when
    /// false the card is only turned back.
    /// </summary>
    [SerializeField, HideInInspector] public bool m_sendToTarget = false;
    /// <summary>
    /// Read only when m_sendToTarget is set; it picks both the prompt strings and the insertion
    /// index.
    /// </summary>
    [SerializeField, HideInInspector] public PeekMode m_mode = PeekMode.Top;
    [SerializeField, HideInInspector] public string m_overrideText = null;

    private CardChoice m_cardChoice;
    /// <summary>
    /// Single-element list holding the card currently on show; rebuilt by each PeekNext and nulled
    /// in EndPeeking.
    /// </summary>
    private List<Card> m_peekCard;
    public enum PeekMode
    {
        Top,
        Bottom,
        TopOrBottom,
    }

    /// <summary>
    /// Links to the cards to peek, visited in list order starting from index 0.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<List<CardLink>> m_cards = new BBParameter<List<CardLink>>();
    /// <summary>
    /// When true, the source list is emptied once every card has been shown.
    /// </summary>
    [SerializeField, HideInInspector] public bool m_clearList = true;
    /// <summary>
    /// Gathers one link per shown card without duplicates; it is cleared only when the source list
    /// is empty at start, so a non-empty run adds to what it already holds.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<List<CardLink>> m_cardsPeeked = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector] public BBParameter<CardContainer> m_container = new BBParameter<CardContainer>();
    [SerializeField, HideInInspector] public StringLink m_overridePromptText = new StringLink();

    /// <summary>
    /// Position in m_cards of the card currently being shown.
    /// </summary>
    private int m_index;

    /// <summary>
    /// Prefers the owning graph's string library when it implements IStringLibraryOwner, and
    /// otherwise falls back to the UI manager's library.
    /// </summary>
    private StringLibrary StringLibrary
    {
        get
        {
            var stringLibraryOwner = ownerSystem as IStringLibraryOwner;
            if (stringLibraryOwner != null)
            {
                return stringLibraryOwner.StringLibrary;
            }

            return UIManager.StringLibrary;
        }
    }

    /// <summary>
    /// Editor summary, for example "Peek at X" followed by "then send to Top" on a new line when
    /// sending is enabled.
    /// </summary>
    protected override string info
    {
        get
        {
            var card = "<b>?</b>";

            if (m_cards != null)
            {
                card = m_cards.ToString();
            }

            var append = string.Empty;
            if (m_sendToTarget && m_container != null)
            {
                append = "\nthen send to " + m_mode;
            }

            return string.Format("Peek at {0}{1}", card, append);
        }
    }

    protected override void OnExecute()
    {
        m_index = 0;
        // Fetched once per run so every prompt and callback works on the same card-choice
        // instance.
        m_cardChoice = UI3D.Instance.CardChoice;

        if (m_cards.value != null
            && m_cards.value.Count > 0)
        {
            PeekNext();
        }
        else
        {
            // Missing or empty source list: clear the peeked results and finish without opening
            // any prompt.
            m_cardsPeeked.value.Clear();
            EndAction();
        }
    }

    private void PeekNext()
    {
        GlobalStrings globalStrings = GlobalStrings.Instance;
        StringLink choiceText = null;
        StringLink confirmChoiceText = null;
        StringLink cancelChoiceText = null;
        // When sending is off, all three strings stay null, so the prompt carries no mode-specific
        // text.
        if (m_sendToTarget)
        {
            switch (m_mode)
            {
                case PeekMode.Top:
                {
                    choiceText = globalStrings.PeekTop;
                    confirmChoiceText = globalStrings.Top;
                } break;

                case PeekMode.Bottom:
                {
                    choiceText = globalStrings.PeekBottom;
                    confirmChoiceText = globalStrings.Bottom;
                } break;

                // In TopOrBottom, continue means bottom and cancel means top; HandlePeek gets true
                // from continue, which maps to index 0.
                case PeekMode.TopOrBottom:
                {
                    choiceText = globalStrings.PeekChoice;
                    confirmChoiceText = globalStrings.Bottom;
                    cancelChoiceText = globalStrings.Top;
                } break;

                default: throw new NotSupportedException();
            }
        }

        // A configured override prompt replaces the mode text, even when sending is off.
        if (m_overridePromptText != null
            && m_overridePromptText.HasKey)
        {
            choiceText = m_overridePromptText;
        }

        // Only one card is shown per prompt; Resolve turns the stored link into the live card.
        m_peekCard = new List<Card> { m_cards.value[m_index].Resolve() };

        // A cancel action is attached only in TopOrBottom sending mode, so in every other case
        // continue is the only way out of the prompt.
        CardChoice.ChoiceData choiceData = new CardChoice.ChoiceData
        {
            text = choiceText,
            cards = m_peekCard,
            continueAction = OnCardChoiceContinue,
            continueText = confirmChoiceText,
            cancelAction = m_sendToTarget && m_mode == PeekMode.TopOrBottom ? OnCardChoiceCancel : null,
            cancelText = cancelChoiceText,
            hideSelection = true,
            contextStringLibrary = this.StringLibrary
        };

        m_cardChoice.SetupChoice(choiceData, null);
    }

    private void OnCardChoiceContinue(UISelectable a_selectable)
    {
        HandlePeek(true);
    }

    private void OnCardChoiceCancel(UISelectable a_selectable)
    {
        HandlePeek(false);
    }

    private void HandlePeek(bool isBottom)
    {
        for (int i = 0; i < m_peekCard.Count; ++i)
        {
            // Cards that are already linked are skipped, so peeking the same card twice records it
            // once.
            if (!m_cardsPeeked.value.Any(c => c.LinksTo(m_peekCard[i])))
            {
                m_cardsPeeked.value.Add(new CardLink(m_peekCard[i]));
            }
        }

        if (m_sendToTarget)
        {
            int index = 0;

            switch (m_mode)
            {
                // Count places the card after the last one, which this code treats as the top, and
                // 0 is the bottom; with 5 cards in the container, Top deals at 5 and Bottom at 0.
                case PeekMode.Top: index = m_container.value.Cards.Count; break;
                case PeekMode.Bottom: index = 0; break;
                case PeekMode.TopOrBottom: index = isBottom ? 0 : m_container.value.Cards.Count; break;
                default: throw new NotSupportedException();
            }

            for (int i = 0; i < m_peekCard.Count; i++)
            {
                Card.Deal(m_peekCard[i], m_container.value, index);
            }
        }
        else
        {
            // Don't play the animation
            for (int i = 0; i < m_peekCard.Count; i++)
            {
                m_peekCard[i].Back(null, true, null);
            }
        }

        // Close the prompt and discard whatever cards it returns, then unlock and block the choice
        // group before the next prompt opens.
        var cards = m_cardChoice.EndChoice();
        Card.Discard(new CardBatchDeal.Data { Cards = cards });

        var group = m_cardChoice.SelectableGroup;
        UISelection.UnlockGroup(group);
        UISelection.BlockSelection(group);

        // The callback chain keeps re-entering PeekNext until every link has been shown.
        m_index++;
        if (m_index < m_cards.value.Count)
        {
            PeekNext();
        }
        else
        {
            EndPeeking();
        }
    }

    private void EndPeeking()
    {
        m_peekCard = null;

        if (m_clearList)
        {
            m_cards.value.Clear();
        }

        // Undo the strip darkening before the action ends.
        UI3D.Instance.DarkenStrip(false);

        EndAction();
    }

    IEnumerable<Keyword> IKeywordOwner.Keywords
    {
        get { yield return Keyword.Peek; }
    }
}
