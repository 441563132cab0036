/*
 * Picks the border texture for a card in two steps: GetBorderTexture asks GetBorderTexturePack for
 * the pack that matches the card's runtime class and sub-kind, then takes the texture for the
 * card's rarity from that pack. All packs are assigned in the inspector. For equipment cards, a
 * trait pack whose Trait appears on the card is used instead of the per-category pack. A card of a
 * class that isn't tested gets a null pack and so a null texture, while an enum value that has no
 * case throws NotSupportedException.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManagerBorders : MonoBehaviour
{
	/// <summary>
	/// Holds one texture for each rarity that GetBorderTexture handles; a slot left empty in the
	/// inspector yields a null texture for that rarity.
	/// </summary>
	[System.Serializable]
	public class BorderTexturePack
	{
		public Texture Common;

		public Texture Platinum;

		public Texture Brimstone;
	}

	/// <summary>
	/// A pack that replaces the equipment category pack when the card carries this Trait.
	/// </summary>
	[System.Serializable]
	public class TraitBorderTexturePack : BorderTexturePack
	{
		public Trait Trait;
	}

	[SerializeField]
	private BorderTexturePack m_chanceCardFailBorderTexture;

	[SerializeField]
	private BorderTexturePack m_chanceCardSuccessBorderTexture;

	[SerializeField]
	private BorderTexturePack m_modifierCardBlessingBorderTexture;

	[SerializeField]
	private BorderTexturePack m_modifierCardCurseBorderTexture;

	[SerializeField]
	private BorderTexturePack m_equipmentCardWeaponBorderTexture;

	[SerializeField]
	private BorderTexturePack m_equipmentCardShieldBorderTexture;

	[SerializeField]
	private BorderTexturePack m_equipmentCardArmourBorderTexture;

	[SerializeField]
	private BorderTexturePack m_equipmentCardHelmBorderTexture;

	[SerializeField]
	private BorderTexturePack m_equipmentCardArtifactBorderTexture;

	[SerializeField]
	private BorderTexturePack m_equipmentCardRingBorderTexture;

	[SerializeField]
	private BorderTexturePack m_utilityCardBorderTexture;

	[SerializeField]
	private TraitBorderTexturePack m_equipmentRustyBorderTexture;

	[SerializeField]
	private BorderTexturePack m_trialCardBorderTexture;

	[SerializeField]
	private BorderTexturePack m_adventureCardBorderTexture;

	/// <summary>
	/// Sets the order in which trait packs are tried for equipment cards. Only the rusty pack is
	/// yielded here, so a trait pack has no effect unless it is yielded from this property.
	/// </summary>
	private IEnumerable<TraitBorderTexturePack> EquipmentTraitBorderTexturePacks
	{
		get
		{
			yield return m_equipmentRustyBorderTexture;
		}
	}

	public Texture GetBorderTexture(Card a_card)
	{
		BorderTexturePack borderTexturePack = GetBorderTexturePack(a_card);
		// A null pack means no card class matched, so the result is null rather than an exception;
		// a rarity outside the three cases still throws.
		if (borderTexturePack != null)
		{
			switch (a_card.Rarity)
			{
			case CardRarity.Common:
				return borderTexturePack.Common;
			case CardRarity.Platinum:
				return borderTexturePack.Platinum;
			case CardRarity.Brimstone:
				return borderTexturePack.Brimstone;
			default:
				throw new System.NotSupportedException();
			}
		}
		return null;
	}

	private BorderTexturePack GetBorderTexturePack(Card a_card)
	{
		// The class tests run in this order, and the first match returns. Huge and normal outcomes
		// share a pack, so HugeSuccess and Success both get the success border.
		ChanceCard chanceCard = a_card as ChanceCard;
		if (chanceCard != null)
		{
			switch (chanceCard.ChanceType)
			{
			case ChanceType.HugeSuccess:
			case ChanceType.Success:
				return m_chanceCardSuccessBorderTexture;
			case ChanceType.HugeFailure:
			case ChanceType.Failure:
				return m_chanceCardFailBorderTexture;
			default:
				throw new System.NotSupportedException();
			}
		}
		ModifierCard modifierCard = a_card as ModifierCard;
		if (modifierCard != null)
		{
			switch (modifierCard.Type)
			{
			case ModifierCard.ModifierType.Blessing:
				return m_modifierCardBlessingBorderTexture;
			case ModifierCard.ModifierType.Curse:
				return m_modifierCardCurseBorderTexture;
			default:
				throw new System.NotSupportedException();
			}
		}
		EquipmentCard equipmentCard = a_card as EquipmentCard;
		if (equipmentCard != null)
		{
			// The outer loop walks the trait packs and the inner loop walks the card's traits, so
			// the first pack in EquipmentTraitBorderTexturePacks order with any matching trait
			// wins. For example, a Weapon card that carries the rusty pack's Trait gets the rusty
			// pack, not the weapon pack.
			using (IEnumerator<TraitBorderTexturePack> enumerator = EquipmentTraitBorderTexturePacks.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TraitBorderTexturePack current = enumerator.Current;
					using (IEnumerator<Card.CardTrait> enumerator2 = equipmentCard.CardTraits.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							if (enumerator2.Current.Trait == current.Trait)
							{
								return current;
							}
						}
					}
				}
			}
			// Reached only when no trait pack matched; the pack then comes from the equipment
			// category.
			switch (equipmentCard.EquipmentCategory)
			{
			case Equipment.EquipmentType.Weapon:
				return m_equipmentCardWeaponBorderTexture;
			case Equipment.EquipmentType.Shield:
				return m_equipmentCardShieldBorderTexture;
			case Equipment.EquipmentType.Armour:
				return m_equipmentCardArmourBorderTexture;
			case Equipment.EquipmentType.Helm:
				return m_equipmentCardHelmBorderTexture;
			case Equipment.EquipmentType.Artifact:
				return m_equipmentCardArtifactBorderTexture;
			case Equipment.EquipmentType.Ring:
				return m_equipmentCardRingBorderTexture;
			default:
				throw new System.NotSupportedException();
			}
		}
		UtilityCard utilityCard = a_card as UtilityCard;
		if (utilityCard != null)
		{
			return m_utilityCardBorderTexture;
		}
		AdventureCard adventureCard = a_card as AdventureCard;
		if (adventureCard != null)
		{
			return m_adventureCardBorderTexture;
		}
		TrialCard trialCard = a_card as TrialCard;
		if (trialCard != null)
		{
			return m_trialCardBorderTexture;
		}
		// Any other card class gets no border pack.
		return null;
	}
}
