/*
 * Init creates a card from each prefab whose IsStatActive is set, builds it in the hidden
 * container, initialises it and adds it to the hand. Fame and health cards are also kept in fields
 * so RefreshStatHand can refresh them. Either field stays null if no active prefab produced that
 * kind of card.
 */
using UnityEngine;
using Fentera;

public class StatHand : HideableHand
{
    [SerializeField]
    private StatCard[] m_statCardPrefabs;

    [SerializeField]
    private CardEventConfig m_fameNotification;

    private FameStatCard m_fameCard;
    private HealthStatCard m_healthCard;

    public StatCard[] StatCardPrefabs { get { return m_statCardPrefabs; } }

    public FameStatCard FameCard { get { return m_fameCard; } }

    public HealthStatCard HealthCard { get { return m_healthCard; } }

    public CardEventConfig FameNotification { get { return m_fameNotification; } }

    public override void Init()
    {
        base.Init();

        StatCard[] prefabs = m_statCardPrefabs;
        foreach (StatCard prefab in prefabs)
        {
            if(prefab.IsStatActive)
            {
                // If Card.Create returns something that is not a StatCard, the as-cast yields null
                // and the next line throws.
                StatCard statCard = Card.Create(prefab, m_hiddenContainer) as StatCard;
                statCard.InitStat();

                // If several active prefabs produce fame or health cards, the field holds the last
                // one created.
                if(statCard is FameStatCard)
                {
                    m_fameCard = statCard as FameStatCard;
                }
                else if(statCard is HealthStatCard)
                {
                    m_healthCard = statCard as HealthStatCard;
                }

                AddCard(statCard);
            }
        }
    }

    public void RefreshStatHand()
    {
        if (HealthCard != null)
        {
            HealthCard.RefreshStatCard();
        }

        if (FameCard != null)
        {
            FameCard.RefreshStatCard();
        }
    }
}
