/*
 * Builds one bookmark per equipment category from a card list, in order of first appearance, each
 * holding the index of the first card of its category.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CardBookmarker 
{
    public static List<ICardBookmark> GetBookmarks(List<Card> a_cards)
    {
        List<ICardBookmark> bookmarks = new List<ICardBookmark>();

        // One card that is not equipment throws away all bookmarks and yields an empty list, and
        // an empty input also yields an empty list.
        for (int i = 0; i < a_cards.Count; ++i)
        {
            Card card = a_cards[i];

            ICardBookmark cardBookmark = GetBookmark(card, i);
            if (cardBookmark != null)
            {
                // Ensure only unique pages (EquipmentType) are added.
                if (bookmarks.Any(b => b.Equals(cardBookmark)) == false)
                {
                    bookmarks.Add(cardBookmark);
                }
            }
            else
            {
                // Only equipment cards are supported.
                return new List<ICardBookmark>();
            }
        }
            
        return bookmarks;
    }

    private static ICardBookmark GetBookmark(Card a_card, int a_index)
    {
        EquipmentCard equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {   
            // The title comes from Equipment's string for the category.
            return new CardBookmarkEquipmentType(Equipment.GetEquipmentTypeString(equipmentCard.EquipmentCategory, true), a_index, equipmentCard.EquipmentCategory);
        }

        return null;
    }
}
