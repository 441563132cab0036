/*
 * Drives a looping trap cycle. Trigger starts it, and Update then advances an elapsed time each
 * frame, maps it through the offset and an easing curve to a 0–1 alpha, and pushes that alpha to
 * every registered TrapComponentBase. When the elapsed time runs past either end of the cycle, a
 * looping trap wraps around; otherwise the trap finishes through CompleteCycle, which fires the
 * completion effect, triggers and disables the linked Triggerables, and tells each component to
 * disable. Disable either ends the cycle at once or, for the fade and accelerate styles, lets it
 * finish at the next cycle boundary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.Traps
{
	[SelectionBase]
	public class Trap : Triggerable
	{
		[SerializeField]
		private bool m_notReallyATrap;

		[Header("Cycle Settings")]
		[SerializeField]
		private bool m_triggerOnStart = true;

		[SerializeField]
		private TrapDisableStyle m_disableStyle;

		[SerializeField]
		private bool m_loopWhenComplete = true;

		[SerializeField]
		[Range(0f, 1f)]
		private float m_cycleOffset;

		[SerializeField]
		[Range(0f, 60f)]
		private float m_cycleLength = 1f;

		[SerializeField]
		private bool m_reverseCycle;

		[SerializeField]
		private AnimationCurve m_alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

		[SerializeField]
		private float m_cycleTimeScale = 1f;

		[Header("Trigger")]
		[SerializeField]
		private Triggerable[] m_onStartTrigger;

		[SerializeField]
		private Triggerable[] m_onCompleteTrigger;

		[Header("Disable")]
		[SerializeField]
		private Triggerable[] m_onStartDisable;

		[SerializeField]
		private Triggerable[] m_onCompleteDisable;

		[Header("Effects")]
		[SerializeField]
		private string m_onStartEffect = "trigger";

		[SerializeField]
		private string m_onCompleteEffect = "complete";

		private bool m_isActive;

		private float m_cycleElapsed;

		/// <summary>
		/// Set by Disable for the fade and accelerate styles, this blocks looping so the current
		/// cycle runs out and completes; Trigger and CompleteCycle clear it.
		/// </summary>
		private bool m_isDisabling;

		private List<TrapComponentBase> m_components = new List<TrapComponentBase>();

		public bool IsActive
		{
			get
			{
				return m_isActive;
			}
			set
			{
				m_isActive = value;
			}
		}

		public bool NotReallyATrap
		{
			get
			{
				return m_notReallyATrap;
			}
		}

		public float CycleLength
		{
			get
			{
				return m_cycleLength;
			}
			set
			{
				m_cycleLength = value;
			}
		}

		public float CycleOffset
		{
			get
			{
				return m_cycleOffset;
			}
			set
			{
				m_cycleOffset = value;
			}
		}

		public float CycleElapsed
		{
			get
			{
				return m_cycleElapsed;
			}
			set
			{
				m_cycleElapsed = value;
			}
		}

		public float CycleTimeScale
		{
			get
			{
				return m_cycleTimeScale;
			}
			set
			{
				m_cycleTimeScale = value;
			}
		}

		public List<TrapComponentBase> Components
		{
			get
			{
				return m_components;
			}
			set
			{
				m_components = value;
			}
		}

		public Triggerable[] OnStartTrigger
		{
			get
			{
				return m_onStartTrigger;
			}
			set
			{
				m_onStartTrigger = value;
			}
		}

		public Triggerable[] OnCompleteTrigger
		{
			get
			{
				return m_onCompleteTrigger;
			}
			set
			{
				m_onCompleteTrigger = value;
			}
		}

		private Model Model
		{
			get
			{
				return ModelUtils.GetModel<Trap>(this);
			}
		}

		private EffectSet EffectSet
		{
			get
			{
				return EffectUtils.GetEffectSet<Trap>(this);
			}
		}

		public override void Trigger()
		{
			// Clearing this first means a Trigger on an already active trap cancels a pending fade
			// or accelerate disable, so the trap keeps looping.
			m_isDisabling = false;
			// Start-up work runs only on the inactive-to-active transition; repeated triggers
			// while active change nothing else.
			if (!IsActive)
			{
				IsActive = true;
				if (m_components != null)
				{
					for (int i = 0; i < m_components.Count; i++)
					{
						m_components[i].OnTrigger();
					}
				}
				Triggerable.TriggerTriggers(m_onStartTrigger);
				Triggerable.DisableTriggers(m_onStartDisable);
				if (!string.IsNullOrEmpty(m_onStartEffect))
				{
					EffectSet.Trigger(m_onStartEffect, Model);
				}
			}
		}

		public override void Disable()
		{
			// These styles leave the trap running and let Update complete it at the cycle
			// boundary; the accelerate style also doubles the cycle speed meanwhile.
			if (m_disableStyle == TrapDisableStyle.FadeToEndOfCycle || m_disableStyle == TrapDisableStyle.AccelerateToEndOfCycle)
			{
				m_isDisabling = true;
			}
			else if (IsActive)
			{
				// Any other style stops an active trap immediately, firing the completion effect
				// and triggers.
				CompleteCycle();
			}
		}

		private void Start()
		{
			// Components are posed at the raw cycle offset before the first trigger, without going
			// through the alpha curve.
			for (int i = 0; i < m_components.Count; i++)
			{
				m_components[i].OnUpdate(m_cycleOffset);
			}
			if (m_triggerOnStart)
			{
				Trigger();
			}
		}

		private void Update()
		{
			if (!m_isActive)
			{
				return;
			}
			// Worked example: length 2, elapsed 1.5 and offset 0.75 give 0.75 + 0.75 = 1.5, which
			// wraps to 0.5 before the curve maps it.
			float alpha = m_cycleElapsed / m_cycleLength;
			alpha += m_cycleOffset;
			if (alpha > 1f)
			{
				alpha -= 1f;
			}
			if (alpha < 0f)
			{
				alpha += 1f;
			}
			alpha = m_alphaCurve.Evaluate(alpha);
			alpha = Mathf.Clamp01(alpha);
			if (m_components != null)
			{
				for (int i = 0; i < m_components.Count; i++)
				{
					if (!(m_components[i] == null))
					{
						m_components[i].OnUpdate(alpha);
					}
				}
			}
			// Reversed cycles count elapsed time down from the length toward zero; the time scale
			// multiplies both directions.
			float cycleDelta = ((!m_reverseCycle) ? Time.deltaTime : (0f - Time.deltaTime)) * CycleTimeScale;
			if (m_isDisabling && m_disableStyle == TrapDisableStyle.AccelerateToEndOfCycle)
			{
				cycleDelta *= 2f;
			}
			m_cycleElapsed += cycleDelta;
			if (m_cycleElapsed >= m_cycleLength || m_cycleElapsed < 0f)
			{
				if (m_loopWhenComplete && !m_isDisabling)
				{
					// Wrapping keeps the overshoot: with length 1, elapsed 1.02 becomes 0.02, and
					// reversed, elapsed -0.02 becomes 0.98.
					m_cycleElapsed -= (m_reverseCycle ? (-m_cycleLength) : m_cycleLength);
				}
				else
				{
					// Non-looping or disabling traps snap back to their cycle's starting point, so
					// a later Trigger runs a full cycle.
					m_cycleElapsed = (m_reverseCycle ? m_cycleLength : 0f);
					CompleteCycle();
				}
				// Components get OnCycleComplete at every boundary, whether the trap looped or
				// completed; on completion it follows OnDisable.
				if (m_components != null)
				{
					for (int j = 0; j < m_components.Count; j++)
					{
						if (!(m_components[j] == null))
						{
							m_components[j].OnCycleComplete();
						}
					}
				}
			}
		}

		private void CompleteCycle()
		{
			IsActive = false;
			if (!string.IsNullOrEmpty(m_onCompleteEffect))
			{
				EffectSet.Trigger(m_onCompleteEffect, Model);
			}
			m_isDisabling = false;
			Triggerable.TriggerTriggers(m_onCompleteTrigger);
			Triggerable.DisableTriggers(m_onCompleteDisable);
			if (m_components != null)
			{
				for (int i = 0; i < m_components.Count; i++)
				{
					m_components[i].OnDisable();
				}
			}
		}
	}
}
