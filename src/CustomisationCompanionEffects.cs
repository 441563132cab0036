/*
 * Holds a table of companion effect definitions edited in the Unity editor, and looks up the entry
 * that matches both a companion type and a card rarity.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "CustomisationCompanionEffects", menuName = "Defiant/Customisation/Companion Effects")]
public class CustomisationCompanionEffects : ScriptableObject
{
	[Serializable]
	public class CompanionEffectDefinition
	{
		public CompanionType CompanionType;
		public CardRarity Rarity;
		public String[] ShaderEffects;
		public EffectSet EffectSet;
		public String[] EffectEffects;
	}

	public CompanionEffectDefinition[] CompanionEffects;

	public CompanionEffectDefinition GetCompanionEffects(CompanionType a_companionType,
	                                                    CardRarity a_rarity)
	{
		// The scan returns the first match, so a later entry with the same type and rarity is
		// never reached. When nothing matches, the caller gets null.
		for (int i = 0; i < CompanionEffects.Length; ++i)
		{
			if (CompanionEffects[i].CompanionType == a_companionType &&
			    CompanionEffects[i].Rarity == a_rarity)
			{
				return CompanionEffects[i];
			}
		}

		return null;
	}
}
