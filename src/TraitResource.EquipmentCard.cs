/*
 * Trait resources that fill requirement strings from an equipment card: the ability attack
 * counter, the bash counter and the equipped ability's cooldown, each using the shared trait
 * string library. A blackboard variant uses its own requirement string and the string library on
 * its own object.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class TraitResourceAbility : TraitResource
{
	//----------------------------
	public override IStringLibraryReader Requirement => TraitStringLibrary.Instance.AbilityRequirementString;
	/// <summary>
	/// The counter is read on every access, so the string shows the card's current value.
	/// </summary>
	public override object[] RequirementParams => new object[]
	{
		GetComponent<EquipmentCard>().AbilityAttackCounter
	};

	public override StringLibrary StringLibrary => TraitStringLibrary.Instance;
}

public class TraitResourceBash : TraitResource
{
	//----------------------------
	public override IStringLibraryReader Requirement => TraitStringLibrary.Instance.BashRequirementString;
	public override object[] RequirementParams => new object[]
	{
		GetComponent<EquipmentCard>().BashCounter
	};

	public override StringLibrary StringLibrary => TraitStringLibrary.Instance;
}

public class TraitResourceBlackboard : TraitResource
{
	[SerializeField, HideInInspector, IncludeParseVariables]
	private VariableString m_requirementString = null;

	//----------------------------
	public VariableString RequirementString => m_requirementString;
	/// <summary>
	/// The serialized variable string acts as the requirement itself, and no format parameters are
	/// passed.
	/// </summary>
	public override IStringLibraryReader Requirement => m_requirementString;
	public override object[] RequirementParams => null;

	public override StringLibrary StringLibrary => GetComponent<StringLibrary>();
}

public class TraitResourceCooldown : TraitResource
{
	//----------------------------
	private AbilityRef AbilityRef => GetComponent<EquipmentCard>().Equipment.GetComponent<AbilityRef>();
	//----------------------------
	public override IStringLibraryReader Requirement => TraitStringLibrary.Instance.CooldownString;
	public override object[] RequirementParams => new object[]
	{
		AbilityRef.Cooldown
	};

	public override StringLibrary StringLibrary => TraitStringLibrary.Instance;
}
