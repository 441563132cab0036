/*
 * Passes when the context actor is being hit at an angle inside a set range. The hit must come
 * from an effect whose container is a parry action that has a parry time and can counter.
 */
using UnityEngine;

public class ConditionCounter : Condition
{
	[SerializeField]
	private BehaviourUtils.Context m_context;

	/// <summary>
	/// The x and y components form a half-open range: x is inclusive and y exclusive. For example,
	/// with x = -45 and y = 45, an angle of 45 fails.
	/// </summary>
	[SerializeField]
	private Vector2 m_angle;

	public override bool Check()
	{
		Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
		if (object.ReferenceEquals(contextActor, null))
		{
			return false;
		}
		// Only hit stimuli count, so any other active stimulus fails.
		StimulusHit stimulusHit = contextActor.ActiveStimulus as StimulusHit;
		if (stimulusHit == null)
		{
			return false;
		}
		float angle = stimulusHit.CalculateAngle(contextActor.transform, false);
		if (angle < m_angle.x || angle >= m_angle.y)
		{
			return false;
		}
		IActionParry actionParry = stimulusHit.Effect.Container as IActionParry;
		if (actionParry == null)
		{
			return false;
		}
		// Both a recorded parry time and CanCounter are required.
		if (actionParry.ParryTime.HasValue && actionParry.CanCounter)
		{
			return true;
		}
		return false;
	}
}
