/*
 * Draws one bolt of a chain as a line renderer. Its end grows from the spawn point to the stored
 * target position over m_growTime, while both colours fade along m_fadeCurve over m_fadeTime.
 * Engage must supply the owning chain. After m_fadeTime the segment disengages itself, triggering
 * "stop", unregistering from the chain and destroying its object.
 */
using UnityEngine;

public class CombatProxyChainLightningSegment : MonoBehaviour
{
	[SerializeField]
	private Model m_modelPrefab;

	[SerializeField]
	private EffectSet m_effectSet;

	[SerializeField]
	private LineRenderer m_trail;

	[SerializeField]
	private Color m_trailStartColor;

	[SerializeField]
	private Color m_trailStopColor;

	[SerializeField]
	private AnimationCurve m_fadeCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);

	[SerializeField]
	private float m_growTime = 0.1f;

	[SerializeField]
	private float m_fadeTime = 1f;

	private Model m_model;

	private CombatProxyChainLightning m_lightning;

	private Vector3 m_targetPosition;

	private float m_time;

	private void Awake()
	{
		if ((bool)m_modelPrefab)
		{
			m_model = Model.Create(m_modelPrefab, base.transform);
		}
		if ((bool)m_effectSet)
		{
			m_effectSet.Init();
		}
	}

	private void Update()
	{
		// With m_fadeTime zero or less, the segment never removes itself and waits for the chain's
		// Expire.
		if (m_fadeTime > 0f && Time.time - m_time > m_fadeTime)
		{
			Disengage();
			return;
		}
		float t = Mathf.Clamp01((Time.time - m_time) / m_growTime);
		// Example: with m_growTime 0.1 and 0.05 s elapsed, the end sits halfway to the target.
		Vector3 position = Vector3.Lerp(base.transform.position, m_targetPosition, t);
		m_trail.SetPosition(1, position);
		float scalar = Mathf.Clamp01((Time.time - m_time) / m_fadeTime);
		float fade = m_fadeCurve.Evaluate(scalar);
		Color startColor = m_trailStartColor.Fade(fade);
		Color endColor = m_trailStopColor.Fade(fade);
		m_trail.startColor = startColor;
		m_trail.endColor = endColor;
	}

	public void Engage(CombatProxyChainLightning a_lightning, Vector3 a_targetPosition)
	{
		m_lightning = a_lightning;
		m_targetPosition = a_targetPosition;
		m_time = Time.time;
		if ((bool)m_effectSet)
		{
			m_effectSet.Trigger("start", m_model, null);
		}
		// Both points start at the spawn position, so the line has no length until Update moves
		// point 1.
		m_trail.SetPosition(0, base.transform.position);
		m_trail.SetPosition(1, base.transform.position);
	}

	public void Disengage()
	{
		if ((bool)m_effectSet)
		{
			m_effectSet.Trigger("stop", m_model, null);
		}
		m_lightning.RemoveSegment(this);
		m_lightning = null;
		ObjectUtils.Destroy(base.gameObject);
	}
}
