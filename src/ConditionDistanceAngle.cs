/*
 * Checks a context targetable's distance to, and angle toward, a second targetable. Both checks
 * are optional and inclusive at their bounds. The second targetable is either the context's AI
 * target or another context resolved from the context's game object. Distance bounds can be
 * multiplied by the context's AI scale when it has an AI controller.
 */
using System;
using UnityEngine;

public class ConditionDistanceAngle : Condition
{
	/// <summary>
	/// Distance bounds in world units. Each bound can be scaled independently by the AI scale.
	/// </summary>
	[Serializable]
	public class Distance
	{
		public bool Check;

		public bool ApplyScaleToMinimum;

		public bool ApplyScaleToMaximum;

		public float Minimum;

		public float Maximum;
	}

	/// <summary>
	/// Inclusive range for the value returned by Targetable.Angle.
	/// </summary>
	[Serializable]
	public class Angle
	{
		public bool Check;

		public float Minimum;

		public float Maximum;
	}

	[SerializeField]
	private BehaviourUtils.Context m_context;

	[SerializeField]
	private Distance m_distance;

	[SerializeField]
	private Angle m_angle;

	/// <summary>
	/// Target resolves through the context's AIController. A context without one gets no target and
	/// fails.
	/// </summary>
	[SerializeField]
	private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

	/// <summary>
	/// A cost of 10 sorts this after cheaper siblings inside a ConditionGroup.
	/// </summary>
	public override int CheckCost => 10;

	public override bool Check()
	{
		Targetable contextTargetable = BehaviourUtils.GetContextTargetable(this, m_context);
		if (object.ReferenceEquals(contextTargetable, null))
		{
			return false;
		}
		Targetable targetable;
		if (m_contextsContext == BehaviourUtils.Context.Target)
		{
			AIController aIController = contextTargetable.AIController;
			if (!object.ReferenceEquals(aIController, null))
			{
				targetable = aIController.Target;
			}
			else
			{
				targetable = null;
			}
		}
		else
		{
			targetable = BehaviourUtils.GetContextTargetable(contextTargetable.gameObject, m_contextsContext);
		}
		if (object.ReferenceEquals(targetable, null))
		{
			return false;
		}
		if (m_distance.Check)
		{
			float minimum = m_distance.Minimum;
			float maximum = m_distance.Maximum;
			// Scaling is skipped when there is no AI controller, so the raw bounds are used.
			if (m_distance.ApplyScaleToMinimum || m_distance.ApplyScaleToMaximum)
			{
				AIController aIController = contextTargetable.AIController;
				if (!object.ReferenceEquals(aIController, null))
				{
					if (m_distance.ApplyScaleToMinimum)
					{
						minimum *= aIController.AIScale;
					}
					if (m_distance.ApplyScaleToMaximum)
					{
						maximum *= aIController.AIScale;
					}
				}
			}
			// Comparing squared values avoids a square root. For example, with a maximum of 5
			// scaled by 1.5 to 7.5, the limit is 56.25, so a squared distance of 30 passes.
			float distanceSq = contextTargetable.DistanceSq(targetable);
			if (distanceSq < minimum * minimum || distanceSq > maximum * maximum)
			{
				return false;
			}
		}
		if (m_angle.Check)
		{
			float angle = contextTargetable.Angle(targetable);
			// Both ends are inclusive, so an angle equal to Minimum or Maximum passes.
			if (angle < m_angle.Minimum || angle > m_angle.Maximum)
			{
				return false;
			}
		}
		return true;
	}
}
