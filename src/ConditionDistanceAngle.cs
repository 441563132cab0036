using System;
using UnityEngine;

public class ConditionDistanceAngle : Condition
{
	[Serializable]
	public class Distance
	{
		public bool Check;

		public bool ApplyScaleToMinimum;

		public bool ApplyScaleToMaximum;

		public float Minimum;

		public float Maximum;
	}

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

	[SerializeField]
	private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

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
			float num = m_distance.Minimum;
			float num2 = m_distance.Maximum;
			if (m_distance.ApplyScaleToMinimum || m_distance.ApplyScaleToMaximum)
			{
				AIController aIController2 = contextTargetable.AIController;
				if (!object.ReferenceEquals(aIController2, null))
				{
					if (m_distance.ApplyScaleToMinimum)
					{
						num *= aIController2.AIScale;
					}
					if (m_distance.ApplyScaleToMaximum)
					{
						num2 *= aIController2.AIScale;
					}
				}
			}
			float num3 = contextTargetable.DistanceSq(targetable);
			if (num3 < num * num || num3 > num2 * num2)
			{
				return false;
			}
		}
		if (m_angle.Check)
		{
			float num4 = contextTargetable.Angle(targetable);
			if (num4 < m_angle.Minimum || num4 > m_angle.Maximum)
			{
				return false;
			}
		}
		return true;
	}
}
