/*
 * Passes once enough time has gone by since a watched action block last began or last processed.
 * At Start the wait is drawn at random up to half a second either side of the configured time. For
 * example, a configured time of 2 gives a wait between 1.5 and 2.5 seconds.
 */
using UnityEngine;

public class ConditionBlockTime : Condition
{
	public enum BlockCheckType
	{
		BlockStart,
		BlockStop
	}

	[SerializeField]
	private ActionBlock m_actionBlock;

	[SerializeField]
	private BlockCheckType m_blockCheckType;

	[SerializeField]
	private float m_timeSince;

	private float m_time;

	protected override void Start()
	{
		// The wait is fixed once here, so every Check uses the same drawn value.
		base.Start();
		m_time = Random.Range(m_timeSince - 0.5f, m_timeSince + 0.5f);
	}

	public override bool Check()
	{
		if (m_actionBlock == null)
		{
			return false;
		}
		float blockTime;
		switch (m_blockCheckType)
		{
		case BlockCheckType.BlockStart:
			blockTime = m_actionBlock.LastBeginTime;
			break;
		case BlockCheckType.BlockStop:
			blockTime = m_actionBlock.LastProcessTime;
			break;
		default:
			throw new System.NotSupportedException();
		}
		// True when the elapsed time is at least the drawn wait, e.g. 12 - 10 = 2 against 1.8
		// passes.
		return !(Time.time - blockTime < m_time);
	}
}
