/*
 * Passes when a challenge is running and its id equals the configured id.
 */
using UnityEngine;

public class ConditionChallenge : Condition
{
	[SerializeField]
	private string m_challengeId;

	public override bool Check()
	{
		if (Challenge.Instance == null)
		{
			return false;
		}
		// An exact string match, so an empty configured id only matches a challenge with the same
		// id.
		if (m_challengeId != Challenge.Instance.Id)
		{
			return false;
		}
		return true;
	}
}
