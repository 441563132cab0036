using System;

namespace Fentera.Data
{
    // The saved sort method of a card (CardSortMethod.Save / Load); each sort method saves its own kind.
    [Serializable]
    public class CardSortMethodData
    {
    }

    // The saved CardSortMethodEvenlyDistribute: the group the card is spread with, and whether at random.
    [Serializable]
    public class CardSortMethodEvenlyDistributeData : CardSortMethodData
    {
        /// <summary>
        /// Cards that share a GroupId are spread as one group.
        /// </summary>
        public string GroupId;
        public bool Random;
    }
}
