/*
 * Creates one card per entry in the values list. Each card is a copy of the linked prefab, placed
 * in the default container for the prefab's card type. The named variable on each new card's own
 * blackboard is set to that entry's value, and links to the card are written to the single-card
 * and list blackboard targets. The prefab's trait keywords and the prefab itself are exposed
 * through the keyword and card-holder members.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Create Disposable Card")]
[Category("Card")]
public class CreateDisposableCard : ActionTask, IKeywordOwner, ICardHolder
{
    [RequiredField]
    [SerializeField]
    [HideInInspector]
    public string targetVariableName;

    [SerializeField]
    [HideInInspector]
    public List<BBParameter<int>> m_values;

    /// <summary>
    /// Index of the next values entry to use; reset to zero on each execution.
    /// </summary>
    private int m_numCreated;

    [RequiredField]
    [SerializeField]
    [HideInInspector]
    public CardLink m_cardPrefab = new CardLink();

    [SerializeField]
    [HideInInspector]
    public BBParameter<CardLink> m_bbCard = new BBParameter<CardLink>();

    [RequiredField]
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_bbCards = new BBParameter<List<CardLink>>();

    public CreateDisposableCard()
    {
    }

    protected override string info {
        get {
            string text = base.info;
            Card prefab = m_cardPrefab.Resolve();
            if(prefab != null) text += "\n<i>" + prefab.gameObject.name + "</i>";
            else text += "\n<i>NONE</i>";
            text += string.Format("\nset <b>{0}</b> to:",
                                  this.targetVariableName);
            if(m_values != null) {
                foreach(var item in m_values) {
                    text += "\n" + item.ToString();
                }
            }
            text += "\n\nStored in:";
            if(m_bbCard != null && !m_bbCard.isNone) text += "\n" + m_bbCard.name;
            if(m_bbCards != null && m_bbCards.value != null && !m_bbCards.isNone) text += "\n" + m_bbCards.name;

            return text;
        }
    }

    protected override void OnExecute()
    {
        m_numCreated = 0;
        DrawCards();
    }

    private void DrawCards()
    {
        DrawCardInfo current;
        // All the work happens in GetNextDrawCardInfo, and the loop only repeats it until it
        // returns null. For three values, three cards are created and the fourth call returns
        // null.
        for(current = GetNextDrawCardInfo(); current != null; current = GetNextDrawCardInfo())
        {
        }

        EndAction(true);
    }

    private DrawCardInfo GetNextDrawCardInfo()
    {
        if (m_numCreated >= m_values.Count)
            return null;

        Card prefab = m_cardPrefab.Resolve();
        CardContainer toDeck = DeckManager.Instance.GetDefaultContainer(prefab.CardType);
        Card card = Card.Create(prefab, toDeck);
        card.CardData.InstantiatedOnDemand = true;
        DrawCardInfo dri = new DrawCardInfo(card, toDeck, toDeck);

        // The variable name is the same for every card; only the value differs, taken from the
        // entry at the current index.
        card.GetComponent<IBlackboard>().SetValue(this.targetVariableName, m_values[m_numCreated].value);

        m_numCreated++;

        // The single-card target is overwritten on each pass, so after the loop it holds the last
        // card. The list target gathers all of them, appended to whatever it already held.
        if (m_bbCard != null) m_bbCard.value = new CardLink((Card)dri.Card);
        if (m_bbCards != null && m_bbCards.value != null) {
            m_bbCards.value.Add(new CardLink((Card)dri.Card));
        }

        return dri;
    }

    public IEnumerable<Keyword> Keywords {
        get {
            Card prefab = m_cardPrefab.Resolve();
            if(prefab != null) {
                foreach(Card.CardTrait trait in prefab.CardTraits) {
                    foreach(Keyword keyword in trait.Trait.Keywords) {
                        yield return keyword;
                    }
                }
            }
        }
    }

    public IEnumerable<Card> GetCards() {
        Card prefab = m_cardPrefab.Resolve();
        if(prefab != null) {
            yield return prefab;
        }
    }
}
