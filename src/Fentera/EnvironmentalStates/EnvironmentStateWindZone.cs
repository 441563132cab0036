/*
 * Sets a wind zone's main strength from the current environment state's wind amount. None gives
 * zero, and Low, Medium and High use the inspector values, each limited to 0..1. The component
 * subscribes to state changes at Start, unsubscribes on destroy, and also runs in edit mode.
 */
using UnityEngine;

namespace Fentera.EnvironmentalStates
{
	[RequireComponent(typeof(WindZone))]
	[ExecuteInEditMode]
	public class EnvironmentStateWindZone : MonoBehaviour
	{
		// Private member data
		private WindZone m_windZone;

		[Range(0f, 1f)]
		public float m_lowAmount = 0.1f;

		[Range(0f, 1f)]
		public float m_mediumAmount = 0.2f;

		[Range(0f, 1f)]
		public float m_highAmount = 0.5f;

		private void Awake()
		{
			m_windZone = GetComponent<WindZone>();
		}

		private void Start()
		{
			// If the manager does not exist at Start, the zone keeps its current strength.
			if(EnvironmentStateManager.Instance != null)
			{
				EnvironmentStateManager.Instance.OnCurrentStateChanged += UpdateWindZone;
			}
		}

		private void OnDestroy()
		{
			if(EnvironmentStateManager.Instance != null)
			{
				EnvironmentStateManager.Instance.OnCurrentStateChanged -= UpdateWindZone;
			}
		}

		public void UpdateWindZone(EnvironmentState a_state)
		{
			if(m_windZone != null)
			{
				switch(a_state.WindAmount)
				{
					case EnvironmentStateWindAmount.None:
						m_windZone.windMain = 0.0f;
						break;
					case EnvironmentStateWindAmount.Low:
						m_windZone.windMain = m_lowAmount;
						break;
					case EnvironmentStateWindAmount.Medium:
						m_windZone.windMain = m_mediumAmount;
						break;
					case EnvironmentStateWindAmount.High:
						m_windZone.windMain = m_highAmount;
						break;
				}
			}
		}
	}
}
