/*
 * Takes snapshots of every deck held by DeckManager as lists of card links. Each getter casts the
 * container's Cards to Card, wraps each through Link, and materialises a new List<CardLink> with
 * ToList. Because ToList builds a separate list, adding or removing entries in the result does not
 * change the deck. Every getter returns null, not an empty list, when DeckManager.Instance is
 * missing. GameDecks exposes the containers themselves instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameDeckCards : MonoBehaviour
{
    public GameDeckCards()
    {
    }

    public List<CardLink> StartingDeck
    {
        get
        {
            // Cast<Card> throws InvalidCastException on any element that cannot be cast to Card;
            // the list is rebuilt on every read, so cache it if you read it repeatedly.
            return DeckManager.Instance != null ? DeckManager.Instance.StartingDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> EquipmentDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.EquipmentDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> EncounterDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.EncounterDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> MonsterDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.MonsterDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> BlessingDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.BlessingDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> CurseDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.CurseDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> GainDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.GainDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> PainDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.PainDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> DealerDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.DealerDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> ReserveDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.ReserveDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> EncounterDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.EncounterDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> MonsterDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.MonsterDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> EquipmentDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.EquipmentDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> BlessingDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.BlessingDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> CurseDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.CurseDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    /// <summary>
    /// Backed by DeckManager.SupplyDiscardDeck rather than a member named GainDiscardDeck.
    /// </summary>
    public List<CardLink> GainDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.SupplyDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> PainDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.PainDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public List<CardLink> GenericDiscardDeck
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.GenericDiscardDeck.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    /// <summary>
    /// Follows the same pattern for the display container, which is read from the same manager as
    /// the decks above.
    /// </summary>
    public List<CardLink> DisplayContainer
    {
        get
        {
            return DeckManager.Instance != null ? DeckManager.Instance.DisplayContainer.Cards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }
}
