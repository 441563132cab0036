/*
 * Passes when the agent controller's CreatureType shares at least one flag with the configured
 * creature type.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name( "Controller Creature Type" )]
public class ConditionTaskControllerCreatureType : ConditionTask<Controller>
{
	#region Variables

	/// <summary>
	/// The type we are checking against
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<CreatureType> m_creatureType;

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			return "creature is " + ( m_creatureType == null ? string.Empty : m_creatureType.ToString() );
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		// This is a bitwise overlap test. For example, 0b0110 & 0b0100 gives 0b0100, which is
		// nonzero, so the check passes.
		return (agentObject.CreatureType & m_creatureType.value) != 0;
	}

	#endregion // Methods
}
