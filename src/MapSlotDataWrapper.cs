/*
 * Exposes one MapSlotData for editing as a ScriptableObject. Load copies its fields in and
 * remembers the object, and Save writes edits back to that same object, so Load must come before
 * Save.
 */
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

public class MapSlotDataWrapper : ScriptableObject
{
    [EnumFlag]
    public MapLayoutSlot.Category AllowedCategories;

    public bool Entry;

    public CardData CardData;

    public SpiceData SpiceData;

    private MapSlotData m_targetData;

    public void Load(MapSlotData a_data)
    {
        AllowedCategories = (MapLayoutSlot.Category)a_data.AllowedCategories;
        Entry = a_data.Entry;
        // Zero cards or several cards leave CardData null, and Save then keeps the target's card
        // list as it was; spices follow the same rule.
        if (a_data.CardData.Count == 1)
        {
            CardData = a_data.CardData[0];
        }
        else
        {
            CardData = null;
        }
        if (a_data.SpiceData.Count == 1)
        {
            SpiceData = a_data.SpiceData[0];
        }
        else
        {
            SpiceData = null;
        }
        m_targetData = a_data;
    }

    public void Save()
    {
        m_targetData.AllowedCategories = (int)AllowedCategories;
        m_targetData.Entry = Entry;
        // Save replaces the list with one fresh copy, wrapping the card as EncounterCardData.
        if (CardData != null)
        {
            m_targetData.CardData = new List<CardData>
            {
                new EncounterCardData(CardData)
            };
        }
        if (SpiceData != null)
        {
            m_targetData.SpiceData = new List<SpiceData>
            {
                new SpiceData(SpiceData)
            };
        }
    }
}
