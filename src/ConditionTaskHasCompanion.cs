/*
 * Checks the player's current companion card with CheckCompanionCard, inherited from
 * ConditionTaskCardCompanion, and returns its result. agentType returns null, so no agent type is
 * declared.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category( "Companions" )]
[Name( "Has Companion" )]
public class ConditionTaskHasCompanion : ConditionTaskCardCompanion
{
	#region Properties

	public override Type agentType { get { return null; } }

	protected override string CompanionAgentInfo { get { return "Player's Companion"; } }

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		CompanionCard companionCard = Player.Instance.CompanionCard;
		if ( !CheckCompanionCard( companionCard ) )
		{
			return false;
		}

		return true;
	}

	#endregion // Methods
}
