using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Combat")]
[Name( "Combat Auto Use Companion" )]
public class ConditionTaskCombatAutoUseCompanion : ConditionTask<CombatDataAgent>
{
	#region Properties

	/// <summary>
	/// Gets the info of what will be checked foe in 'OnCheck'
	/// </summary>
	protected override string info
	{
		get
		{
			return "Entering combat with automatically added companion";
		}
	}

	/// <summary>
	/// Gets the combat data we will use to check for the condition
	/// </summary>
	private CombatTask.CombatData CombatData
	{
		// Returns null when agentObject is unset; OnCheck treats that as false.
		get
		{
			// if our agent object isn't null then return the data it has in it
			if ( agentObject != null )
			{
				return agentObject.Get();
			}
			return null;
		}
	}

	#endregion // Properties

	#region Methods

	/// <summary>
	/// Checks if the condition is currently true or false
	/// </summary>
	protected override bool OnCheck()
	{
		// if our data isn't null then check its value
		CombatTask.CombatData data = CombatData;
		// Missing combat data fails the condition instead of throwing.
		if ( data != null )
		{
			return data.AutoUseCompanion;
		}
		return false;
	}

	#endregion // Methods
}
