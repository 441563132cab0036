/*
 * Turns card traits into icon data for the base trait table and scales only the first trait's icon
 * by m_adventureTraitScaleFactor, which defaults to 1.5. A null trait list yields no icon data, so
 * Set(null) builds an empty table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAdventureTraitTable : UITraitTable
{
    [SerializeField]
    float m_adventureTraitScaleFactor = 1.5f;

    public void Set(IEnumerable<Card.CardTrait> a_cardTraits)
    {
        CreateIcons(GetIconData(a_cardTraits));
    }

    IEnumerable<IconData> GetIconData(IEnumerable<Card.CardTrait> a_cardTraits)
    {
        bool first = true;

        if (a_cardTraits != null)
        {
            foreach (Card.CardTrait trait in a_cardTraits)
            {
                IconData data = new IconData(trait);
                if (first)
                {
                    data.ScaleFactor = m_adventureTraitScaleFactor;
                    first = false;
                }
                yield return data;
            }
        }
    }

}
