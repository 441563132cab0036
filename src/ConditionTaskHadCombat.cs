/*
 * Passes when the current Encounter instance reports that combat took place; the flag is read on
 * each check.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;


[Name( "Had Combat" )]
public class ConditionTaskHadCombat : ConditionTask
{
	#region Properties

	protected override string info
	{
		get
		{
			return "encounter had combat";
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		return Encounter.Instance.HadCombat;
	}

	#endregion // Methods
}
