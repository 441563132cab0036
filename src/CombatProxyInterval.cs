/*
 * Applies the proxy's effects at its own position a set number of times, one per interval, through
 * chained Invoke calls. After the last one it expires, and Update disengages once the visuals and
 * audio have finished.
 */
using UnityEngine;

public class CombatProxyInterval : CombatProxy
{
	[SerializeField] private float m_interval = 1.0f;
	[SerializeField] private int m_count = 3;

	private int m_current;
	private bool m_isExpiring;


	private void Update()
	{
		if (m_isExpiring && !this.IsAlive() && !this.IsAudioAlive() )
		{
			Disengage();
		}
	}

	protected override void OnEngage()
	{
		m_current = 0;
		if (m_count > 0)
		{
			Invoke("Apply", m_interval);
		}
	}

	protected override void OnDisengage()
	{
		// An early disengage still runs Expire so the effects stop; the flag is then reset for the
		// next engagement.
		if (!m_isExpiring)
			Expire();
		m_isExpiring = false;
	}


	private void Apply()
	{
		ApplyEffects(new CombatTarget(transform.position), transform);

		if ((++m_current) < m_count)
		{
			Invoke("Apply", m_interval);
		}
		else
		{
			Expire();
		}
	}

	private void Expire()
	{
		m_isExpiring = true;

		EffectUtils.Stop(this);

		TriggerStopEffect();

		CancelInvoke();
	}
}
