/*
 * A plain container with one ordered CardData list per deck, discard pile and stockpile, each
 * starting empty on construction. The lists are typed CardData, so they can also hold derived
 * kinds such as EncounterCardData.
 */
using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The saved decks of a run (ProfileManager.SaveProgress / LoadProgress): the cards of each deck, in order.
    [Serializable]
    public class DeckData
    {
        /// <summary>
        /// These are the draw decks. Most of them have a matching discard list further down.
        /// </summary>
        public List<CardData> EncounterDeck = new List<CardData>();
        public List<CardData> MonsterDeck = new List<CardData>();
        public List<CardData> CompanionDeck = new List<CardData>();
        public List<CardData> EquipmentDeck = new List<CardData>();
        public List<CardData> BlessingDeck = new List<CardData>();
        public List<CardData> CurseDeck = new List<CardData>();
        public List<CardData> SupplyDeck = new List<CardData>();
        public List<CardData> PainDeck = new List<CardData>();
        public List<CardData> EncounterDiscardDeck = new List<CardData>();
        public List<CardData> MonsterDiscardDeck = new List<CardData>();
        public List<CardData> EquipmentDiscardDeck = new List<CardData>();
        public List<CardData> BlessingDiscardDeck = new List<CardData>();
        public List<CardData> CurseDiscardDeck = new List<CardData>();
        public List<CardData> SupplyDiscardDeck = new List<CardData>();
        public List<CardData> PainDiscardDeck = new List<CardData>();
        /// <summary>
        /// This is a shared discard pile that is not tied to any one deck.
        /// </summary>
        public List<CardData> GenericDiscardDeck = new List<CardData>();
        /// <summary>
        /// The banished cards are kept apart from every discard pile.
        /// </summary>
        public List<CardData> BanishDeck = new List<CardData>();
        /// <summary>
        /// The stockpiles exist only for encounters and equipment, and each has its own discard
        /// list below.
        /// </summary>
        public List<CardData> EncounterStockpile = new List<CardData>();
        public List<CardData> EquipmentStockpile = new List<CardData>();
        public List<CardData> EncounterStockpileDiscard = new List<CardData>();
        public List<CardData> EquipmentStockpileDiscard = new List<CardData>();
        /// <summary>
        /// The trial cards have a draw deck, a discard pile and a separate deck for bosses.
        /// </summary>
        public List<CardData> TrialDeck = new List<CardData>();
        public List<CardData> TrialDiscardDeck = new List<CardData>();
        public List<CardData> TrialBossDeck = new List<CardData>();
        /// <summary>
        /// This is the only reward list, and it has no discard counterpart.
        /// </summary>
        public List<CardData> RewardDeck = new List<CardData>();
    }
}
