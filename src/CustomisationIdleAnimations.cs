/*
 * Maps companion types to idle animator controllers, with optional per-rarity replacements, held
 * as an asset edited in the inspector.
 */
using Fentera;
using System;
using System.Linq;
using UnityEngine;


[CreateAssetMenu(fileName = "CustomisationCompanionAnimations", menuName = "Defiant/Customisation/Idle Animations")]
public class CustomisationIdleAnimations : ScriptableObject
{
	[Serializable]
	public struct CompanionAnimator
	{
		public CompanionType CompanionType;
		public RuntimeAnimatorController AnimatorController;
		public CompanionRarityAnimator[] RarityOverrides;
	}
	
	[Serializable]
	public struct CompanionRarityAnimator
	{
		public CardRarity CompanionRarity;
		public RuntimeAnimatorController AnimatorController;
	}

	[SerializeField]
	private CompanionAnimator[] m_companionAnimators;

	public CompanionAnimator[] CompanionAnimators => m_companionAnimators;

	/// <summary>
	/// The first entry whose type the card contains wins. A matching rarity override with a
	/// controller is preferred over that entry's base controller. With no matching entry,
	/// FirstOrDefault yields a default struct with null fields, so the result is null.
	/// </summary>
	public RuntimeAnimatorController GetAnimationControllerForCompanion(CompanionCard a_companionCard)
	{
		CompanionAnimator animator = m_companionAnimators.FirstOrDefault(c => a_companionCard.ContainsCompanionType(c.CompanionType));

		if (animator.RarityOverrides != null && animator.RarityOverrides.Length > 0)
		{
			for (int i = 0; i < animator.RarityOverrides.Length; ++i)
			{
				CompanionRarityAnimator rarityOverride = animator.RarityOverrides[i];
				if (rarityOverride.CompanionRarity == a_companionCard.Rarity && rarityOverride.AnimatorController != null)
				{
					return rarityOverride.AnimatorController;
				}
			}
		}
		
		if (animator.AnimatorController != null)
		{
			return animator.AnimatorController;
		}
		
		return null;
	}
}
