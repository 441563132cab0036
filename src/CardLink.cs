/*
 * A serializable link to a Card that points either at a live card instance, by instance id, or at
 * a card asset through the base AssetLink. Set prefers the instance form when the card's instance
 * id finds a live card, and in that case clears the asset guid. Otherwise it clears the instance
 * id and defers to the base. Resolve follows the same preference. Equality and hashing combine the
 * base result with the instance id, and the static helpers turn a link, or a list of links, into
 * localised text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CardLink : AssetLink<Card>, NodeCanvas.Framework.IAgentComponent
{
    public string m_instanceId;

    public CardLink() { }
    public CardLink(Card a_card) { Set(a_card); }

    public override Type Type { get { return typeof(Card); } }

    /// <summary>
    /// A link counts as null only when both the instance id and the base link are empty.
    /// </summary>
    public override bool IsNull { get { return string.IsNullOrEmpty(m_instanceId) && base.IsNull; } }

    public override IAssetQuery<Card> AssetLibrary { get { return AssetManager.Instance.Cards; } }

    public string InstanceId { get { return m_instanceId; } set { m_instanceId = value; } }


    public override void Set(Card a_card)
    {
        if (a_card != null)
        {
            var card = Card.GetCardInstanceByInstanceId(a_card.CardData.InstanceId);
            if (card != null)
            {
                m_instanceId = card.CardData.InstanceId;
                m_id = card.CardData.Id;
                m_assetGuid = null;
                return;
            }

        }

        m_instanceId = null;
        base.Set(a_card);
    }

    public override Card Resolve()
    {
        if (!string.IsNullOrEmpty(m_instanceId))
        {
            return Card.GetCardInstanceByInstanceId(m_instanceId);
        }

        return base.Resolve();
    }

    public static string LocaliseCard(object a_obj, StringLibrary a_lib)
    {
        CardLink cardLink = a_obj as CardLink;

        //This call can be made with null
        if (cardLink == null)
        {
            return "*NONE*";
        }

        return Card.LocaliseCard(cardLink.Resolve(), a_lib);
    }

    public static string  LocaliseCardList(object a_obj, StringLibrary a_lib)
    {
        List<CardLink> links = a_obj as List<CardLink>;

        if(links==null)
        {
            return "*NONE*";
        }

        List<Card> cardList = new List<Card>();
        for(int i=0; i< links.Count; i++)
        {
            Card card = links[i].Resolve();
            // Links that resolve to nothing are dropped, so the localised list can be shorter than
            // the input list.
            if (card != null)
            {
                cardList.Add(card);
            }
        }

        return Card.LocaliseCardList(cardList, a_lib);

    }

    public override bool Equals(AssetLink a_other)
    {
        CardLink o = a_other as CardLink;
        return base.Equals(a_other) && m_instanceId == o.m_instanceId;
    }

    public override bool Equals(object a_obj)
    {
        if (((object)this == null) || (a_obj == null))
        {
            // Reached only when a_obj is null, and then it returns false because this is not null.
            return object.Equals(this, a_obj);
        }

        CardLink other = a_obj as CardLink;
        if (other == null)
        {
            return false;
        }

        return Equals(other);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        // Folds the instance id into the base hash with multiplier 31. A null id is hashed like an
        // empty string, so both give the same value.
        hash = hash * 31 + (m_instanceId ?? string.Empty).GetHashCode();
        return hash;
    }

    /// <summary>
    /// The card is resolved again on every read rather than cached.
    /// </summary>
    public Component Component { get { return Resolve(); } }
}
