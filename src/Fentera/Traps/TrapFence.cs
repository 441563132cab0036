/*
 * Raises and lowers a fence with separate animation clips and a Transform of blockers that is
 * active only while the fence is raised. Disable raises the fence and Trigger lowers it, each only
 * from the opposite state. Each also stops the player's NavMeshAgent and runs PlayEffects, which
 * fires the start effect now and the stop effect after the clip's length.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Fentera.Traps
{
	public class TrapFence : Triggerable
	{
		[SerializeField]
		private Transform m_fenceRaisedBlockers;

		[SerializeField]
		private Animation m_fenceAnimation;

		[SerializeField]
		private string m_raiseFenceAnim;

		[SerializeField]
		private string m_lowerFenceAnim;

		[SerializeField]
		private bool m_startOpen = true;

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
				return ModelUtils.GetModel<TrapFence>(this);
			}
		}

		private EffectSet EffectSet
		{
			get
			{
				return EffectUtils.GetEffectSet<TrapFence>(this);
			}
		}

		private void Start()
		{
			// Starting open only hides the blockers and plays no animation. With m_startOpen false
			// the fence counts as raised, so Disable does nothing until a Trigger lowers it.
			if (m_startOpen)
			{
				m_fenceRaisedBlockers.gameObject.SetActive(false);
				m_isOpen = true;
			}
		}

		public override void Disable()
		{
			if (m_isOpen)
			{
				m_fenceRaisedBlockers.gameObject.SetActive(true);
				m_fenceAnimation[m_raiseFenceAnim].time = 0f;
				m_fenceAnimation.Play(m_raiseFenceAnim);
				Player.Instance.PlayerController.GetComponent<NavMeshAgent>().isStopped = true;
				StartCoroutine(PlayEffects(m_fenceAnimation[m_raiseFenceAnim].length));
				m_isOpen = false;
			}
		}

		public override void Trigger()
		{
			if (!m_isOpen)
			{
				m_fenceRaisedBlockers.gameObject.SetActive(false);
				m_fenceAnimation[m_lowerFenceAnim].time = 0f;
				m_fenceAnimation.Play(m_lowerFenceAnim);
				Player.Instance.PlayerController.GetComponent<NavMeshAgent>().isStopped = true;
				StartCoroutine(PlayEffects(m_fenceAnimation[m_lowerFenceAnim].length));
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
