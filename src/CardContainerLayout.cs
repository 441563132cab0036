/*
 * A base component that a card container asks for each card's position, rotation, scale and
 * visibility. The public Get methods call the virtual Calculate methods that subclasses override,
 * then apply root offsets. The base position is the card spacing times the index. That index can
 * be shifted by a CardContainerLayoutIndexOffset on the same GameObject, and the result is passed
 * through each position offset component in list order. Rotation chains the rotation offset
 * components the same way. Card arrive, remove and clear events are forwarded to an optional
 * CardContainerLayoutModel, which can also hide cards by index.
 */
using UnityEngine;
using System.Collections.Generic;


public class CardContainerLayout : MonoBehaviour {

    public Vector3 CardSpacing
    {
        get
        {
            return m_cardSpacing;
        }
    }

    public bool ObeyCardFlip
    {
        get
        {
            return m_obeyCardFlip;
        }
    }

    public CardContainerLayoutModel LayoutModel
    {
        get
        {
            return m_layoutModel;
        }
    }

    public CardContainerLayoutIndexOffset IndexOffset
    {
        get
        {
            return m_indexOffset;
        }
    }

    public Vector3 RootPosOffset
    {
        set
        {
            m_rootPosOffset = value;
        }
    }

    public List<CardContainerLayoutPositionOffset> PosOffsets
    {
        get
        {
            return m_posOffsets;
        }
    }

    [SerializeField]
    Vector3 m_rootPosOffset;
    [SerializeField]
    bool m_rootPosOffsetRelative;
    [SerializeField]
    Vector3 m_rootRotOffset;
    [SerializeField]
    protected Vector3 m_rotation;
    [SerializeField]
    bool m_uniformRotation;
    [SerializeField]
    protected Vector3 m_cardSpacing;
    [SerializeField]
    List<CardContainerLayoutPositionOffset> m_posOffsets = new List<CardContainerLayoutPositionOffset>();
    [SerializeField]
    List<CardContainerLayoutRotationOffset> m_rotOffsets = new List<CardContainerLayoutRotationOffset>();
    [SerializeField]
    bool m_obeyCardFlip;
    [SerializeField]
    CardContainerLayoutModel m_layoutModel;
    // Private.

    CardContainerLayoutIndexOffset m_indexOffset;

    [SerializeField]
    protected Vector3 m_cardScale = Vector3.one;


    /// <summary>
    /// Until Awake runs, IndexOffset is null and positions use the raw index.
    /// </summary>
    protected virtual void Awake()
    {
        m_indexOffset = GetComponent<CardContainerLayoutIndexOffset>();
    }

    /// <summary>
    /// When the root offset is relative, it is scaled by the card template's BoxCollider size times
    /// the card scale. An offset of (0,0.5,0) with size (2,3,0.1) and unit scale gives (0,1.5,0).
    /// </summary>
    public Vector3 GetPosition(Card a_card, List<Card> a_cards, int a_index)
    {
        Vector3 pos = CalculatePosition(a_card, a_cards, a_index);
        Vector3 rootPosOffset = m_rootPosOffset;

        if (m_rootPosOffsetRelative && a_card.CardTemplate != null)
        {
            Vector3 cardSize = a_card.CardTemplate.GetComponent<BoxCollider>().size;
            cardSize.Scale(GetScale(a_card, a_cards));
            rootPosOffset.Scale(cardSize);
        }

        // Adding the layout's own localPosition places the result in the space of this object's
        // parent.
        return transform.localPosition + pos + rootPosOffset;
    }

    public Quaternion GetRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        Quaternion rot = CalculateRotation(a_card, a_cards, a_index);

        // The root rotation offset is multiplied on the right, so it turns the card about its own
        // axes after every other rotation.
        return rot * Quaternion.Euler(m_rootRotOffset);
    }

    public Vector3 GetScale(Card a_card, List<Card> a_cards)
    {
        return CalculateScale(a_card, a_cards);
    }

    public bool GetVisibility(CardContainer a_container, Card a_card, List<Card> a_cards, int a_index)
    {
        return CalculateVisibility(a_container, a_card, a_cards, a_index);
    }

    protected virtual Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        // The index is a float so that an index offset can shift cards by fractional steps.
        float index = a_index;

        if (IndexOffset != null)
        {
            index = IndexOffset.AdjustIndex(index);
        }
        Vector3 pos = m_cardSpacing * index;
        // Offsets run in list order, each receiving the previous result, so reordering them
        // changes the outcome.
        for (int i = 0; i < m_posOffsets.Count; ++i)
        {
            CardContainerLayoutPositionOffset posOffset = m_posOffsets[i];
            pos = posOffset.Apply(pos, a_card, a_cards, index);
        }
        return pos;
    }

    protected virtual Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        float index = a_index;

        // Uniform rotation gives every card exactly m_rotation and ignores any index offset.
        if (m_uniformRotation)
        {
            index = 1.0f;
        }
        else if (IndexOffset != null)
        {
            index = IndexOffset.AdjustIndex(index);
        }

        Quaternion rot = Quaternion.Euler(m_rotation * index);

        // Always uniform.
        if (m_obeyCardFlip && a_card.Flipped)
        {
            rot *= Quaternion.Euler(0.0f, 0.0f, 180.0f);
        }
        for (int i = 0; i < m_rotOffsets.Count; ++i)
        {
            CardContainerLayoutRotationOffset rotOffset = m_rotOffsets[i];
            // Rotation offsets receive the raw integer index, not the adjusted one.
            rot = rotOffset.Apply(rot, a_card, a_cards, a_index);
        }
        return rot;
    }

    protected virtual Vector3 CalculateScale(Card a_card, List<Card> a_cards)
    {
        return m_cardScale;
    }

    protected virtual bool CalculateVisibility(CardContainer a_container, Card a_card, List<Card> a_cards, int a_index)
    {
        // Ignore cards that are being dealt.
        if (a_card.transform.parent != a_container.transform)
        {
            return false;
        }

        // Assuming this is the correct layout, ignore a hidden container.
        if (a_container.ContainerHidden)
        {
            return false;
        }

        // Hide cards if the container tells us to.
        if (a_container.HideCards)
        {
            return false;
        }

        // The layout model hides cards at or past its own index offset.
        if (LayoutModel != null && LayoutModel.ShouldHide(a_index))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Empty hooks that subclasses may override.
    /// </summary>
    public virtual void OnCardHovered(Card a_card, List<Card> a_cards, bool a_selected)
    {
    }

    public virtual void OnCardAdded(Card a_card, int a_index, List<Card> a_cards)
    {
    }

    public virtual void OnCardArrived(Card a_card, List<Card> a_cards)
    {
        if (m_layoutModel != null)
        {
            m_layoutModel.OnCardArrived(a_card, a_cards);
        }
    }

    public virtual void OnCardRemoved(Card a_card, int a_index, List<Card> a_cards)
    {
        if (m_layoutModel != null)
        {
            m_layoutModel.OnCardRemoved(a_card, a_index, a_cards);
        }
    }

    public void OnContainerCleared()
    {
        if (m_layoutModel != null)
        {
            m_layoutModel.OnContainerCleared();
        }
    }

}
