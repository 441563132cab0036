/*
 * A single trigger volume reached through Instance. Its standard effect plays from Start, and
 * IsActive toggles a second effect together with the collider. A player-controlled Targetable
 * entering the volume invokes OnTriggered. Both effects are detached and stopped when the object
 * is destroyed.
 */
using UnityEngine;

public class AICourtTrigger : MonoBehaviour
{
	public delegate void CourtTriggerDelegate(AICourtTrigger a_trigger);

	[SerializeField] private Transform m_standardFXPrefab;
	[SerializeField] private Transform m_activeFXPrefab;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; a second instance overwrites the first.
	/// </summary>
	private static AICourtTrigger m_instance;

	private CourtTriggerDelegate m_onTriggered;
	private Transform m_standardFX;
	private Transform m_activeFX;
	private bool m_isActive;

	public static AICourtTrigger Instance { get { return m_instance; } }
	public CourtTriggerDelegate OnTriggered { get { return m_onTriggered; } set { m_onTriggered = value; } }
	public bool IsActive
	{
		get { return m_isActive; }
		set
		{
			// Setting the current value again is ignored, so activating twice does not spawn a
			// second active effect.
			if (value != m_isActive)
			{
				m_isActive = value;

				if (value)
				{
					m_activeFX = StartFX(m_activeFXPrefab);
					GetComponent<Collider>().enabled = true;
				}
				else
				{
					StopFX(m_activeFX);
					GetComponent<Collider>().enabled = false;
				}
			}
		}
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void Start()
	{
		m_standardFX = StartFX(m_standardFXPrefab);
	}

	private void OnDestroy()
	{
		StopFX(m_standardFX);
		StopFX(m_activeFX);

		m_instance = null;
	}

	private void OnTriggerEnter(Collider a_other)
	{
		Targetable targetable = a_other.GetTargetable();

		// Only Targetables carrying a PlayerController fire the callback, and nothing fires while
		// no handler is assigned.
		if (targetable != null && targetable.GetComponent<PlayerController>() != null && m_onTriggered != null)
		{
			m_onTriggered(this);
		}
	}

	private Transform StartFX(Transform a_prefab)
	{
		return a_prefab.Instantiate<Transform>(transform, true);
	}

	private void StopFX(Transform a_fx)
	{
		if (a_fx && a_fx.transform)
		{
			// Unparenting first keeps the stopped effect from being destroyed along with this
			// object; its mesh renderers are then hidden.
			a_fx.transform.parent = null;
			a_fx.Stop();

			MeshRenderer[] renderers = a_fx.GetComponentsInChildren<MeshRenderer>(true);

			foreach (MeshRenderer renderer in renderers)
			{
				renderer.enabled = false;
			}

			a_fx = null;
		}
	}
}
