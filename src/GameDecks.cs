/*
 * Hands out the DeckManager's CardContainer objects directly, one property per deck, with no
 * copying or wrapping here. Unlike GameDeckCards, no getter checks for a missing manager: each one
 * dereferences DeckManager.Instance and needs it to exist when read.
 */
using UnityEngine;

public class GameDecks : MonoBehaviour
{
    public GameDecks()
    {
    }

    /// <summary>
    /// Requires DeckManager.Instance to be non-null; otherwise the read throws
    /// NullReferenceException.
    /// </summary>
    public CardContainer StartingDeck
    {
        get
        {
            return DeckManager.Instance.StartingDeck;
        }
    }

    public CardContainer EquipmentDeck
    {
        get
        {
            return DeckManager.Instance.EquipmentDeck;
        }
    }

    public CardContainer EncounterDeck
    {
        get
        {
            return DeckManager.Instance.EncounterDeck;
        }
    }

    public CardContainer MonsterDeck
    {
        get
        {
            return DeckManager.Instance.MonsterDeck;
        }
    }

    public CardContainer BlessingDeck
    {
        get
        {
            return DeckManager.Instance.BlessingDeck;
        }
    }

    public CardContainer CurseDeck
    {
        get
        {
            return DeckManager.Instance.CurseDeck;
        }
    }

    public CardContainer GainDeck
    {
        get
        {
            return DeckManager.Instance.GainDeck;
        }
    }

    public CardContainer PainDeck
    {
        get
        {
            return DeckManager.Instance.PainDeck;
        }
    }

    public CardContainer DealerDeck
    {
        get
        {
            return DeckManager.Instance.DealerDeck;
        }
    }

    public CardContainer ReserveDeck
    {
        get
        {
            return DeckManager.Instance.ReserveDeck;
        }
    }

    public CardContainer EncounterDiscardDeck
    {
        get
        {
            return DeckManager.Instance.EncounterDiscardDeck;
        }
    }

    public CardContainer MonsterDiscardDeck
    {
        get
        {
            return DeckManager.Instance.MonsterDiscardDeck;
        }
    }

    public CardContainer EquipmentDiscardDeck
    {
        get
        {
            return DeckManager.Instance.EquipmentDiscardDeck;
        }
    }

    public CardContainer BlessingDiscardDeck
    {
        get
        {
            return DeckManager.Instance.BlessingDiscardDeck;
        }
    }

    public CardContainer CurseDiscardDeck
    {
        get
        {
            return DeckManager.Instance.CurseDiscardDeck;
        }
    }

    /// <summary>
    /// Backed by DeckManager.SupplyDiscardDeck, matching GameDeckCards.GainDiscardDeck.
    /// </summary>
    public CardContainer GainDiscardDeck
    {
        get
        {
            return DeckManager.Instance.SupplyDiscardDeck;
        }
    }

    public CardContainer PainDiscardDeck
    {
        get
        {
            return DeckManager.Instance.PainDiscardDeck;
        }
    }

    public CardContainer GenericDiscardDeck
    {
        get
        {
            return DeckManager.Instance.GenericDiscardDeck;
        }
    }

    /// <summary>
    /// Returns the manager's display container through the same unchecked lookup as the decks.
    /// </summary>
    public CardContainer DisplayContainer
    {
        get
        {
            return DeckManager.Instance.DisplayContainer;
        }
    }
}
