/*
 * Shows focus and ghost highlight objects for a card, driven by show and hide highlight events
 * that push and pop a stack of highlight types, so that only the type on top of the stack has its
 * object active. A binding set decides which two objects serve as focus and ghost. Customisation
 * cards get their own set, and activating a platinum, brimstone or Twitch-gift card swaps in that
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class HighlightCardTemplateComponent : CardTemplateComponent
{
    [Serializable]
    public class Binding
    {
        public GameObject GameObject;
        public Card.HighlightType HighlightType;
    }

    [Serializable]
    public class BindingConfig
    {
        public GameObject Focus;
        public GameObject Ghost;
    }

    [SerializeField] private BindingConfig m_defaultBindings = new BindingConfig();

    [SerializeField] private BindingConfig m_platinumBindings = new BindingConfig();
    [SerializeField] private BindingConfig m_brimstoneBindings = new BindingConfig();
    [SerializeField] private BindingConfig m_customisationBindings = new BindingConfig();
    [SerializeField] private BindingConfig m_twitchBindings = new BindingConfig();

    /// <summary>
    /// Highlight types in show order. The top entry is the visible one, and repeated pushes of the
    /// same type are kept so each hide pops only one.
    /// </summary>
    private Stack<Card.HighlightType> m_stack = new Stack<Card.HighlightType>();
    /// <summary>
    /// Holds focus and ghost for the current set. ClearHighlight empties it, and the next SetCard
    /// fills it again.
    /// </summary>
    private Dictionary<Card.HighlightType, GameObject> m_activeBindings = new Dictionary<Card.HighlightType, GameObject>();

    private void Awake()
    {
        this.SetActiveBindings(m_defaultBindings);
    }

    public override void SetCard(Card a_card)
    {
        if (a_card is CustomisationCard)
        {
            this.SetActiveBindings(m_customisationBindings);
        }
        else
        {
            this.SetActiveBindings(m_defaultBindings);
        }
        
        a_card.OnShowHighlight += OnPush;
        a_card.OnHideHighlight += OnPop;
        a_card.OnActivateEvent += OnActivateCard;
        a_card.OnEndActivateEvent += OnEndActivateCard;
    }

    protected override void OnFree(Card a_card)
    {
        a_card.OnShowHighlight -= OnPush;
        a_card.OnHideHighlight -= OnPop;
        a_card.OnActivateEvent -= OnActivateCard;
        a_card.OnEndActivateEvent -= OnEndActivateCard;

        this.ClearHighlight();
    }

    private void OnPush(Card.HighlightType a_type)
    {
        if (m_stack.Count > 0)
        {
            Card.HighlightType type = m_stack.Peek();

            // Pushing the same type again leaves its object on instead of switching it off.
            if (type != a_type)
            {
                m_activeBindings[type].SetActive(false);
            }
        }

        m_stack.Push(a_type);
        m_activeBindings[a_type].SetActive(true);
    }

    private void OnPop(bool a_popAll)
    {
        if (m_stack.Count > 0)
        {
            Card.HighlightType type = m_stack.Pop();

            // The popped object stays lit if the type beneath it is the same, as with Focus over
            // Focus.
            if (m_stack.Count == 0 || m_stack.Peek() != type)
            {
                m_activeBindings[type].SetActive(false);
            }
        }

        // With Ghost under Focus, a normal pop hides Focus and relights Ghost. A pop-all hides
        // Focus and empties the stack, leaving Ghost's object off.
        if (!a_popAll)
        {
            if (m_stack.Count > 0)
            {
                Card.HighlightType type = m_stack.Peek();
                m_activeBindings[type].SetActive(true);
            }
        }
        else
        {
            m_stack.Clear();
        }
    }

    private void OnActivateCard(Card a_card)
    {
        switch (a_card.Rarity)
        {
            case CardRarity.Platinum:
            {
                this.SetActiveBindings(m_platinumBindings);
                break;
            }

            case CardRarity.Brimstone:
            {
                this.SetActiveBindings(m_brimstoneBindings);
                break;
            }
        }

        // Checked after rarity, so a Twitch gift overrides a platinum or brimstone set.
        if (a_card.CardData.KeyData.GetInt("TwitchGift", 0) == 1)
        {
            this.SetActiveBindings(m_twitchBindings);
        }
    }

    private void OnEndActivateCard(Card a_card)
    {
        // Other rarities leave the current set in place.
        switch (a_card.Rarity)
        {
            case CardRarity.Platinum:
            case CardRarity.Brimstone:
            {
                this.SetActiveBindings(m_defaultBindings);
                break;
            }
        }
    }

    private void SetActiveBindings(BindingConfig a_config)
    {
        // Hides the visible object of the old set and lights the same type in the new set, so
        // swapping sets mid-highlight moves the highlight across.
        if (m_stack.Count > 0)
        {
            m_activeBindings[m_stack.Peek()].SetActive(false);
        }

        m_activeBindings.Clear();
        m_activeBindings.Add(Card.HighlightType.Focus, a_config.Focus);
        m_activeBindings.Add(Card.HighlightType.Ghost, a_config.Ghost);

        if (m_stack.Count > 0)
        {
            m_activeBindings[m_stack.Peek()].SetActive(true);
        }
    }

    private void ClearHighlight()
    {
        if (m_stack.Count > 0)
        {
            m_activeBindings[m_stack.Peek()].SetActive(false);
        }

        m_stack.Clear();
        m_activeBindings.Clear();
    }
}
