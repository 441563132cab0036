/*
 * Copies made by the copy constructor get lists of their own, so adding or removing cards in a
 * copy leaves the source's lists alone, while the CardData objects in them stay shared with the
 * source. The four lists start empty, never null, for both constructors.
 */
using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The decks the player built for a challenge, and for each whether the deck builder filled it by itself.
    [Serializable]
    public class PlayerDeckData
    {
        public List<CardData> EncounterCardData = new List<CardData>();
        public List<CardData> EquipmentCardData = new List<CardData>();
        public List<CardData> LoadoutCardData = new List<CardData>();
        public List<CardData> CompanionCardData = new List<CardData>();
        public bool AutoEncounter;
        public bool AutoEquipment;
        public bool AutoLoadout;
        public bool AutoCompanion;

        public PlayerDeckData()
        {
        }

        public PlayerDeckData(PlayerDeckData a_data)
        {
            // A null source gives the same object as the default constructor: four empty lists and
            // all four flags false.
            if (a_data == null)
            {
                return;
            }

            EncounterCardData = new List<CardData>(a_data.EncounterCardData);
            EquipmentCardData = new List<CardData>(a_data.EquipmentCardData);
            LoadoutCardData = new List<CardData>(a_data.LoadoutCardData);
            CompanionCardData = new List<CardData>(a_data.CompanionCardData);
            AutoEncounter = a_data.AutoEncounter;
            AutoEquipment = a_data.AutoEquipment;
            AutoLoadout = a_data.AutoLoadout;
            AutoCompanion = a_data.AutoCompanion;
        }
    }
}
