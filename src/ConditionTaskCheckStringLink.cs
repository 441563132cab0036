/*
 * Checks whether two StringLink parameters carry the same Key, and adds editor validation messages
 * when either side is unset.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Category( "✫ Blackboard" )]
[Name( "Check String Link" )]
public class ConditionTaskCheckStringLink : ConditionTask
{
	#region Variables

	/// <summary>
	/// The first string link to check
	/// </summary>
	[HideInInspector]
	public BBParameter<StringLink> m_valueA = new BBParameter<StringLink>();

	/// <summary>
	/// The second string link to check
	/// </summary>
	[HideInInspector]
	public BBParameter<StringLink> m_valueB = new BBParameter<StringLink>();

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			return m_valueA + " == " + m_valueB;
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		// Only the Key members are compared, so two distinct StringLink objects with equal keys
		// pass.
		return m_valueA.value.Key == m_valueB.value.Key;
	}

	#endregion // Methods

	/// <summary>
	/// Appends one message for each unset side to the base result. A parameter counts as unset when
	/// it is null, holds a null direct value, or uses the blackboard without a variable chosen. The
	/// newline-and-tab separator is added only when earlier text exists.
	/// </summary>
	public override string Validate()
	{
		string validate = base.Validate();

		if ( m_valueA == null || ( !m_valueA.useBlackboard && m_valueA.value == null ) || ( m_valueA.useBlackboard && m_valueA.isNone ) )
		{
			validate += ( !string.IsNullOrEmpty( validate ) ? "\n\t" : string.Empty ) + name + ( node == null ? string.Empty : "Node " + node.ID ) + " ConditionTaskCheckStringLink m_valueA is null or isNone!";
		}

		if ( m_valueB == null || ( !m_valueB.useBlackboard && m_valueB.value == null ) || ( m_valueB.useBlackboard && m_valueB.isNone ) )
		{
			validate += ( !string.IsNullOrEmpty( validate ) ? "\n\t" : string.Empty ) + name + ( node == null ? string.Empty : "Node " + node.ID ) + " ConditionTaskCheckStringLink m_valueB is null or isNone!";
		}
		return validate;
	}
}
