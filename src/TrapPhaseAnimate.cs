/*
 * Triggers one animation on every target and, when an exit state is named, waits until each target
 * has reported leaving it.
 */
using System.Collections;
using UnityEngine;

public class TrapPhaseAnimate : TrapPhase
{
	[SerializeField]
	private AnimatorProxy[] m_targets;

	[SerializeField]
	private string m_animation;

	[SerializeField]
	private string m_waitForAnimationExit;

	private int m_completeTarget;

	private int m_complete;

	protected override IEnumerator Process()
	{
		m_complete = 0;
		m_completeTarget = 0;
		AnimatorProxy[] targets = m_targets;
		foreach (AnimatorProxy animatorProxy in targets)
		{
			animatorProxy.Trigger(m_animation);
			if (!string.IsNullOrEmpty(m_waitForAnimationExit))
			{
				m_completeTarget++;
				animatorProxy.SetStateExitedDelegate(m_waitForAnimationExit, OnAnimationExit);
			}
		}
		// With three targets the phase ends after three exit callbacks; with no exit state the
		// target count is zero, so the phase ends at once.
		while (m_complete < m_completeTarget)
		{
			yield return null;
		}
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		m_complete++;
	}
}
