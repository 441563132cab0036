/*
 * Holds scene references to every card deck, discard pile, hand and staging container, and exposes
 * them through a static Instance that is set in Awake and cleared in OnDestroy. Other code looks
 * containers up here by card type: GetDefaultContainer picks where a type's cards are drawn from,
 * GetDiscardDeck picks where used cards go, and GetStockpileDeck picks the stockpile for the three
 * types that have one. TableDecks and DiscardDecks lazily enumerate fixed groups of containers,
 * and IsDiscardContainer tests whether a container belongs to the discard group.
 * HideDecksAndSpreads switches the table, map slots, pins and tokens on or off together with event
 * silencing, and the hand methods forward to the stat and companion hands.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Methods such as HideDecksAndSpreads dereference the serialized fields without null checks, so a
/// field left unassigned throws when that method runs.
/// </summary>
public class DeckManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the singleton. It is null before any DeckManager has run Awake and again
    /// after OnDestroy.
    /// </summary>
    private static DeckManager m_instance;

    /// <summary>
    /// The GetCardSource subclasses reach the manager only through this property, so they throw if
    /// they are used before Awake has run.
    /// </summary>
    public static DeckManager Instance
    {
        get { return m_instance; }
    }

    #region Inspector

    /// <summary>
    /// Source decks, one for each card type that GetDefaultContainer maps to its own deck.
    /// </summary>
    [SerializeField] private CardContainer m_startingDeck;
    [SerializeField] private CardContainer m_encounterDeck;
    [SerializeField] private CardContainer m_companionDeck;
    [SerializeField] private CardContainer m_monsterDeck;
    [SerializeField] private CardContainer m_equipmentDeck;
    [SerializeField] private CardContainer m_blessingDeck;
    [SerializeField] private CardContainer m_curseDeck;

    /// <summary>
    /// Table areas where cards sit while in play. The offscreen container is also the default for
    /// any type that has no deck.
    /// </summary>
    [SerializeField] private CardContainer m_offscreenContainer;
    [SerializeField] private CardContainer m_encounterContainer;
    [SerializeField] private CardContainer m_enemyContainer;
    [SerializeField] private CardContainer m_friendlyContainer;
    [SerializeField] private CardContainer m_inventoryContainer;

    /// <summary>
    /// Player hands. StatHand and CompanionHand each expose a visible Container and a
    /// HiddenContainer, and HideDecksAndSpreads toggles both.
    /// </summary>
    [SerializeField] private StatHand m_statHand;
    [SerializeField] private CompanionHand m_playerCompanionHand;
    [SerializeField] private CardContainer m_playerChallengeHand;

    [SerializeField] private CardContainer m_wheelSpinContainer;
    [SerializeField] private CardContainer m_wheelDrawContainer;
    [SerializeField] private CardContainer m_mapShuffleContainer;
    [SerializeField] private CardContainer m_offscreenHandContainer;
    [SerializeField] private CardContainer m_gainDeck;
    [SerializeField] private CardContainer m_painDeck;

    [SerializeField] private CardSetModifierContainer m_cardSetModifierContainer;

    [SerializeField] private CardContainer m_dealerDeck;
    [SerializeField] private CardContainer m_tokenContainer;

    [SerializeField] private CardContainer m_reserveDeck;

    /// <summary>
    /// Discard piles. GetDiscardDeck maps card types to these, and DiscardDecks lists them together
    /// with the stockpile and trial discards.
    /// </summary>
    [SerializeField] private CardContainer m_encounterDiscardDeck;
    [SerializeField] private CardContainer m_monsterDiscardDeck;
    [SerializeField] private CardContainer m_equipmentDiscardDeck;
    [SerializeField] private CardContainer m_blessingDiscardDeck;
    [SerializeField] private CardContainer m_curseDiscardDeck;
    [SerializeField] private CardContainer m_supplyDiscardDeck;
    [SerializeField] private CardContainer m_painDiscardDeck;
    [SerializeField] private CardContainer m_genericDiscardDeck;
    /// <summary>
    /// Only a Transform, not a container, so it is part of neither DiscardDecks nor TableDecks.
    /// </summary>
    [SerializeField] private Transform m_discardNode;

    [SerializeField] private CardContainer m_playerOutOfActionContainer;
    [SerializeField] private CardContainer m_displayContainer;

    [SerializeField] private CardContainer m_pendulumContainer;

    [SerializeField] private CardContainer m_campfireDeck;

    [SerializeField] private CardContainer m_tokenRewardStackContainer;

    [SerializeField] private CardContainer m_diceContainer;

    [SerializeField] private CardContainer m_banishDeck;

    [SerializeField] private CardContainer m_combatIntroContainer;
    [SerializeField] private CardContainer m_challengeMapCampIntroContainer;
    [SerializeField] private DealSequenceCardContainerController m_dealSequenceController;

    [SerializeField] private CardContainer m_tableChallengeContainer;

    /// <summary>
    /// Stockpiles returned by GetStockpileDeck, each paired with its own discard pile.
    /// </summary>
    [SerializeField] private CardContainer m_encounterStockpile;
    [SerializeField] private CardContainer m_encounterStockpileDiscard;
    [SerializeField] private CardContainer m_equipmentStockpile;
    [SerializeField] private CardContainer m_equipmentStockpileDiscard;

    /// <summary>
    /// Trial decks. TrialDeck and TrialDiscardDeck serve both the Trial and the Adventure card
    /// types.
    /// </summary>
    [SerializeField] private CardContainer m_playerTrialDeck;
    [SerializeField] private CardContainer m_trialDeck;
    [SerializeField] private CardContainer m_trialDiscardDeck;
    [SerializeField] private CardContainer m_rewardDeck;
    [SerializeField] private CardContainer m_trialBossDeck;

    [SerializeField] private CardContainer m_mapDeck;

    #endregion

    #region Getters
    /// <summary>
    /// Read-only accessors; the inspector fields above are the only place these values are set.
    /// </summary>
    public CardContainer OffscreenContainer { get { return m_offscreenContainer; } }
    public CardContainer EncounterContainer { get { return m_encounterContainer; } }
    public CardContainer EnemyContainer { get { return m_enemyContainer; } }
    public CardContainer FriendlyContainer { get { return m_friendlyContainer; } }
    public CardContainer StartingDeck { get { return m_startingDeck; } }
    public CardContainer EquipmentDeck { get { return m_equipmentDeck; } }
    public CardContainer EncounterDeck { get { return m_encounterDeck; } }
    public CardContainer MonsterDeck { get { return m_monsterDeck; } }
    public CardContainer CompanionDeck { get { return m_companionDeck; } }
    public CardContainer BlessingDeck { get { return m_blessingDeck; } }
    public CardContainer CurseDeck { get { return m_curseDeck; } }
    public CardContainer InventoryContainer { get { return m_inventoryContainer; } }
    public StatHand StatHand { get { return m_statHand; } }
    public CompanionHand PlayerCompanionHand { get { return m_playerCompanionHand; } }
    public CardContainer PlayerChallengeHand { get { return m_playerChallengeHand; } }
    public CardContainer WheelSpinContainer { get { return m_wheelSpinContainer; } }
    public CardContainer WheelDrawContainer { get { return m_wheelDrawContainer; } }
    public CardContainer MapShuffleContainer { get { return m_mapShuffleContainer; } }
    public CardContainer OffscreenHandContainer { get { return m_offscreenHandContainer; } }
    public CardContainer GainDeck { get { return m_gainDeck; } }
    public CardContainer PainDeck { get { return m_painDeck; } }
    public CardSetModifierContainer CardSetModifierContainer { get { return m_cardSetModifierContainer; } }
    public CardContainer DealerDeck { get { return m_dealerDeck; } }
    public CardContainer TokenContainer { get { return m_tokenContainer; } }
    public CardContainer ReserveDeck { get { return m_reserveDeck; } }
    public CardContainer EncounterDiscardDeck { get { return m_encounterDiscardDeck; } }
    public CardContainer MonsterDiscardDeck { get { return m_monsterDiscardDeck; } }
    public CardContainer EquipmentDiscardDeck { get { return m_equipmentDiscardDeck; } }
    public CardContainer BlessingDiscardDeck { get { return m_blessingDiscardDeck; } }
    public CardContainer CurseDiscardDeck { get { return m_curseDiscardDeck; } }
    public CardContainer SupplyDiscardDeck { get { return m_supplyDiscardDeck; } }
    public CardContainer PainDiscardDeck { get { return m_painDiscardDeck; } }
    public CardContainer GenericDiscardDeck { get { return m_genericDiscardDeck; } }
    public Transform DiscardNode { get { return m_discardNode; } }
    public CardContainer PlayerOutOfActionContainer { get { return m_playerOutOfActionContainer; } }
    public CardContainer DisplayContainer { get { return m_displayContainer; } }
    public CardContainer PendulumContainer { get { return m_pendulumContainer; } }
    public CardContainer CampfireDeck { get { return m_campfireDeck; } }
    public CardContainer TokenRewardStackContainer { get { return m_tokenRewardStackContainer; } }
    public CardContainer DiceContainer { get { return m_diceContainer; } }
    public CardContainer BanishDeck { get { return m_banishDeck; } }
    public CardContainer CombatIntroContainer { get { return m_combatIntroContainer; } }
    public CardContainer ChallengeMapCampIntroContainer { get { return m_challengeMapCampIntroContainer; } }
    public DealSequenceCardContainerController DealSequenceController { get { return m_dealSequenceController; } }
    public CardContainer TableChallengeContainer { get { return m_tableChallengeContainer; } }
    public CardContainer EncounterStockpile { get { return m_encounterStockpile; } }
    public CardContainer EncounterStockpileDiscard { get { return m_encounterStockpileDiscard; } }
    public CardContainer EquipmentStockpile { get { return m_equipmentStockpile; } }
    public CardContainer EquipmentStockpileDiscard { get { return m_equipmentStockpileDiscard; } }

    public CardContainer PlayerTrialDeck { get { return m_playerTrialDeck; } }
    public CardContainer TrialDeck { get { return m_trialDeck; } }
    public CardContainer TrialDiscardDeck { get { return m_trialDiscardDeck; } }
    public CardContainer RewardDeck { get { return m_rewardDeck; } }

    public CardContainer TrialBossDeck { get { return m_trialBossDeck; } }
    public CardContainer MapDeck { get { return m_mapDeck; } }

    /// <summary>
    /// Lazily yields twenty table decks followed by the eleven DiscardDecks, so a caller that stops
    /// early never touches the rest. Hands, play areas such as Enemy, Friendly and Encounter, and
    /// staging containers such as the wheel or dice containers are not included.
    /// </summary>
    public IEnumerable<CardContainer> TableDecks
    {
        get
        {
            yield return OffscreenContainer;

            yield return StartingDeck;
            yield return EquipmentDeck;
            yield return EncounterDeck;
            yield return MonsterDeck;
            yield return CompanionDeck;
            yield return BlessingDeck;
            yield return CurseDeck;
            yield return InventoryContainer;
            yield return GainDeck;
            yield return PainDeck;
            yield return ReserveDeck;

            yield return BanishDeck;
            yield return CampfireDeck;

            yield return EncounterStockpile;
            yield return EquipmentStockpile;

            yield return TrialDeck;
            yield return RewardDeck;
            yield return TrialBossDeck;
            yield return MapDeck;

            // Discard piles come last, so code walking TableDecks meets every source deck before
            // any discard pile.
            foreach (CardContainer deck in DiscardDecks)
            {
                yield return deck;
            }
        }
    }

    /// <summary>
    /// Eleven containers in a fixed order. IsDiscardContainer scans this list, so a pile left out
    /// here is not treated as a discard pile.
    /// </summary>
    public IEnumerable<CardContainer> DiscardDecks
    {
        get
        {
            yield return EncounterDiscardDeck;
            yield return MonsterDiscardDeck;
            yield return EquipmentDiscardDeck;
            yield return BlessingDiscardDeck;
            yield return CurseDiscardDeck;
            yield return SupplyDiscardDeck;
            yield return PainDiscardDeck;
            yield return GenericDiscardDeck;
            yield return EncounterStockpileDiscard;
            yield return EquipmentStockpileDiscard;
            yield return TrialDiscardDeck;
        }
    }
    #endregion

    #region MonoBehaviour Functions
    /// <summary>
    /// Whichever DeckManager runs Awake last becomes Instance.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        // Clearing the static keeps Instance from pointing at this object after it is destroyed.
        m_instance = null;
    }
    #endregion

    #region Public
    /// <summary>
    /// Passing tf as true hides and passing false shows. Events are silenced before the first Hide
    /// and unsilenced only after the last Show, so calls must be paired: a hide with no later show
    /// leaves events silenced.
    /// </summary>
    public void HideDecksAndSpreads(bool tf)
    {
        if (tf)
        {
            // Silenced first so that none of the Hide calls below raise events.
            Fentera.EventManager.SilenceEvents();

            m_startingDeck.Hide();
            m_encounterDeck.Hide();
            m_monsterDeck.Hide();
            m_companionDeck.Hide();
            m_equipmentDeck.Hide();
            m_dealerDeck.Hide();
            m_gainDeck.Hide();
            m_painDeck.Hide();
            m_blessingDeck.Hide();
            m_curseDeck.Hide();
            m_offscreenContainer.Hide();            
            m_reserveDeck.Hide();
            m_campfireDeck.Hide();
            m_enemyContainer.Hide();
            m_friendlyContainer.Hide();
            m_inventoryContainer.Hide();
            m_playerChallengeHand.Hide();
            m_mapDeck.Hide();

            PlayerCompanionHand.Container.Hide();
            PlayerCompanionHand.HiddenContainer.Hide();

            StatHand.Container.Hide();
            StatHand.HiddenContainer.Hide();

            m_encounterContainer.Hide();

            m_displayContainer.Hide();

            // When no Map exists, slots stays null and the loop condition ends the loop at once.
            var slots = Map.Instance != null ? Map.Instance.MapLayout.Slots : null;
            for (int i = 0; slots != null && i < slots.Count; i++)
            {
                slots[i].Hide();

                // Spices are hidden together with their slot, so none stays visible on a hidden
                // slot.
                foreach (var spice in slots[i].Spices)
                {
                    spice.Hide();
                }
            }

            if (Map.Instance != null && Map.Instance.PlayerCounter != null)
            {
                Map.Instance.PlayerCounter.Hide(); 
            }

            // Pins are only touched when a challenge map exists.
            if (ChallengeMap.Instance != null)
            {
                ChallengeMap.Instance.HidePins();
            }

            TokenManager.Instance.HideTokens();
        }
        else
        {
            m_startingDeck.Show();
            m_encounterDeck.Show();
            m_monsterDeck.Show();
            m_companionDeck.Show();
            m_equipmentDeck.Show();
            m_dealerDeck.Show();
            m_gainDeck.Show();
            m_painDeck.Show();
            m_blessingDeck.Show();
            m_curseDeck.Show();
            m_offscreenContainer.Show();
            m_reserveDeck.Show();
            m_campfireDeck.Show();
            m_enemyContainer.Show();
            m_friendlyContainer.Show();
            m_inventoryContainer.Show();
            m_playerChallengeHand.Show();
            m_mapDeck.Show();

            PlayerCompanionHand.Container.Show();
            PlayerCompanionHand.HiddenContainer.Hide();

            StatHand.Container.Show();
            StatHand.HiddenContainer.Show();

            m_encounterContainer.Show();

            m_displayContainer.Show();

            var slots = Map.Instance != null ? Map.Instance.MapLayout.Slots : null;
            for (int i = 0; slots != null && i < slots.Count; i++)
            {
                slots[i].Show();

                foreach (var spice in slots[i].Spices)
                {
                    spice.Show();
                }
            }

            if (Map.Instance != null && Map.Instance.PlayerCounter != null)
            {
                Map.Instance.PlayerCounter.Show();
            }

            if (ChallengeMap.Instance != null)
            {
                ChallengeMap.Instance.ShowPins();
            }

            TokenManager.Instance.ShowTokens();

            // Unsilenced last so that the Show calls above raise no events either.
            Fentera.EventManager.UnsilenceEvents();
        }
    }

    /// <summary>
    /// Delegates using the card's type; the CardType overload below holds the mapping.
    /// </summary>
    public CardContainer GetDefaultContainer(Card a_card)
    {
        return GetDefaultContainer(a_card.CardType);
    }

    /// <summary>
    /// Maps a card type to the deck its cards are drawn from. Trial and Adventure share TrialDeck,
    /// and any type not listed, such as Utility, falls back to OffscreenContainer, so the result is
    /// never a discard pile.
    /// </summary>
    public CardContainer GetDefaultContainer(CardType a_cardType)
    {
        switch (a_cardType)
        {
            case CardType.Encounter:
                return EncounterDeck;
            case CardType.Monster:
                return MonsterDeck;
            case CardType.Equipment:
                return EquipmentDeck;
            case CardType.Gain:
                return GainDeck;
            case CardType.Blessing:
                return BlessingDeck;
            case CardType.Curse:
                return CurseDeck;
            case CardType.Pain:
                return PainDeck;
            case CardType.Companion:
                return CompanionDeck;
            case CardType.Trial:
            case CardType.Adventure:
                return TrialDeck;
            default:
                return OffscreenContainer;
        }
    }    

    /// <summary>
    /// Maps a card type to where its used cards go. Gain cards go to the supply discard, Trial and
    /// Adventure go to TrialDiscardDeck, and any unlisted type goes to the generic discard.
    /// </summary>
    public CardContainer GetDiscardDeck(CardType a_cardType)
    {
        switch (a_cardType)
        {
            case CardType.Encounter:
                return m_encounterDiscardDeck;
            case CardType.Monster:
                return m_monsterDiscardDeck;
            // Companion maps to the companion deck itself, so IsDiscardContainer returns false for
            // this result, and sources that read the discard pile read the same deck as sources
            // that read the default deck.
            case CardType.Companion:
                return m_companionDeck;
            case CardType.Equipment:
                return m_equipmentDiscardDeck;
            case CardType.Gain:
                return m_supplyDiscardDeck;
            case CardType.Blessing:
                return m_blessingDiscardDeck;
            case CardType.Curse:
                return m_curseDiscardDeck;
            case CardType.Pain:
                return m_painDiscardDeck;
            case CardType.Trial:
            case CardType.Adventure:
                return TrialDiscardDeck;
            default:
                return m_genericDiscardDeck;
        }
    }

    public CardContainer GetDiscardDeck(Card a_card)
    {
        return GetDiscardDeck(a_card.CardType);
    }

    /// <summary>
    /// Compares by reference against each entry of DiscardDecks. Containers outside that list, such
    /// as the companion deck or BanishDeck, return false.
    /// </summary>
    public bool IsDiscardContainer(CardContainer a_container)
    {
        foreach (CardContainer container in DiscardDecks)
        {
            if (container == a_container)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With a_snap set, both hands jump to shown at once and a_silent is ignored. Otherwise each
    /// hand runs its own ShowHand with the silent flag.
    /// </summary>
    public void ShowPlayerHand(bool a_snap = false, bool a_silent = false)
    {
        if (a_snap)
        {
            StatHand.SnapShowHand();
            PlayerCompanionHand.SnapShowHand();
        }
        else
        {
            StatHand.ShowHand(a_silent);
            PlayerCompanionHand.ShowHand(a_silent);
        }
    }

    /// <summary>
    /// Mirrors ShowPlayerHand and handles a_snap and a_silent the same way.
    /// </summary>
    public void HidePlayerHand(bool a_snap = false, bool a_silent = false)
    {
        if (a_snap)
        {
            StatHand.SnapHideHand();
            PlayerCompanionHand.SnapHideHand();
        }
        else
        {
            StatHand.HideHand(a_silent);
            PlayerCompanionHand.HideHand(a_silent);
        }
    }

    /// <summary>
    /// Sends cards out of a container by kind. Monsters are discarded, and companions are dealt
    /// back to the companion deck, or to the player's companion hand if the card is the player's
    /// own companion. Any other card stays where it is.
    /// </summary>
    public void ReturnSpawnerCards(CardContainer a_container)
    {
        // Walking from the last index keeps the unvisited indices valid if Discard or Deal takes
        // the card out of this container.
        for (int i = a_container.Cards.Count - 1; i >= 0; i--)
        {
            Card card = a_container.Cards[i];
            if (card is MonsterCard)
            {
                Card.Discard(card, null);
            }
            else if (card is CompanionCard)
            {
                CardContainer returnContainer = Instance.CompanionDeck;
                // The player's own companion returns to their hand rather than to the shared
                // companion deck.
                if (card == Player.Instance.CompanionCard)
                {
                    returnContainer = PlayerCompanionHand.Container;
                }
                Card.Deal(card, returnContainer, null);
            }
        }
    }

    /// <summary>
    /// Only Encounter, Companion and Equipment have a stockpile, and companions use the companion
    /// deck directly. Any other type, for example CardType.Monster, throws
    /// ArgumentOutOfRangeException with the type's name as the message.
    /// </summary>
    public CardContainer GetStockpileDeck(CardType a_cardType)
    {
        switch (a_cardType)
        {
            case CardType.Encounter:
                return EncounterStockpile;
            case CardType.Companion:
                return CompanionDeck;
            case CardType.Equipment:
                return EquipmentStockpile;
            default:
                throw new System.ArgumentOutOfRangeException(a_cardType.ToString());
        }
    }
    #endregion
}
