/*
 * When it wakes, builds one child widget from each prefab under a UIGrid. It then forwards SetCard
 * and Refresh to those children in prefab order.
 */
using System.Collections.Generic;

using UnityEngine;

public class CardInfoGrid : CardInfoComponent
{
    [SerializeField]
    UIGrid m_grid;
    [SerializeField]
    private CardInfoComponent[] m_componentPrefabs;
    private List<CardInfoComponent> m_components = new List<CardInfoComponent>();

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // With m_hideIfUnseen, only the grid object is hidden for unseen cards; the children are
        // still updated.
        if (m_hideIfUnseen)
        {
            m_grid.gameObject.SetActive(Card.IsSeen(a_card, ProfileManager.Instance.Profile));
        }

        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].SetCard(a_card, a_cardInfoPanel);
        }

        // The grid is repositioned after the children update, because they may switch themselves
        // active or inactive.
        m_grid.Reposition();
    }

    public override void OnRefresh(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].Refresh(a_card, a_cardInfoPanel);
        }
    }

    private void Awake()
    {
        foreach (var prefab in m_componentPrefabs)
        {
            m_components.Add(ObjectUtils.Instantiate<CardInfoComponent>(prefab, m_grid.transform, true));
        }

        m_grid.Reposition();
    }
}
