/*
 * Rebuilds a table of trait rows for a card each time SetCard is called. Old rows are destroyed,
 * then traits are collected lazily from GetCardTraits, capped by GetLimit, and each one is
 * instantiated under the table. Subclasses can change which traits appear and the cap, and can
 * hook into clearing, pre-set, post-set and per-row display.
 */
using NodeCanvas.Framework;
using System.Collections.Generic;
using UnityEngine;

public class CardInfoTraits : CardInfoComponent
{
    [SerializeField] private CardInfoTrait m_cardInfoTraitPrefab;
    /// <summary>
    /// Base cap on rows shown for equipment cards; GetLimit may add one to it.
    /// </summary>
    [SerializeField] private int m_equipmentCardTraitLimit = 3;
    [SerializeField] private UITable m_table;

    /// <summary>
    /// Rows created by the last SetCard, kept so the next call can destroy them.
    /// </summary>
    private List<CardInfoTrait> m_cardInfoTraits = new List<CardInfoTrait>();	

    private UITable Table
    {
        get { return m_table; }
    }

    protected CardInfoTrait CardInfoTraitPrefab
    {
        get { return m_cardInfoTraitPrefab; }
    }

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        for (int i = 0; i < m_cardInfoTraits.Count; ++i)
        {
            // DestroyImmediate removes the rows at once, so the Reposition call that follows no
            // longer sees them. Destroy would only take effect at the end of the frame.
            DestroyImmediate(m_cardInfoTraits[i].gameObject);
        }
        m_cardInfoTraits.Clear();

        OnClear();

        Table.Reposition();

        OnPreSet(a_card);

        IEnumerable<Card.CardTrait> cardTraits = GetVisibleCardTraits(a_card);
        foreach (Card.CardTrait cardTrait in cardTraits)
        {
            DisplayTrait(a_card, cardTrait, CardInfoTraitPrefab);
        }

        OnPostSet(a_card);

        Table.Reposition();
    }

    /// <summary>
    /// A limit of 0 means no cap. Because the source is an iterator, traits past the cap are never
    /// produced, so their side effects, such as shard field updates, never run.
    /// </summary>
    private IEnumerable<Card.CardTrait> GetVisibleCardTraits(Card a_card)
    {
        int limit = GetLimit(a_card);
        int index = 0;
        IEnumerator<Card.CardTrait> enumerator = GetCardTraits(a_card).GetEnumerator();
        while ((limit == 0 || index < limit) && enumerator.MoveNext())
        {
            yield return enumerator.Current;
            ++index;
        }
    }

    protected virtual IEnumerable<Card.CardTrait> GetCardTraits(Card a_card)
    {
        // Equipment cards skip token and shard traits and only list their default traits.
        if (!(a_card is EquipmentCard))
        {
            if (a_card.CanGiveTokens)
            {
                foreach (Card.CardTrait cardTrait in CardManager.Instance.GetTokenCardTraits(a_card))
                {
                    yield return cardTrait;
                }
            }

            // Companion cards never get the shard trait here. The shard's blackboard fields are
            // refreshed before its trait is built.
            if (ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile) && !(a_card is CompanionCard))
            {
                ShardType shard = a_card.ShardType.ShardInstance;
                shard.UpdateBBFields();
                yield return shard.GetTraitForCard(a_card);
            }
        }

        foreach (Card.CardTrait cardTrait in GetDefaultCardTraits(a_card))
        {
            yield return cardTrait;
        }
    }

    protected IEnumerable<Card.CardTrait> GetDefaultCardTraits(Card a_card)
    {
        // The seen check only applies while either deck builder is open. Elsewhere a card always
        // shows its real traits.
        bool obeySeen = DeckBuilder.Instance.IsActive || UI3D.Instance.AdventureDeckBuilder.IsActive;

        // Unseen cards show the placeholder traits from CardManager instead of their own.
        if (obeySeen && !Card.IsSeen(a_card, ProfileManager.Instance.Profile))
        {
            foreach (Card.CardTrait cardTrait in CardManager.Instance.GetUnseenTraits(a_card))
            {
                yield return cardTrait;
            }
        }
        else
        {
            // The card's own traits come first, followed by its external traits.
            foreach (Card.CardTrait cardTrait in a_card.CardTraits)
            {
                yield return cardTrait;
            }
            foreach (Card.CardTrait cardTrait in a_card.ExternalCardTraits)
            {
                yield return cardTrait;
            }
        }
    }

    protected void DisplayTrait(Card a_card, Card.CardTrait a_cardTrait, CardInfoTrait a_prefab)
    {
        CardInfoTrait cardInfoTrait = ObjectUtils.Instantiate(a_prefab, Table.transform);
        cardInfoTrait.SetTrait(a_card, a_cardTrait);
        m_cardInfoTraits.Add(cardInfoTrait);

        OnDisplayTrait(a_cardTrait, cardInfoTrait);
    }

    /// <summary>
    /// For equipment cards with neither tokens nor a shard the cap is one more. With a limit of 3
    /// that gives 4 rows. Other card types return 0, meaning no cap.
    /// </summary>
    protected virtual int GetLimit(Card a_card)
    {
        if (a_card is EquipmentCard)
        {
            if (!a_card.CanGiveTokens && !ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile))
            {
                return m_equipmentCardTraitLimit + 1;
            }
            return m_equipmentCardTraitLimit;
        }
        return 0;
    }

    protected virtual void OnClear()
    {

    }

    protected virtual void OnPreSet(Card a_card)
    {

    }

    protected virtual void OnPostSet(Card a_card)
    {

    }

    protected virtual void OnDisplayTrait(Card.CardTrait a_trait, CardInfoTrait a_cardInfoTrait)
    {

    }
}
