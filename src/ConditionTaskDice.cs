using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;


[Name( "Dice" )]
public class ConditionTaskDice : ConditionTask
{
	#region Variables

	/// <summary>
	/// Check if the active dice are set to any value or to a specific value
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<bool> m_any;

	/// <summary>
	/// The value to match against
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<int> m_value;

	#endregion // Variables

	#region Methods

	/// <summary>
	/// Fails when no roll is running or no dice are active.
	/// </summary>
	protected override bool OnCheck()
	{
		if ( DiceRollTask.RunningTask == null )
		{
			return false;
		}

		List<Die> diceList = DiceRollTask.RunningTask.Roller.ActiveDice;
		if ( diceList.Count == 0 )
		{
			return false;
		}

		// In any-mode the first die's upward face becomes the target, so all dice must simply
		// agree. Faces 4,4,4 pass, and so would m_value 4 outside any-mode.
		int targetVal = m_any.value ? diceList[0].GetSideValue( Vector3.up ) : m_value.value;
		foreach ( Die die in diceList )
		{
			int value = die.GetSideValue( Vector3.up );
			if ( value != targetVal )
			{
				return false;
			}
		}

		return true;
	}

	#endregion // Methods
}
