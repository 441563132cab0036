/*
 * Runs a channeled protection ability for an AI. Begin fully regenerates the actor's Protection
 * and starts the looping animation. It also widens the actor's targeting and nav mesh radius by
 * 0.5, applies start effects and raises the nav mesh avoidance priority. While the protection has
 * health, Process applies this container's own combat effects to the actor at a fixed interval and
 * fires extra effects whenever the protection loses health. When the protection reaches zero, the
 * loop-end animation and end effects are triggered once, and the exit of that animation finishes
 * the action. Complete undoes the radius, priority and animator hooks.
 */
using UnityEngine;
using System.Linq;

namespace Fentera.ABC
{
    public class ActionNecromancerProtectedAI : Action, ICombatEffectContainer, IActionTransition
    {
        [SerializeField]
        private Transform m_effects = null;

        [SerializeField]
        private string m_animation = "AbilitySnare";

        [SerializeField]
        private string m_animationLoopEnd = "AbilitySnareEnd";

        [SerializeField]
        private CombatEffectContainer m_startEffects = null;

        [SerializeField]
        private CombatEffectContainer m_endEffects = null;

        [SerializeField]
        private CombatEffectContainer m_onProtectionDamagedEffects = null;

        /// <summary>
        /// Zero or less turns off the periodic effects in Process.
        /// </summary>
        [SerializeField]
        private float m_applyEffectsInterval = 0f;

        //- Animator -//
        private AIController m_controller = null;
        private AnimatorProxy Animator { get { return m_controller.Animator; } }

        private Targetable m_targetable = null;
        private Protection m_protection = null;
        private UnityEngine.AI.NavMeshAgent m_navMeshAgent = null;
        /// <summary>
        /// Holds the agent's avoidance priority from before Begin so Complete can put it back.
        /// </summary>
        private int m_lastAvoidancePriority = 0;
        private bool m_stoppedChanneling = false;
        private float m_nextApplyIntervalTime = 0f;
        /// <summary>
        /// Guards the 0.5 radius increase so it is taken off at most once, whether protection
        /// breaks first or Complete runs first.
        /// </summary>
        private bool m_radiusBufferActive = false;
        private bool m_loopEndTriggered = false;

        /// <summary>
        /// Only moves down, so regained health does not raise it. For example, 100 falling to 80
        /// fires the damaged effects and stores 80; a climb to 90 then a fall to 85 fires nothing.
        /// </summary>
        private int m_lastProtectionHealth = 0;

        protected override void Start()
        {
            base.Start();
            
            m_controller = Actor.GetComponent<AIController>();
            m_targetable = Actor.GetComponent<Targetable>();
            m_navMeshAgent = Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
            m_protection = Actor.GetComponent<Protection>();
        }

        public override bool Begin()
        {
            if(!base.Begin()) { return false; }

            // Regeneration happens before health is recorded below, so drops are measured from the
            // regenerated value.
            m_protection.FullRegen(true);

            m_stoppedChanneling = false;
            m_loopEndTriggered = false;
            m_nextApplyIntervalTime = Time.time + m_applyEffectsInterval;
            m_lastProtectionHealth = m_protection.Health;

            AnimatorProxy animator = Animator;
            if(animator != null)
            {
                animator.Trigger(m_animation);
                animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
                // Exit delegates are keyed by state name; Complete clears both to null.
                animator.SetStateExitedDelegate(m_animationLoopEnd, OnAnimationLoopEndExit);

                AnimatorEvents events = AnimatorEvents.Get(animator);
                events.OnAnimationEvent += OnAnimationEvent;

                // Root motion from the animator is applied to the actor transform through
                // OnDeltaMove while the ability runs.
                AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove += OnDeltaMove;
                }
            }

            m_radiusBufferActive = true;
            m_targetable.Radius += 0.5f;
            m_navMeshAgent.radius += 0.5f;

            if(m_startEffects != null)
            {
                m_startEffects.Apply(new CombatTarget(m_targetable), m_controller.transform);
            }

            m_lastAvoidancePriority = m_navMeshAgent.avoidancePriority;
            m_navMeshAgent.avoidancePriority = 48;

            return true;
        }

        public override bool Process()
        {
            if(!base.Process()) { return false; }

            int health = m_protection.Health;
            if(m_lastProtectionHealth > health)
            {
                m_lastProtectionHealth = health;
                if(m_onProtectionDamagedEffects != null)
                {
                    m_onProtectionDamagedEffects.Apply(new CombatTarget(m_targetable), m_controller.transform);
                }
            }

            // Zero health ends the channel. m_loopEndTriggered makes the loop-end trigger, radius
            // removal and end effects happen once, even though Process keeps running until the
            // animation exits.
            if(health <= 0)
            {
                if(!m_loopEndTriggered)
                {
                    m_loopEndTriggered = true;
                    AnimationLoopEnd();
                    RemoveRadiusBuffer();
                    if(m_endEffects != null) { m_endEffects.Apply(new CombatTarget(m_targetable), m_controller.transform); }
                }
            }
            else
            {
                // The next time is measured from the moment of application, not from the previous
                // due time. With an interval of 2 and Begin at Time.time 10, the first application
                // comes on the first frame at or after 12, and each later one 2 seconds after the
                // one before.
                if(m_applyEffectsInterval > 0f && Time.time >= m_nextApplyIntervalTime)
                {
                    OnInterval();
                    m_nextApplyIntervalTime = Time.time + m_applyEffectsInterval;
                }
            }

            return true;
        }

        private void OnInterval()
        {
            // Applies this container's CombatEffects to the actor itself, passing the actor
            // transform.
            CombatEffect.Apply(this, new CombatTarget(m_targetable), ActorTransform);
        }

        private void RemoveRadiusBuffer()
        {
            if(!m_radiusBufferActive) { return; }

            m_radiusBufferActive = false;
            m_targetable.Radius -= 0.5f;
            m_navMeshAgent.radius -= 0.5f;
        }

        public override void Complete()
        {
            // Runs even when protection never broke, because the flag in RemoveRadiusBuffer skips
            // a second subtraction.
            RemoveRadiusBuffer();
            m_navMeshAgent.avoidancePriority = m_lastAvoidancePriority;

            AnimatorProxy animator = Animator;
            if(animator != null)
            {
                animator.SetStateExitedDelegate(m_animation, null);
                animator.SetStateExitedDelegate(m_animationLoopEnd, null);
                // Both triggers are reset so a trigger that was set but not consumed does not fire
                // on a later use.
                animator.ResetTrigger(m_animationLoopEnd);
                animator.ResetTrigger(m_animation);

                AnimatorEvents events = AnimatorEvents.Get(animator);
                events.OnAnimationEvent -= OnAnimationEvent;

                AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if(animatorMove != null)
                {
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }

            base.Complete();
        }

        private void AnimationLoopEnd()
        {
            Animator.Trigger(m_animationLoopEnd);
        }

        private void OnAnimationExit(UnityEngine.AnimatorStateInfo? a_stateInfo)
        {
        }

        private void OnAnimationLoopEndExit(UnityEngine.AnimatorStateInfo? a_stateInfo)
        {
            // Reached after the loop-end state exits. With PostStimulii set, the action posts a
            // custom stimulus instead of completing itself.
            if(PostStimulii)
            {
                PostCustomStimulus();
            }
            else
            {
                Complete();
            }
        }

        private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
        {
            // Events from any other animator state are ignored, so only the two states of this
            // ability can stop channeling.
            if(!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationLoopEnd, a_animationEvent)) { return; }

            switch(a_animationEvent.stringParameter)
            {
                case "stop_channeling":
                OnStopChanneling();
                break;
            }
        }

        private void OnStopChanneling()
        {
            m_stoppedChanneling = true;
        }

        private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
        {
            Transform transform = ActorTransform;
            // Root motion deltas are added to position and composed onto rotation by setting the
            // transform directly.
            transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
        }

        /// <summary>
        /// Becomes true after the "stop_channeling" animation event and stays true for the rest of
        /// this run, since only Begin resets it.
        /// </summary>
        public bool CanTransition { get { return m_stoppedChanneling; } }

        public bool HasReachedPointOfNoReturn { get { return true; } }

        //- Effect Container -//
        public Targetable Source { get { return m_targetable; } }

        public Model Model { get { return m_controller.Model; } }

        public EffectSet EffectSet { get { return m_controller.EffectSet; } }

        public CombatSourceInfo CombatSourceInfo { get { return null; } }

        CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }

        CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Melee; } }

        //- Combat Effect -/
        public bool IsBlockable { get { return false; } }

        public bool IsInterceptable { get { return false; } }

        public bool IgnoreBlock { get { return false; } }

        private CombatEffect[] m_cachedCombatEffects = null;
        public CombatEffect[] CombatEffects
        {
            get
            {
                // Effects come from the children of m_effects when it is assigned, otherwise from
                // this object's own children; the array is built on first access and reused.
                if(m_cachedCombatEffects == null) { m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray(); }
                return m_cachedCombatEffects;
            }
        }
    }
}
