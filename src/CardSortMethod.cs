using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An individual card sort method. This is rolled into a sequence of several sort methods when
/// sorting a whole card pool. It can also require some external data to operatre correctly.
/// </summary>
public abstract class CardSortMethod : MonoBehaviour
{
    /// <summary>
    /// Debug information about what this sort method does, not really useful for the player
    /// </summary>
    /// <value>The info.</value>
    public abstract string Info { get; }

    /// <summary>
    /// Configures this sort method at runtime.
    /// </summary>
    /// <param name="a_config">A config.</param>
    public virtual void Config(CardSortConfig a_config)
    {
    }

    /// <summary>
    /// Loads the specified a_data.
    /// </summary>
    /// <returns>The load.</returns>
    /// <param name="a_card">A card.</param>
    /// <param name="a_data">A data.</param>
    public static void Load(Card a_card, Fentera.Data.CardSortMethodData a_data)
    {
        CardSortMethod sortMethod = null;
        // Only evenly distribute data creates a component. Any other data type adds nothing and
        // loads nothing.
        if (a_data is Fentera.Data.CardSortMethodEvenlyDistributeData)
        {
            sortMethod = a_card.gameObject.AddComponent<CardSortMethodEvenlyDistribute>();
        }

        if (sortMethod != null)
        {
            sortMethod.Load(a_data);
        }
    }

    protected virtual void Load(Fentera.Data.CardSortMethodData a_data)
    {
    }

    /// <summary>
    /// Export data for server storage
    /// </summary>
    public virtual Fentera.Data.CardSortMethodData Save()
    {
        // Sort methods with nothing to store export null.
        return null;
    }
}

/// <summary>
/// Evenly distribute cards
/// </summary>
public class CardSortMethodEvenlyDistribute : CardSortMethod
{
    [SerializeField]
    private string m_groupId;
    [SerializeField]
    private bool m_random = true;

    public override string Info
    {
        get { return "Evenly Distribute (" + m_groupId + ")"; }
    }

    public override void Config(CardSortConfig a_config)
    {
        base.Config(a_config);
        // A config of another type leaves the current group id and random setting untouched.
        CardSortConfigEvenlyDistribute evenDistributeConfig = a_config as CardSortConfigEvenlyDistribute;
        if (evenDistributeConfig != null)
        {
            Set(evenDistributeConfig.GroupId, evenDistributeConfig.Random);
        }
    }

    protected override void Load(Fentera.Data.CardSortMethodData a_data)
    {
        base.Load(a_data);
        Fentera.Data.CardSortMethodEvenlyDistributeData data = a_data as Fentera.Data.CardSortMethodEvenlyDistributeData;
        if (data != null)
        {
            Set(data.GroupId, data.Random);
        }
    }

    public override Fentera.Data.CardSortMethodData Save()
    {
        Fentera.Data.CardSortMethodEvenlyDistributeData data = new Fentera.Data.CardSortMethodEvenlyDistributeData();
        data.GroupId = m_groupId;
        data.Random = m_random;
        return data;
    }

    public void Set(string a_groupId, bool a_random)
    {
        m_groupId = a_groupId;
        m_random = a_random;
    }

    /// <summary>
    /// Cards without an evenly distribute method go into an unsorted group that keeps list order.
    /// Each group is spread through the result according to its size. For example, 10 cards with 3
    /// in group A give A an interval of 4, so A becomes eligible at indices 0, 4 and 8.
    /// </summary>
    public static List<Card> Sort(List<Card> a_cards)
    {
        List<Group> groups = new List<Group>();
        Group unsortedGroup = new Group("unsorted", false);

        // Sort my group data
        for (int i = 0; i < a_cards.Count; ++i)
        {
            Card card = a_cards[i];
            CardSortMethodEvenlyDistribute sortMethod = card.GetComponent<CardSortMethodEvenlyDistribute>();
            if (sortMethod != null)
            {
                Group myGroup = null;
                for (int j = 0; j < groups.Count; ++j)
                {
                    Group group = groups[j];
                    // Groups match on the exact id string, so ids that differ only in case form
                    // separate groups.
                    if (group.Id == sortMethod.m_groupId)
                    {
                        myGroup = group;
                        break;
                    }
                }

                if (myGroup == null)
                {
                    myGroup = new Group(sortMethod.m_groupId, sortMethod.m_random);
                    groups.Add(myGroup);
                }

                myGroup.Cards.Add(card);
            }
            else
            {
                unsortedGroup.Cards.Add(card);
            }
        }

        // If no valid groups, just return the original cards
        if (groups.Count == 0)
        {
            // Returns the same list instance unchanged. In every other case a new list is built.
            return a_cards;
        }

        // If there are unsorted cards, add it
        if (unsortedGroup.Cards.Count > 0)
        {
            groups.Add(unsortedGroup);
        }

        for (int i = 0; i < groups.Count; ++i)
        {
            // Intervals use the full card count, including unsorted cards.
            groups[i].CalculateInterval(a_cards);
        }

        List<Card> sortedCards = new List<Card>();
        List<Group> weightedGroups = new List<Group>();

        // Now go through and sort each group in turn
        for (int c = 0; c < a_cards.Count; ++c)
        {
            // Collate all eligible groups
            for (int i = 0; i < groups.Count; ++i)
            {
                Group group = groups[i];
                // Eligible groups stay in the pool across iterations until they are picked, so a
                // group that is passed over keeps its chance next time. Contains stops a group
                // entering twice.
                if (!weightedGroups.Contains(group) && group.Cards.Count > 0 && c >= group.NextValidIndex)
                {
                    weightedGroups.Add(group);
                }
            }

            // If no eligible groups then premature addition has occurred, take groups that have the smallest
            // next valid index. Ideally this means for a large number of remaining groups we'll be
            // selecting from those with a bias towards random.
            if (weightedGroups.Count == 0)
            {
                // Every group starts at index 0, so this only runs once every group with cards
                // left is ahead of c.
                int smallestNextIndex = int.MaxValue;
                for (int i = 0; i < groups.Count; i++)
                {
                    Group group = groups[i];
                    if (group.Cards.Count > 0)
                    {
                        if (group.NextValidIndex < smallestNextIndex)
                        {
                            weightedGroups.Clear();
                            smallestNextIndex = group.NextValidIndex;
                            weightedGroups.Add(group);
                        }
                        else if (group.NextValidIndex == smallestNextIndex)
                        {
                            weightedGroups.Add(group);
                        }
                    }
                }
            }

            // The pool is never empty here, because each card belongs to exactly one group and so
            // some group still has cards. The upper bound of Range is exclusive.
            int randGroupIdx = Random.Range(0, weightedGroups.Count);
            Group takeFromGroup = weightedGroups[randGroupIdx];
            weightedGroups.RemoveAt(randGroupIdx);

            int groupCardIdx = 0;
            if (takeFromGroup.Random)
            {
                groupCardIdx = Random.Range(0, takeFromGroup.Cards.Count);
            }

            Card card = takeFromGroup.Cards[groupCardIdx];
            takeFromGroup.Cards.RemoveAt(groupCardIdx);
            // Advances from the previous valid index rather than from c, so a late pick does not
            // push the group further back.
            takeFromGroup.NextValidIndex += takeFromGroup.Interval;

            sortedCards.Add(card);
        }

        return sortedCards;
    }

    private class Group
    {
        public string Id;
        public bool Random;
        public int Interval;
        public int NextValidIndex;
        public List<Card> Cards = new List<Card>();

        public Group(string a_id, bool a_random)
        {
            Id = a_id;
            Random = a_random;
        }

        public void CalculateInterval(List<Card> a_list)
        {
            // Cards is never empty here, because groups are created with a card and the unsorted
            // group is only added when it has cards. For example, 10 / 7 rounds up to an interval
            // of 2.
            Interval = Mathf.CeilToInt((float)a_list.Count / Cards.Count);
        }
    }
}
