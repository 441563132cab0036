/*
 * Non-generic base for stat cards. It holds serialized card data, an icon name, the last displayed
 * integer value, and callbacks raised on stat updates and shown changes. GetStatValueString
 * renders that value as plain text.
 */
using UnityEngine;
using Fentera.Data;

public abstract class StatCard : Card
{
    [SerializeField] private CardData m_cardData = null;

    [SerializeField] private string m_iconName = string.Empty;

    public OnStatChangedDelegate OnStatUpdated = null;
    public OnStatChangedDelegate OnStatChangeShown = null;

    public abstract bool IsStatActive { get; }
    /// <summary>
    /// Stays 0 until InitStat reads the stat's real value.
    /// </summary>
    private int m_lastStatValue = 0;

    public abstract void InitStat();

    public delegate void OnStatChangedDelegate(StatCard a_statCard);


    public override CardData CardData { get { return m_cardData; } protected set { m_cardData = value; } }
    public override CardType CardType { get { return global::CardType.Stat; } }

    public string IconName { get { return m_iconName; } }

    protected int LastStatValue { get { return m_lastStatValue; } set { m_lastStatValue = value; } }

    public virtual string GetStatValueString()
    {
        return LastStatValue.ToString();
    }
}
