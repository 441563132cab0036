/*
 * Base for numeric stat widgets: subclasses supply a card's current and default stat. SetCard
 * shows the current value and switches to the negative label and sprite when the value falls below
 * the default. When the panel compares against another panel's card, up or down arrows show
 * whether this value is higher or lower. OnRefresh reruns the whole SetCard, so the arrows update
 * after the compared panel changes.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CardInfoStat : CardInfoComponent
{
    [SerializeField]
    private UILabel m_defaultLabel;
    [SerializeField]
    private UILabel m_negativeLabel;
    [SerializeField]
    private UISprite m_up;
    [SerializeField]
    private UISprite m_down;
    [SerializeField]
    private UISprite m_negativeSprite;

    public abstract int GetStat(Card a_card);
    public abstract int? GetDefaultStat(Card a_card);

    private IEnumerable<UILabel> Labels
    {
        get
        {
            yield return m_defaultLabel;
            yield return m_negativeLabel;
        }
    }

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // Both labels are disabled first, so only the one that SetStat picks ends up enabled.
        foreach (UILabel label in Labels)
        {
            label.enabled = false;
        }

        if (m_negativeSprite != null)
        {
            m_negativeSprite.enabled = false;
        }

        int statValue = this.GetStat(a_card);
        int? defaultStatValue = this.GetDefaultStat(a_card);
        int? compareStatValue = this.GetCompareStat(a_cardInfoPanel);
        this.SetStat(statValue, defaultStatValue, compareStatValue);
    }

    public override void OnRefresh(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        this.SetCard(a_card, a_cardInfoPanel);
    }

    private int? GetCompareStat(CardInfoPanel a_cardInfoPanel)
    {
        if (a_cardInfoPanel.CompareTo != null && a_cardInfoPanel.CompareTo.Card != null)
        {
            return this.GetStat(a_cardInfoPanel.CompareTo.Card);
        }

        return null;
    }

    private void SetStat(int a_statValue, int? a_defaultStatValue, int? a_compareStatValue)
    {
        UILabel label = m_defaultLabel;
        // For example, stat 3 with default 5 uses the negative label and sprite, while default 3
        // or null uses the default label.
        if (a_defaultStatValue != null && a_statValue < a_defaultStatValue)
        {
            label = m_negativeLabel;

            if (m_negativeSprite != null)
            {
                m_negativeSprite.enabled = true;
            }
        }

        label.enabled = true;
        label.text = a_statValue.ToString();
        
        // For example, stat 4 against a compared 2 shows the up arrow, and equal values show
        // neither arrow.
        if (a_compareStatValue != null)
        {
            m_up.enabled = a_compareStatValue != null && a_statValue > a_compareStatValue;
            m_down.enabled = a_compareStatValue != null && a_statValue < a_compareStatValue;
        }
        else
        {
            m_up.enabled = false;
            m_down.enabled = false;
        }
    }
}
