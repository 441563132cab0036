/*
 * Passes when a container is assigned, and can also require that its flight path string equals a
 * configured value.
 */
using System;
using UnityEngine;

public class ConditionCardContainer : Condition
{
	/// <summary>
	/// Optional string match against the container's CardPositionFlightPath, used only when Check
	/// is set.
	/// </summary>
	[Serializable]
	public class CheckFlightPath
	{
		public bool Check;

		public string FlightPath;
	}

	[SerializeField]
	private CardContainer m_container;

	[SerializeField]
	private CheckFlightPath m_flightPath;

	public override bool Check()
	{
		if (m_container == null)
		{
			return false;
		}
		// This is an exact, case-sensitive string comparison.
		if (m_flightPath.Check && m_container.CardPositionFlightPath != m_flightPath.FlightPath)
		{
			return false;
		}
		return true;
	}
}
