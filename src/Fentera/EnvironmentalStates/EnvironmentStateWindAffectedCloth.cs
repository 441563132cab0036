/*
 * Scales a cloth's random acceleration with the wind amount of the current environment state. The
 * acceleration read in Awake is kept as the baseline. On each state change the acceleration
 * becomes zero, half, the same as or double that baseline for None, Low, Medium and High.
 */
using UnityEngine;

namespace Fentera.EnvironmentalStates
{
	[RequireComponent(typeof(Cloth))]
	public class EnvironmentStateWindAffectedCloth : MonoBehaviour 
	{
		private Vector3 m_originalRandomAcceleration;

		private Cloth m_cloth;

		// Use this for initialization
		void Awake () 
		{
			m_cloth = GetComponent<Cloth>();
			m_originalRandomAcceleration = m_cloth.randomAcceleration;
		}

		void Start()
		{
			// Subscribes only if the manager exists at Start; otherwise the cloth keeps its
			// baseline acceleration.
			if(EnvironmentStateManager.Instance != null)
			{
				EnvironmentStateManager.Instance.OnCurrentStateChanged += Refresh;
			}
		}

		void OnDestroy()
		{
			if(EnvironmentStateManager.Instance != null)
			{
				EnvironmentStateManager.Instance.OnCurrentStateChanged -= Refresh;
			}
		}

		public void Refresh(EnvironmentState a_state)
		{
			switch(a_state.WindAmount)
			{
				case EnvironmentStateWindAmount.None:
					m_cloth.randomAcceleration = Vector3.zero;
					break;
				case EnvironmentStateWindAmount.Low:
					m_cloth.randomAcceleration = m_originalRandomAcceleration * 0.5f;
					break;
				case EnvironmentStateWindAmount.Medium:
					m_cloth.randomAcceleration = m_originalRandomAcceleration * 1.0f;
					break;
				case EnvironmentStateWindAmount.High:
					m_cloth.randomAcceleration = m_originalRandomAcceleration * 2.0f;
					break;
			}
		}
	}
}
