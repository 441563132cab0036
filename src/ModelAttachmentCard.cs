/*
 * Shows accessory objects only when their card list contains the id of the card on the owner's AI
 * spawner. Init follows Controller, AI, spawner and card, and any missing link leaves the id
 * empty.
 */
using System;
using System.Linq;
using UnityEngine;

public class ModelAttachmentCard : ModelAttachment
{
    [Serializable]
    public class CardAccessory
    {
        public GameObject[] Objects;
        public CardLink[]   Cards;
    }

    [SerializeField] CardAccessory[] m_accessories;

    public override void Init(Model a_model, IModelOwner a_owner)
    {
        string cardId = string.Empty;
        
        var unit = a_owner as Controller;
        if(unit != null)
        {
            var ai = unit.GetComponent<AI>();
            if(ai != null && ai.Spawner != null && ai.Spawner.Card != null)
            {
                cardId = ai.Spawner.Card.AssetId;
            }
        }

        InitCardAccessories(cardId);
    }
    
    public void InitCardAccessories(string a_cardId)
    {
        for(int i = 0; i < m_accessories.Length; i ++)
        {
            var accessory = m_accessories[i];
            foreach(var icon in m_accessories[i].Objects)
            {
                // Any on an empty Cards array is false, so such objects are always hidden; a card
                // with an empty AssetId matches an empty id.
                icon.SetActive(accessory.Cards.Any((c)=>c.Id == a_cardId));
            }
        }
    }
}
