/*
 * Shows a model standing in for a pile of cards. It is scaled in y by how many real plus fake
 * cards exceed m_indexOffset, capped at m_limit when that is positive, and given the top card's
 * default material. ShouldHide reports indices at or past m_indexOffset, so the model takes their
 * place. The layout forwards arrive, remove and clear events here.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutModel : MonoBehaviour {

    public int FakeCardCount
    {
        get
        {
            return m_fakeCardCount;
        }
    }

    [SerializeField]
    GameObject m_model;
    [SerializeField]
    MeshRenderer m_modelRenderer;
    [SerializeField]
    float m_modelScaleFactor = 0.3f;

    [SerializeField]
    int m_limit;
    [SerializeField]
    int m_indexOffset;

    int m_fakeCardCount;

    void Awake()
    {
        // Runs with no cards and no fake count yet, so the model is hidden unless m_indexOffset is
        // negative.
        UpdateModelScale(0);
    }

    public void SetFakeCardCount(int a_fakeCardCount, List<Card> a_cards)
    {
        m_fakeCardCount = a_fakeCardCount;

        UpdateModelScale(a_cards.Count);
    }

    public void OnCardArrived(Card a_card, List<Card> a_cards)
    {
        if (m_model != null && m_modelRenderer != null)
        {
            UpdateModelScale(a_cards.Count);

            // The material comes from the last card in the list, not from the one that just
            // arrived.
            Card card = a_cards[a_cards.Count - 1];
            UpdateModelMaterial(card);
        }
    }

    public void OnCardRemoved(Card a_card, int a_index, List<Card> a_cards)
    {
        if (m_model != null && m_modelRenderer != null)
        {
            // Counts the Card components under the container and uses one less than the number
            // found.
            Card[] cards = transform.parent.GetComponentsInChildren<Card>();
            int numCards = cards.Length - 1;
            UpdateModelScale(numCards);

            if (numCards > 0)
            {
                Card card = cards[numCards - 1];
                UpdateModelMaterial(card);
            }
        }
    }

    public bool ShouldHide(int a_index)
    {
        return a_index >= m_indexOffset;
    }

    public void OnContainerCleared()
    {
        m_fakeCardCount = 0;
        UpdateModelScale(0);
    }

    void UpdateModelScale(int a_numCards)
    {
        // Fake cards count toward the pile as well.
        a_numCards += m_fakeCardCount;
        if (a_numCards > m_indexOffset)
        {
            if (!m_model.activeSelf)
            {
                m_model.SetActive(true);
            }

            Vector3 scale = m_model.transform.localScale;
            // With a limit of 10, an index offset of 2 and 15 cards, this gives min(15,10) - 2 =
            // 8, and the default factor makes scale.y 2.4.
            int adjustedNumCards = ((m_limit > 0) ? Mathf.Min(a_numCards, m_limit) : a_numCards) - m_indexOffset;
            scale.y = adjustedNumCards * m_modelScaleFactor;
            m_model.transform.localScale = scale;
        }
        else
        {
            if (m_model.activeSelf)
            {
                m_model.SetActive(false);
            }
        }
    }

    void UpdateModelMaterial(Card a_card)
    {
        m_modelRenderer.material = a_card.GetDefaultMaterial();
    }
}
