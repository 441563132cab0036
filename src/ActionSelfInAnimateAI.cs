/*
 * Runs a self-cast AI ability on a time-based event track rather than on animator events. Begin
 * records the start time and binds the track to OnEventTrackEvent. Each Process advances the track
 * by the elapsed time until it reports that all events have fired and its duration has passed,
 * then posts a stimulus or completes. Track events can open the parry indicator, mark the hit and
 * apply their own combat effects to the captured target, with each EventHolder forwarding source,
 * model and combat flags to this action. Complete clears the track, reports the attack outcome to
 * AIManager and closes any open indicator.
 */
using System;
using System.Linq;
using UnityEngine;

public class ActionSelfInAnimateAI : Fentera.Action, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer, IActionCooldown
{
    [Serializable]
    public class EventTrack
    {
        [Serializable]
        public class EventHolder : ICombatEffectContainer
        {
            /// <summary>
            /// Shared empty result for holders that have no effects transform.
            /// </summary>
            private static CombatEffect[] EmptyEffects = new CombatEffect[0];

            /// <summary>
            /// Fraction of the track duration at which this event fires; 0.5 on a 2-second track
            /// fires at 1 second.
            /// </summary>
            public float time;
            public string id;
            public Transform effects;

            /// <summary>
            /// Set by EventTrack.Init. Every forwarding property dereferences it, so a holder is
            /// only usable after Init.
            /// </summary>
            [NonSerialized]
            public ICombatEffectContainer parent;

            private CombatEffect[] m_cachedCombatEffects;

            public Targetable Source { get { return parent.Source; } }
            public Model Model { get { return parent.Model; } }
            public EffectSet EffectSet { get { return parent.EffectSet; } }
            /// <summary>
            /// Cached on first read from the children of effects, or set to the shared empty array
            /// when effects is unset.
            /// </summary>
            public CombatEffect[] CombatEffects
            {
                get
                {
                    if (m_cachedCombatEffects == null)
                    {
                        if (effects != null)
                        {
                            m_cachedCombatEffects = effects.GetChildren<CombatEffect>().ToArray();
                        }
                        else
                        {
                            m_cachedCombatEffects = EmptyEffects;
                        }
                    }
                    return m_cachedCombatEffects;
                }
            }
            public CombatSourceInfo CombatSourceInfo { get { return parent.CombatSourceInfo; } }
            CombatCategory ICombatEffectContainer.Category { get { return parent.Category; } }
            CombatStage ICombatEffectContainer.Stage { get { return parent.Stage; } }

            public bool IsBlockable { get { return parent.IsBlockable; } }
            public bool IsInterceptable { get { return parent.IsInterceptable; } }

            public bool IgnoreBlock { get { return parent.IgnoreBlock; } }
        }

        public EventHolder[] events;
        /// <summary>
        /// Length in seconds; event times are scaled by it, and completion waits for it.
        /// </summary>
        public float duration = 1.0f;

        private Action<EventHolder> m_onEvent;
        /// <summary>
        /// Index of the first event not yet fired; reset by Clear.
        /// </summary>
        private int m_nextEventIndex;

        /// <summary>
        /// Called at each Begin. It rebinds the callback and points every holder at the container,
        /// so effects resolve through it.
        /// </summary>
        public void Init(Action<EventHolder> a_onEvent, ICombatEffectContainer a_parent)
        {
            m_onEvent = a_onEvent;

            for (int i = 0; i < events.Length; i++)
            {
                events[i].parent = a_parent;
            }
        }
        /// <summary>
        /// Resets progress so the next run starts at the first event; Init must be called again to
        /// restore the callback.
        /// </summary>
        public void Clear()
        {
            m_onEvent = null;
            m_nextEventIndex = 0;
        }

        /// <summary>
        /// Returns true only on a call made after every event has fired and a_time has reached
        /// duration; the call that fires the last event returns false. For example, with duration
        /// 1.0 and events at 0.3 and 0.8, 0.35 fires the first, 0.85 fires the second and returns
        /// false, and the first call at 1.0 or later returns true.
        /// </summary>
        public bool SetTime(float a_time)
        {
            if (m_nextEventIndex >= events.Length)
            {
                return a_time >= duration;
            }

            // The scan doesn't stop at a pending entry, and the index moves past each entry that
            // fires. With entries in time order, every event due by a_time fires in this call.
            for (int i = m_nextEventIndex; i < events.Length; i++)
            {
                var eventData = events[i];
                if (a_time >= (this.duration * eventData.time))
                {
                    m_nextEventIndex = i + 1;
                    // The index advances before the callback runs.
                    if (m_onEvent != null)
                    {
                        m_onEvent(eventData);
                    }
                }
            }
            return false;
        }
    }

    public enum Indicator
    {
        None,
        Melee,
        Ranged
    }

    [SerializeField]
    private EventTrack m_eventTrack;
    [SerializeField]
    private float m_cooldown;
    [SerializeField]
    private string m_timerId;
    [SerializeField]
    private bool m_resetInitialTimer;
    [SerializeField]
    private bool m_isMeleeAttack;
    [SerializeField]
    private bool m_isRangedAttack;
    [SerializeField]
    private bool m_showIndicator;
    /// <summary>
    /// Melee or Ranged forces that indicator regardless of the attack flags; None falls back to the
    /// flags.
    /// </summary>
    [SerializeField]
    private Indicator m_overrideIndicator;

    private AIController m_controller;
    protected Targetable m_targetable;
    private Targetable m_target;
    private float? m_parryTime;
    private float m_nextAvailableTime;
    private bool m_hasHit;
    private float m_startTime;

    private CombatEffect[] m_cachedCombatEffects;
    public float NextAvailableTime { get { return m_nextAvailableTime; } }

    /// <summary>
    /// Raw m_cooldown, with no controller multiplier.
    /// </summary>
    private float Cooldown { get { return m_cooldown; } }
    /// <summary>
    /// Seconds since Begin, fed to the track on each Process.
    /// </summary>
    private float ElapsedTime { get { return Time.time - m_startTime; } }

    protected override void Start()
    {
        base.Start();

        if(!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }

        m_controller = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }
        // Captured only for attacks or indicators; otherwise m_target stays null.
        if (m_isMeleeAttack || m_isRangedAttack || m_showIndicator)
        {
            m_target = m_controller.Target;
        }
        m_nextAvailableTime = Time.time + Cooldown;
        m_startTime = Time.time;

        // Binds this run's callback and the holders' parent; this must happen before the first
        // Process.
        m_eventTrack.Init(OnEventTrackEvent, this);

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }
        // Once the track is finished, the action is ended and Process returns false.
        if (m_eventTrack.SetTime(ElapsedTime))
        {
            if (PostStimulii)
            {
                PostCustomStimulus();
            }
            else
            {
                Complete();
            }
            return false;
        }

        return true;
    }

    public override void Complete()
    {
        // The track is cleared first so the next Begin starts from the first event.
        m_eventTrack.Clear();

        var isEscaping = CombatUtils.IsTransitioningToCombat(this);
        if (!isEscaping)
        {
            if (m_isMeleeAttack)
            {
                AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit);
            }
            if (m_isRangedAttack)
            {
                AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, m_hasHit);
            }
            if(m_isMeleeAttack || m_isRangedAttack)
            {
                // The third argument is true when no hit event ran.
                AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, !m_hasHit);
            }
        }

        OnParryWindowClose();

        m_parryTime = null;
        m_target = null;
        m_hasHit = false;
        base.Complete();
    }

    /// <summary>
    /// Only 'parry' and 'hit' have built-in handling. Any event, including those two, also applies
    /// its own effects to m_target when it has an effects transform.
    /// </summary>
    private void OnEventTrackEvent(EventTrack.EventHolder a_eventData)
    {
        switch (a_eventData.id)
        {
            case "parry":
                OnParryWindowOpen();
                break;
            case "hit":
                m_hasHit = true;
                OnParryWindowClose();
                break;
        }

        if (a_eventData.effects == null)
        {
            return;
        }
        // The holder is passed as the container, so effects come from its children while category,
        // source and blocking flags come from this action.
        CombatEffect.Apply(a_eventData, new CombatTarget(m_target), ActorTransform);
    }

    private void OnParryWindowOpen()
    {
        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            // The animation events can respond before this action is begun by combat, make sure it is currently targeted
            return;
        }

        m_parryTime = Time.time;

        // The override takes precedence, then melee, ranged and plain indicator in that order;
        // OnParryWindowClose follows the same order to stop the same effect.
        if (m_overrideIndicator == Indicator.Melee)
        {
            CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        }
        else if (m_overrideIndicator == Indicator.Ranged)
        {
            CombatUtils.StartRangedEffect(EffectSet, Model, false);
        }
        else if (m_isMeleeAttack)
        {
            CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        }
        else if (m_isRangedAttack)
        {
            CombatUtils.StartRangedEffect(EffectSet, Model, false);
        }
        else if (m_showIndicator)
        {
            CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        }
    }
    private void OnParryWindowClose()
    {
        // Only stops an effect when a window was opened; m_parryTime itself is cleared by
        // Complete.
        if (m_parryTime.HasValue)
        {
            if (m_overrideIndicator == Indicator.Melee)
            {
                CombatUtils.StopMeleeEffect(EffectSet, Model, false);
            }
            else if (m_overrideIndicator == Indicator.Ranged)
            {
                CombatUtils.StopRangedEffect(EffectSet, Model, false);
            }
            else if (m_isMeleeAttack)
            {
                CombatUtils.StopMeleeEffect(EffectSet, Model, false);
            }
            else if (m_isRangedAttack)
            {
                CombatUtils.StopRangedEffect(EffectSet, Model, false);
            }
            else if (m_showIndicator)
            {
                CombatUtils.StopMeleeEffect(EffectSet, Model, false);
            }
        }
    }

    /// <summary>
    /// Base cost of 1, reported with the condition.
    /// </summary>
    public virtual int CheckCost
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Passes once the cooldown started at Begin has expired.
    /// </summary>
    public virtual bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }
        return true;
    }

    public Targetable Target { get { return m_target; } }
    public bool IsPolite { get { return true; } }
    public bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }

    public Targetable Source { get { return m_targetable; } }

    public Model Model { get { return m_controller.Model; } }
    public EffectSet EffectSet { get { return m_controller.EffectSet; } }

    public CombatSourceInfo CombatSourceInfo { get { return null; } }

    CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }
    CombatStage ICombatEffectContainer.Stage { get { return CombatStage.None; } }

    public bool IsBlockable { get { return false; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return false; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Cached on first read from this action's own children.
                m_cachedCombatEffects = transform.GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }
}
