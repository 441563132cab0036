/*
 * Fades in a particle system's emission rate along the current environment state's global water
 * curve. Awake records the maximum constant rate as the target, and starts the fade only when a
 * state exists and uses the water curve. The coroutine runs until the elapsed time passes the
 * curve's last key, setting the rate each frame to the target times the curve value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.EnvironmentalStates
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ScaleParticleEmisionByWaterCurve : MonoBehaviour
	{
		ParticleSystem m_particleSystem;

		float m_targetEmission;

		void Awake()
		{
			if(EnvironmentStateManager.Instance == null || EnvironmentStateManager.Instance.CurrentState == null || !EnvironmentStateManager.Instance.CurrentState.UseWaterCurve)
			{
				return;
			}

			m_particleSystem = GetComponent<ParticleSystem>();
			m_targetEmission = m_particleSystem.emission.rateOverTime.constantMax;

			StartCoroutine (FadeInParticleSystem());
		}

		IEnumerator FadeInParticleSystem()
		{
			if(EnvironmentStateManager.Instance == null)
			{
				yield break;
			}

			EnvironmentState currentState = EnvironmentStateManager.Instance.CurrentState;
			if(currentState == null)
			{
				yield break;
			}

			ParticleSystem.EmissionModule emissionModule = m_particleSystem.emission;

			float lastTime = 0.0f;
			// The latest key time bounds the loop; with no keys it stays 0 and the fade runs for a
			// single frame.
			for(int i = 0; i < currentState.GlobalWaterCurve.keys.Length; ++i)
			{
				if(currentState.GlobalWaterCurve.keys[i].time > lastTime)
				{
					lastTime = currentState.GlobalWaterCurve.keys[i].time;
				}
			}

			float currentTime = 0.0f;
			while(currentTime <= lastTime)
			{
				currentTime += Time.deltaTime;

				float currentValue = currentState.GlobalWaterCurve.Evaluate(currentTime);

				ParticleSystem.MinMaxCurve rate = m_particleSystem.emission.rateOverTime;

				rate.constantMax = m_targetEmission * currentValue;

				emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(m_targetEmission * currentValue);

				yield return null;
			}
		}
	}
}
