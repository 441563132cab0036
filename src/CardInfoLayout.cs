/*
 * Layout root that creates a child widget for each CardInfoComponentInfo on its own GameObject
 * during Awake. It then forwards SetCard and Refresh to those children in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardInfoLayout : CardInfoComponent
{
    private List<CardInfoComponent> m_components = new List<CardInfoComponent>();

    private void Awake()
    {
        // The children exist only after Awake, so a SetCard call before Awake would update
        // nothing.
        CardInfoComponentInfo[] componentInfoPair = this.GetComponents<CardInfoComponentInfo>();
        foreach (var componentInfo in componentInfoPair)
        {
            m_components.Add(componentInfo.CreateComponent());
        }
    }

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].SetCard(a_card, a_cardInfoPanel);
        }
    }

    public override void OnRefresh(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].Refresh(a_card, a_cardInfoPanel);
        }
    }
}
