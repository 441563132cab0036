/*
 * Records each increase delta together with an animator state's full path hash, so that the
 * changes one state made can be rolled back later.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimatorShaderEffect : ShaderEffect
{
	[SerializeField] string m_increaseTimeAnimParam;
	[SerializeField] string m_decreaseTimeAnimParam;

	struct EventPayload
	{
		public int m_fullPathHash;
		public int m_appliedDelta;
	}

	BetterList<EventPayload> m_trackedEvents = new BetterList<EventPayload>();

	public string IncreaseTimeAnimParam { get { return m_increaseTimeAnimParam; } }
	public string DecreaseTimeAnimParam { get { return m_decreaseTimeAnimParam; } }

	public void ApplyIncreaseDelta(int a_delta, int a_fullPathHash)
	{
		ApplyIncreaseDelta(a_delta);

		EventPayload payload = new EventPayload() { m_fullPathHash = a_fullPathHash, m_appliedDelta = a_delta };
		m_trackedEvents.Add(payload);
	}

	/// <summary>
	/// Walks backwards so RemoveAt skips nothing; deltas 3 then 2 for one state are reversed as -2
	/// then -3, and both entries are removed.
	/// </summary>
	public void RollbackEventsForAnimationState(AnimatorStateInfo a_stateInfo)
	{
		for (int i = m_trackedEvents.size - 1; i >= 0; --i)
		{
			EventPayload payload = m_trackedEvents[i];

			if (payload.m_fullPathHash == a_stateInfo.fullPathHash)
			{
				ApplyIncreaseDelta(-payload.m_appliedDelta);
				m_trackedEvents.RemoveAt(i);
			}
		}
	}
}
