/*
 * Drives a necromancer AI's minion cycle. Begin asks the necromancer spawner for minions and hooks
 * each one's destroy and reanimate events, so a shared list tracks which minions are currently
 * dead. Process waits for a randomly timed moment. At that moment it flags an effect as pending if
 * dead minions exist and no other actor from the same spawner is mid-effect. Check reports that
 * pending-but-unstarted window to whatever condition reads it. The effect ends when the done
 * condition passes, and then a new time is rolled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Fentera.ABC
{
    public class ActionNecromancerAI : Action, IActionCondition, ICombatEffectContainer
    {
        [SerializeField]
        private ConditionAND m_startedEffectCondition = null;
        [SerializeField]
        private ConditionAND m_doneEffectCondition = null;
        [SerializeField]
        private Vector2 m_reanimateInterval = Vector2.zero;

        /// <summary>
        /// True from the moment an effect is chosen until m_doneEffectCondition passes; other
        /// necromancers read it through CanDoEffect.
        /// </summary>
        private bool m_doingEffect = false;
        private bool m_effectStarted = false;
        private AISpawnerNecromancer m_spawner = null;
        private Controller m_controller = null;
        private Targetable m_targetable = null;
        private CombatEffect[] m_cachedCombatEffects = null;
        /// <summary>
        /// Starts at float.MaxValue so no effect can be chosen before Begin schedules the first
        /// time.
        /// </summary>
        private float m_nextEffectTime = float.MaxValue;
        private List<Destroyable> m_spawnedMinions = new List<Destroyable>();
        /// <summary>
        /// DestroyedMinions returns this same list instance, so callers that remove entries change
        /// this action's bookkeeping directly.
        /// </summary>
        private List<Destroyable> m_destroyedMinions = new List<Destroyable>();

        public List<Destroyable> DestroyedMinions { get { return m_destroyedMinions; } }

        /// <summary>
        /// False when no minion is dead, or when any actor listed by the spawner is running an
        /// ActionNecromancerAI that is mid-effect, so actors sharing a spawner never overlap their
        /// effects.
        /// </summary>
        private bool CanDoEffect
        {
            get
            {
                if(m_destroyedMinions.Count == 0) { return false; }
                foreach(AI minionAI in m_spawner.AI)
                {
                    Actor minionActor = minionAI.GetComponent<Actor>();
                    if(minionActor != null)
                    {
                        ActionNecromancerAI action = minionActor.GetRunningAction<ActionNecromancerAI>();
                        if(action != null && action.m_doingEffect) { return false; }
                    }
                }

                return true;
            }
        }

        protected override void Start()
        {
            base.Start();
            
            m_controller = Actor.GetComponent<Controller>();
            m_targetable = Actor.GetComponent<Targetable>();
            // The spawner comes from the actor's AI component and is cast with as, so a different
            // spawner type leaves this null.
            m_spawner = Actor.GetComponent<AI>().Spawner as AISpawnerNecromancer;
        }

        public override bool Begin()
        {
            if(!base.Begin()) { return false; }

            List<AI> minions = m_spawner.SpawnMinions();
            for (int i = 0; i < minions.Count; i++)
            {
                AI minionAI = minions[i];
                Destroyable minionDestroyable = minionAI.GetComponent<Destroyable>();
                minionDestroyable.OnDestroyed += OnMinionAIDestroyed;
                minionDestroyable.OnReanimated += OnMinionAIReanimated;
                m_spawnedMinions.Add(minionDestroyable);
            }

            SetNextEffectTime();
            return true;
        }

        public override bool Process()
        {
            if(!base.Process()) { return false; }

            if(m_doingEffect)
            {
                // m_effectStarted latches the first time the start condition passes, which turns
                // Check false for the rest of the effect.
                if(!m_effectStarted && m_startedEffectCondition.Check())
                {
                    m_effectStarted = true;
                }

                // The done condition is evaluated even before the start condition has passed, so
                // an effect can end without ever being marked started.
                if (m_doneEffectCondition.Check())
                {
                    m_doingEffect = false;
                    m_effectStarted = false;
                    SetNextEffectTime();
                }
            }
            else
            {
                DoProcess();
            }

            return true;
        }

        private void DoProcess()
        {
            if(!m_doingEffect && Time.time >= m_nextEffectTime)
            {
                // Rescheduling instead of retrying each frame means a blocked attempt waits a
                // whole new interval.
                if(!CanDoEffect)
                {
                    SetNextEffectTime();
                }
                else
                {
                    m_doingEffect = true;
                }
            }
        }

        private void SetNextEffectTime()
        {
            // Random.Range with floats includes both ends. With an interval of (5, 10) at
            // Time.time 20, the next effect is due between 25 and 30.
            m_nextEffectTime = Time.time + Random.Range(m_reanimateInterval.x, m_reanimateInterval.y);
        }

        private void OnMinionAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
        {
            m_destroyedMinions.Add(a_destroyable);
        }

        private void OnMinionAIReanimated(Destroyable a_destroyable)
        {
            m_destroyedMinions.Remove(a_destroyable);
        }

        public override void Complete()
        {
            // The handlers are removed and every tracked minion force-killed, with this action as
            // the source, only when the spawner lists no AI. Otherwise the minions stay alive and
            // subscribed.
            if (!m_spawner.AI.Any())
            {
                for(int i=0; i<m_spawnedMinions.Count; ++i)
                {
                    Destroyable minionDestroyable = m_spawnedMinions[i];
                    minionDestroyable.OnDestroyed -= OnMinionAIDestroyed;
                    minionDestroyable.OnReanimated -= OnMinionAIReanimated;
                    m_spawnedMinions[i].ForceKill(this);
                }
            }

            m_spawnedMinions.Clear();
            m_doingEffect = false;
            base.Complete();
        }

        public int CheckCost { get { return 10; } }

        /// <summary>
        /// True only in the gap between choosing an effect and its start condition passing.
        /// </summary>
        public bool Check() { return m_doingEffect && !m_effectStarted; }

        public Targetable Source { get { return m_targetable; } }

        public Model Model { get { return m_controller.Model; } }

        public EffectSet EffectSet { get { return m_controller.EffectSet; } }

        public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, CombatSource.Primary); } }

        CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.LightMelee; } }

        public CombatStage Stage { get { return CombatStage.Start; } }

        public bool IsBlockable { get { return false; } }

        public bool IsInterceptable { get { return false; } }

        public bool IgnoreBlock { get { return true; } }

        public CombatEffect[] CombatEffects
        {
            get
            {
                // Built once from the child CombatEffect components on first access and reused
                // afterwards.
                if(m_cachedCombatEffects == null) { m_cachedCombatEffects = transform.GetChildren<CombatEffect>().ToArray(); }
                return m_cachedCombatEffects;
            }
        }
    }
}
