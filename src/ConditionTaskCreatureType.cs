using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name( "Creature Type" )]
public class ConditionTaskCreatureType : ConditionTask
{
	#region Enums

	/// <summary>
	/// Defines how the creature types should be compared
	/// </summary>
	public enum Comparison
	{
		/// <summary>
		/// Any of the specified creature types has to match
		/// </summary>
		Any,

		/// <summary>
		/// All of the specified creature types have to match
		/// </summary>
		All
	}

	#endregion // Enums

	#region Variables

	/// <summary>
	/// How to compare
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public Comparison m_comparison;

	/// <summary>
	/// The type we are checking against
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<CreatureType> m_creatureTypeA = new BBParameter<CreatureType>();

	/// <summary>
	/// The type we are checking the creature type
	/// </summary>
	
	[HideInInspector]
	[SerializeField]
	public BBParameter<CreatureType> m_creatureTypeB = new BBParameter<CreatureType>();

	#endregion // Variables

	#region Properties

	/// <summary>
	/// A is shown by variable name and B by value.
	/// </summary>
	protected override string info
	{
		get
		{
			switch ( m_comparison )
			{
				case Comparison.Any: return "(Any) " + m_creatureTypeA.name + " == " + m_creatureTypeB.value;
				case Comparison.All: return "(All) " + m_creatureTypeA.name + " == " + m_creatureTypeB.value;
				default: return "Invalid Comparison";
			}
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		switch ( m_comparison )
		{
			case Comparison.Any:
			{
				// At least one common flag is required, so a B of zero always fails.
				return (m_creatureTypeA.value & m_creatureTypeB.value) != 0;
			}

			case Comparison.All:
			{
				// Every flag in B must be set in A. With A = X|Y, B = X passes and B = X|Z fails;
				// a B of zero always passes.
				return (m_creatureTypeA.value & m_creatureTypeB.value) == m_creatureTypeB.value;
			}

			default:
			{
				// Unknown comparison values throw.
				throw new System.ArgumentOutOfRangeException();
			}
		}
	}

	#endregion // Methods
}
