using System.Collections.Generic;

// A trait table showing the traits of a card.
public class UICardTraitTable : UITraitTable
{
    public void Set(Card a_card)
    {
        List<IconData> iconData = new List<IconData>();
        // A null card still calls CreateIcons, with an empty list.
        if (a_card != null)
        {
            foreach (Card.CardTrait trait in a_card.CardTraits)
            {
                iconData.Add(new IconData(trait));
            }
        }
        CreateIcons(iconData);
    }
}
