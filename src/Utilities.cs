/*
 * Stores equipped utility cards as ModifierData entries, each pairing a card with its modifier
 * prefab, and builds live Modifier objects from them. Init keeps the data and loads each entry's
 * prefab. CreateUtilityModifiers reads the data Init stored, so Init must run first; it
 * instantiates each prefab as a child of this object and sets the card as the owner. The static
 * Add, Remove and Contains edit or search a Data list by card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Utilities : MonoBehaviour
{
   [Serializable]
   public class ModifierData : Modifier.Data<UtilityCard>
   {
   }
   [Serializable]
   public class Data
   {

       public List<ModifierData> ModifierData = new List<ModifierData>();

       public IEnumerable<UtilityCard> UtilityCards
       {
           get
           {
               for (int i = 0; i < ModifierData.Count; i++)
               {
                   yield return ModifierData[i].Card;
               }
           }
       }
   }   
   Data m_data;
   Modifier[] m_modifiers;

   public void Init ( Data a_data )
    {
        m_data = a_data;

        // load in our prefabs
        if(m_data.ModifierData != null)
        {
            for ( int i = 0; i < m_data.ModifierData.Count; i++ )
            {
                    var data = m_data.ModifierData[i]; 

                    if (data != null && data.Prefab != null)
                    {
                        data.Load();
                    }
                }
        }
        
    }

    public void CreateUtilityModifiers()
    {
        // create our modifier objects from our data
        if(m_data.ModifierData != null)
        {
            // The array has one slot per data entry; entries without a prefab leave their slot
            // null, so indexes match ModifierData.
            m_modifiers = new Modifier[m_data.ModifierData.Count];

            for ( int i = 0; i < m_data.ModifierData.Count; i++ )
            {
                var data = m_data.ModifierData[i];

                if (data.Prefab != null)
                {
                    m_modifiers[i] = ObjectUtils.Instantiate(data.Load(), transform, true);
                    // Each modifier is tied back to the card it came from.
                    m_modifiers[i].Owner = data.Card;
                }
            }
        }
    }

    public static void Add(Data a_data, UtilityCard a_card)
    {
        ModifierData data = new ModifierData();
        // The prefab is copied from the card when it is added.
        data.Prefab = a_card.Modifier;
        data.Card = a_card;

        a_data.ModifierData.Add(data);
    }

    public static void Remove ( Data a_data, UtilityCard a_card )
    {
        // find the card
        for ( int i = 0; i < a_data.ModifierData.Count; i++ )
        {
            if ( a_data.ModifierData[i].Card == a_card )
            {
                a_data.ModifierData.RemoveAt(i);
                // Only the first entry for the card is removed, so duplicates added by Add stay.
                break;
            }
        }
    }

    // is this card already equipped?
    public static bool Contains(Data a_data, UtilityCard a_card)
    {
        for ( int i = 0; i < a_data.ModifierData.Count; i++ )
        {
            if ( a_data.ModifierData[i].Card == a_card)
            {
                return true;
            }
        }
        return false;
    }
}
