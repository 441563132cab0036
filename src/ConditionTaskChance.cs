using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Name( "Chance Result" )]
public class ConditionTaskChance : ConditionTask
{
	#region Variables

	/// <summary>
	/// The type of chance result we are looking for
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<ChanceType> m_sourceChanceType;

	/// <summary>
	/// The type of chance result we are looking for
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public ChanceType m_chanceType;

	#endregion // Variables

	#region Methods

	/// <summary>
	/// Compares the blackboard chance result with the fixed type chosen in the inspector.
	/// </summary>
	protected override bool OnCheck()
	{
		return m_sourceChanceType.value == m_chanceType;
	}

	#endregion // Methods

	#region Properties

	protected override string info
	{
		get
		{
			// Uses the variable's name, not its value, so the summary shows which variable is
			// read.
			return m_sourceChanceType.name + " is " + m_chanceType;
		}
	}

	#endregion // Properties
}
