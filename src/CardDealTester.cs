/*
 * A test harness that fills container A with 100 cards once assets finish loading, then draws two
 * buttons that move cards between A and B. Each button calls Deal, which either sends the source's
 * TopCard alone through Card.Deal with a fixed duration, or gathers up to m_dealNum cards from the
 * end of the source list and sends them as one batch limited by that duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardDealTester : MonoBehaviour
{
    [SerializeField]
    private Card m_cardPrefab;

    [SerializeField]
    private CardContainer m_ccA;
    [SerializeField]
    private CardContainer m_ccB;

    [SerializeField]
    private int m_dealNum = 1;


    [SerializeField]
    private float m_dealDuration = 1.0f;


	// Use this for initialization
	private IEnumerator Start()
    {
        // Wait for assets to have loaded
        while (AssetManager.Instance.IsLoading)
        {
            yield return null;
        }

        for(int i = 0; i < 100; ++i)
        {
            Card card = Card.Create(m_cardPrefab, m_ccA, true);
        }
    }

    void OnGUI()
    {
        GUILayout.BeginVertical("box");

        // ccA->B button
        GUI.enabled = m_ccA.Cards.Count > 0 ? true : false;
        // The GUI.enabled value set just above greys this button out while the source container is
        // empty, so a click cannot reach Deal with no cards.
        if (GUILayout.Button("A -> B"))
        {  
            Deal(m_ccA, m_ccB, m_dealNum);
        }

        // ccB->A button
        GUI.enabled = m_ccB.Cards.Count > 0 ? true : false;
        if (GUILayout.Button("B -> A"))
        {            
            Deal(m_ccB, m_ccA, m_dealNum);
        }
        // Restores the enabled state so GUI drawn after this point is not left greyed out.
        GUI.enabled = true;

        GUILayout.EndVertical();
    }

    private void Deal(CardContainer a_from, CardContainer a_to, int a_num)
    {
        if(a_num == 1)
        {
            Card.Deal(new Card.DealData { Card = a_from.TopCard, ToContainer = a_to, Duration = m_dealDuration });
        }
        else
        {
            List<Card> cards = new List<Card>();
            // Walks backwards from the last index. With 5 cards and a_num 3 it takes indices 4, 3
            // and 2, and with fewer cards than a_num it takes all of them.
            for (int i = a_from.Cards.Count - 1; i >= 0 && cards.Count < a_num; --i)
            {
                cards.Add(a_from.Cards[i]);
            }

            Card.Deal(new CardBatchDeal.Data { Cards = cards, ToContainer = a_to, MaxTotalDuration = m_dealDuration });
        }
    }
}
