/*
 * Trait resource that fills the cooldown requirement string with the cooldown of the companion
 * spawned by this card's first AI template.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class TraitCompanionAbility : TraitResource
{
	//-------------------------------
	private CompanionRef CompanionRef
	{
		get
		{
			CompanionCard companionCard = GetComponent<CompanionCard>();
			// Returns null when the spawner has no templates or the first template has no AI
			// reference; RequirementParams is then null too.
			if (companionCard.AISpawnerPrefab.Templates.Length == 0)
			{
				return null;
			}

			AIRef aiRef = companionCard.AISpawnerPrefab.Templates[0].Ref;
			if (aiRef == null)
			{
				return null;
			}

			return aiRef.GetComponent<CompanionRef>();
		}
	}
	//-------------------------------
	public override IStringLibraryReader Requirement => TraitStringLibrary.Instance.CooldownString;
	public override object[] RequirementParams
	{
		get
		{
			var companionRef = CompanionRef;
			// Unity's object truthiness treats a missing or destroyed CompanionRef as false.
			return companionRef ? new object[] {companionRef.Cooldown} : null;
		}
	}

	public override StringLibrary StringLibrary => TraitStringLibrary.Instance;
}
