/*
 * Shows accessory objects whose rarity flags overlap the rarity of the card on the owner's AI
 * spawner. When the owner, AI, spawner or card is missing, Common is used.
 */
using System;
using UnityEngine;
public class ModelAttachmentCardRarity : ModelAttachment
{
    [Serializable]
    public class CardRarityAccessory
    {
        public GameObject[] Objects;
        [EnumFlag]
        public CardRarity Rarities;
    }

    [SerializeField] CardRarityAccessory[] m_accessories;

    public override void Init(Model a_model, IModelOwner a_owner)
    {
        CardRarity cardRarity = CardRarity.Common;

        var unit = a_owner as Controller;
        if(unit != null)
        {
            var ai = unit.GetComponent<AI>();
            if(ai != null && ai.Spawner != null && ai.Spawner.Card != null)
            {
                cardRarity = ai.Spawner.Card.Rarity;
            }
        }

        InitCardAccessories(cardRarity);
    }

    public void InitCardAccessories(CardRarity a_cardRarity)
    {
        for(int i = 0; i < m_accessories.Length; i ++)
        {
            var accessory = m_accessories[i];
            foreach(var icon in m_accessories[i].Objects)
            {
                // Bitwise test: Rarities including the Common flag with a Common card gives a
                // nonzero AND, so objects show; Rarities with no flags set are always hidden.
                icon.SetActive(!((accessory.Rarities & a_cardRarity) == 0));
            }
        }
    }
}
