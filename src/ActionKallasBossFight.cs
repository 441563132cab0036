/*
 * Runs a staged boss fight on the actor. Each frame it compares health above the health floor
 * against a threshold. When health crosses it, the next StageData is queued, health is snapped to
 * the threshold, the boss is knocked prone and BossBattleManager is told. The queued stage is
 * applied only when OnStageTransition is called: armor breaks, effects apply, attach nodes toggle
 * and the call goes on to the player's running finisher action. Each frame SetState mirrors the
 * manager's state into invulnerability, targeting visibility and the shield effects, and during
 * FightBoss the code checks for companions that can still be snared.
 */
using System.Collections.Generic;
using Fentera;
using UnityEngine;

public class ActionKallasBossFight : Action
{
	/// <summary>
	/// Per-stage setup. The show and hide node lists are skipped when null or empty, but
	/// armorAttachNodes is always looked up.
	/// </summary>
	[System.Serializable]
	public class StageData
	{
		public string armorAttachNodes;

		public string showAttachNodes;

		public string hideAttachNodes;

		public CombatEffectContainer effects;
	}

	[SerializeField]
	private StageData[] m_stages;

	[SerializeField]
	private CombatEffectContainer m_invincibleShieldEffects;

	private Controller m_controller;

	private Destroyable m_destroyable;

	private BossBattleManager m_bossBattle;

	private bool m_invulnerable;

	/// <summary>
	/// Starts as Invalid, so the first SetState from Begin sees a change and applies its settings,
	/// unless the manager itself reports Invalid.
	/// </summary>
	private BossBattleManager.State m_state = BossBattleManager.State.Invalid;

	private int m_aiStage;

	/// <summary>
	/// Health-ratio threshold for the next stage. It is set to negative infinity once every stage
	/// is used, so the comparison in Process can no longer pass.
	/// </summary>
	private float m_nextStagePercent;

	private bool m_brimShieldOn;

	private int m_invincibleEffectMask;

	/// <summary>
	/// Stage queued by Process and used once by OnStageTransition; null means nothing is pending.
	/// </summary>
	private StageData m_stageTransition;

	private bool m_hasSnareTargets;

	protected Controller Controller => m_controller;

	public BossBattleManager.State State => m_state;

	public bool HasSnareTargets => m_state == BossBattleManager.State.FightBoss && m_hasSnareTargets;

	protected override void Start()
	{
		base.Start();
		m_controller = Actor.GetComponent<Controller>();
		m_destroyable = Actor.GetComponent<Destroyable>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}
		m_hasSnareTargets = false;
		m_bossBattle = BossBattleManager.Instance;
		// The stage math in Process measures health above this floor, so it is subtracted before
		// the ratio is formed.
		m_destroyable.MinHealth = (ModifiableFloat)100f;
		m_destroyable.AdditionalKillDamage = 0f;
		m_aiStage = 0;
		SetNextStagePercent();
		SetState(m_bossBattle.CurrentState);
		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}
		// Example with MaxHealth 1000, MinHealth 100 and three stages: the first threshold is 1 -
		// 1/3 ≈ 0.667, which is reached at CurrentHealth 766.7.
		float healthRatio = (m_destroyable.CurrentHealth - (float)m_destroyable.MinHealth) / (float)m_destroyable.MaxHealth;
		if (healthRatio <= m_nextStagePercent)
		{
			if (m_aiStage >= m_stages.Length)
			{
				m_nextStagePercent = float.NegativeInfinity;
			}
			else
			{
				m_stageTransition = null;
				if (m_aiStage < m_stages.Length)
				{
					m_stageTransition = m_stages[m_aiStage];
				}
				m_aiStage++;
				float nextStagePercent = m_nextStagePercent;
				SetNextStagePercent();
				// Snaps health to the crossed threshold so one large hit cannot skip a stage. In
				// the example, the first crossing sets health to 1000 × 0.667 + 100 = 766.7 and
				// the next threshold becomes 0.333. At the last crossing the threshold is 0, so
				// health becomes 100.
				m_destroyable.CurrentHealth = Mathf.Max(100f, (float)m_destroyable.MaxHealth * nextStagePercent + (float)m_destroyable.MinHealth);
				m_bossBattle.BossStageFightWon();
                m_controller.Prone = new Disabled
                {
                    Time = 0,
                    Duration = 100,
                    Locked = true
                };

                m_controller.EffectSet.Trigger("brimstone_off", m_controller.Model);
				// Uses the stage number after it was incremented, so the first crossing triggers
				// card_swarm_1_start. OnStageTransition stops the effect with the same number.
				m_controller.EffectSet.Trigger("card_swarm_" + m_aiStage + "_start", m_controller.Model);
			}
		}
		SetState(m_bossBattle.CurrentState);
		switch (m_state)
		{
		case BossBattleManager.State.FightBoss:
		{
			// Recomputed every frame. It becomes true when any companion target is neither snared
			// nor prone, and it is cleared first so an old true does not linger.
			m_hasSnareTargets = false;
			List<Targetable> targets = CombatManager.Instance.Targets;
			for (int i = 0; i < targets.Count; i++)
			{
				Targetable targetable = targets[i];
				if (targetable.AIController != null && targetable.AIController.CreatureType == CreatureType.Companion && !targetable.AIController.IsSnared() && !targetable.AIController.IsProne())
				{
					m_hasSnareTargets = true;
					break;
				}
			}
			break;
		}
		}
		return true;
	}

	public void OnStageTransition()
	{
		// Does nothing unless Process has queued a stage. Clearing the queue means each stage is
		// applied once, however often this is called.
		if (m_stageTransition != null)
		{
			DoStageTransition(m_stageTransition);
			m_stageTransition = null;
			BossBattleManager.Instance.PlayerFinisherStageTransition();
			m_controller.EffectSet.Trigger("card_swarm_" + m_aiStage + "_stop", m_controller.Model);
			PlayerController instance = PlayerController.Instance;
			if (instance != null)
			{
				ActionMeleeKallasFinisher runningAction = instance.GetComponent<Actor>().GetRunningAction<ActionMeleeKallasFinisher>();
				if (runningAction != null)
				{
					runningAction.OnStageTransition();
				}
			}
		}
	}

	private void DoStageTransition(StageData a_stage)
	{
		if (a_stage == null)
		{
			return;
		}
		string stageAttachment = a_stage.armorAttachNodes;
		Transform[] armorNodes = m_controller.Model.FindMultiAttachNode(stageAttachment);
		if (armorNodes != null)
		{
			for (int i = 0; i < armorNodes.Length; i++)
			{
				ProtectionAttachment protectionAttachment = armorNodes[i].GetComponent<ProtectionAttachment>();
				if (protectionAttachment != null)
				{
					protectionAttachment.SetState(ProtectionAttachment.State.Broken);
				}
			}
		}
		if (a_stage.effects != null)
		{
			CombatEffect.Apply(a_stage.effects, new CombatTarget(m_controller.Targetable), m_controller.transform);
		}
		if (!string.IsNullOrEmpty(a_stage.showAttachNodes))
		{
			SetTransformsActive(m_controller.Model.FindMultiAttachNode(a_stage.showAttachNodes), a_active: true);
		}
		if (!string.IsNullOrEmpty(a_stage.hideAttachNodes))
		{
			SetTransformsActive(m_controller.Model.FindMultiAttachNode(a_stage.hideAttachNodes), a_active: false);
		}
	}

	private void SetTransformsActive(Transform[] a_transforms, bool a_active)
	{
		if (a_transforms == null)
		{
			return;
		}
		for (int i = 0; i < a_transforms.Length; i++)
		{
			a_transforms[i].gameObject.SetActive(a_active);
		}
	}

	public override void Complete()
	{
		m_bossBattle = null;
		base.Complete();
	}

	private void SetState(BossBattleManager.State a_state)
	{
		if (m_state == a_state)
		{
			return;
		}
		m_hasSnareTargets = false;
		m_state = a_state;
		// The two counters are changed by ±1 only when the flag really flips, so each increment
		// made here is matched by one decrement.
		bool invulnerable = m_invulnerable;
		// The boss is invulnerable outside FightBoss while stages remain. Once every stage is
		// used, it can be hit in other states too.
		m_invulnerable = m_bossBattle.CurrentState != BossBattleManager.State.FightBoss && m_aiStage < m_stages.Length;
		
		// The boss can be targeted only during FightBoss and FinishBoss.
		m_controller.Targetable.Hidden = m_bossBattle.CurrentState != BossBattleManager.State.FightBoss && m_bossBattle.CurrentState != BossBattleManager.State.FinishBoss;
		int change;
		if (m_invulnerable != invulnerable)
		{
			change = ((!m_invulnerable) ? (-1) : 1);
			m_controller.IgnoreHits += change;
			m_destroyable.Invulnerable += change;
		}
		bool brimShieldOn = m_brimShieldOn;
		m_brimShieldOn = m_bossBattle.CurrentState == BossBattleManager.State.FightWave;
		if (m_brimShieldOn == brimShieldOn)
		{
			return;
		}
		if (m_brimShieldOn)
		{
			// The mask returned by Apply is kept so Revert can undo those same effects.
			m_invincibleEffectMask = CombatEffect.Apply(m_invincibleShieldEffects, new CombatTarget(m_controller.Targetable), m_controller.transform);
			m_controller.EffectSet.Trigger("brimstone_off", m_controller.Model);
		}
		else
		{
			CombatEffect.Revert(m_invincibleShieldEffects, new CombatTarget(m_controller.Targetable), m_invincibleEffectMask);
			m_controller.EffectSet.Trigger("brimstone_on", m_controller.Model);
		}
	}

	private void SetNextStagePercent()
	{
		// With 4 stages: stage 0 gives 0.75, stage 1 gives 0.5 and stage 3 gives 0. After the last
		// crossing the value goes negative (-0.25). With an empty array the division yields
		// infinity, so the threshold is negative infinity and no stage ever triggers.
		m_nextStagePercent = 1f - ((float)m_aiStage + 1f) / (float)m_stages.Length;
	}
}
