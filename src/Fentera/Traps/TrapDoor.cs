/*
 * Opens and closes a door by playing one Animation clip forward or backward, toggling a
 * NavMeshObstacle so navigation is blocked only while the door is closed. Trigger opens the door
 * and Disable closes it, each acting only from the opposite state. Each also stops the player's
 * NavMeshAgent and runs PlayEffects, which fires the start effect at once and the stop effect
 * after the clip's length.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Fentera.Traps
{
	public class TrapDoor : Triggerable
	{
		[SerializeField]
		private bool m_startOpen;

		[SerializeField]
		private NavMeshObstacle m_navMeshObstacle;

		[SerializeField]
		private Animation m_animation;

		[SerializeField]
		private string m_animationName;

		[Header("Effects")]
		[SerializeField]
		private string m_onStartEffect = "start";

		[SerializeField]
		private string m_onStopEffect = "stop";

		private bool m_isOpen;

		private Model Model
		{
			get
			{
				return ModelUtils.GetModel<TrapDoor>(this);
			}
		}

		private EffectSet EffectSet
		{
			get
			{
				return EffectUtils.GetEffectSet<TrapDoor>(this);
			}
		}

		private void Start()
		{
			if (m_startOpen)
			{
				m_navMeshObstacle.enabled = false;
				m_animation[m_animationName].time = 0f;
				// Speed 100 runs the opening clip almost instantly, so a door that starts open
				// looks open from the first frames.
				m_animation[m_animationName].speed = 100f;
				m_animation.Play();
				m_isOpen = true;
			}
		}

		public override void Disable()
		{
			if (m_isOpen)
			{
				m_navMeshObstacle.enabled = true;
				// Closing starts at the clip's end with speed -1, which plays the opening clip in
				// reverse.
				m_animation[m_animationName].time = m_animation[m_animationName].length;
				m_animation[m_animationName].speed = -1f;
				m_animation.Play();
				Player.Instance.PlayerController.GetComponent<NavMeshAgent>().isStopped = true;
				StartCoroutine(PlayEffects(m_animation[m_animationName].length));
				m_isOpen = false;
			}
		}

		public override void Trigger()
		{
			if (!m_isOpen)
			{
				m_navMeshObstacle.enabled = false;
				m_animation[m_animationName].time = 0f;
				m_animation[m_animationName].speed = 1f;
				m_animation.Play();
				Player.Instance.PlayerController.GetComponent<NavMeshAgent>().isStopped = true;
				StartCoroutine(PlayEffects(m_animation[m_animationName].length));
				m_isOpen = true;
			}
		}

		private IEnumerator PlayEffects(float a_time)
		{
			if (!string.IsNullOrEmpty(m_onStartEffect))
			{
				EffectSet.Trigger(m_onStartEffect, Model);
			}
			yield return new WaitForSeconds(a_time);
			if (!string.IsNullOrEmpty(m_onStopEffect))
			{
				EffectSet.Trigger(m_onStopEffect, Model);
			}
		}
	}
}
