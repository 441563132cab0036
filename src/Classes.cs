/*
 * Four Action components drive combat effects and companion behaviour. ActionCombatEffects wraps
 * two inspector-configured effect groups in small ScriptableObject proxies that stand in as
 * ICombatEffectContainer; it applies one group when the action begins and the other when it
 * completes. ActionCompanionBossStairs fires an animator trigger when it begins. The companion
 * side (ActionCompanionPlayerInteraction) and the player side (ActionCompanionInteraction) share
 * two static lists. Companions add themselves to Revive or Ability when their conditions hold. The
 * player scans those lists for the nearest companion in range, shows an input hint, and calls
 * DoRevive or DoReady when its own condition passes. Each class caches components in Start, and
 * its Begin and Process read them afterwards.
 */
using Fentera;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using Action = Fentera.Action;

#region ActionCombatEffects
    /// <summary>
    /// Attempts to run a combat effect in relation to an action 
    /// </summary>
    public class ActionCombatEffects : Action
    {
        #region Inspector Fields
        /// <summary>
        /// Effect group applied in Begin, once the base action has accepted the start.
        /// </summary>
        [SerializeField]
        CombatEffectInfo m_startCombatEffect;

        /// <summary>
        /// Effect group applied in Complete, before the base action completes.
        /// </summary>
        [SerializeField]
        CombatEffectInfo m_stopCombatEffect;
        #endregion

        #region Private Properties
        /// <summary>
        /// Both proxies are created in Start, so Begin and Complete rely on Start having run first.
        /// </summary>
        CombatEffectProxy m_startCombatEffectProxy;
        CombatEffectProxy m_stopCombatEffectProxy;
        #endregion

        #region Unity Messages
        /// <summary>
        /// Both proxies get the Actor's Controller and Targetable plus this component's own
        /// transform. The transform is the origin of each effect and the fallback root for finding
        /// CombatEffect children.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            var controller = Actor.GetComponent<Controller>();
            var targetable = Actor.GetComponent<Targetable>();

            m_startCombatEffectProxy = ScriptableObject.CreateInstance<CombatEffectProxy>();
            m_startCombatEffectProxy.Init(m_startCombatEffect, controller, targetable, transform);
            m_stopCombatEffectProxy = ScriptableObject.CreateInstance<CombatEffectProxy>();
            m_stopCombatEffectProxy.Init(m_stopCombatEffect, controller, targetable, transform);
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// If base.Begin refuses the start, the start effect is not applied.
        /// </summary>
        public override bool Begin()
        {
            if ( !base.Begin() )
                return false;

            m_startCombatEffectProxy.Apply();

            return true;
        }

        /// <summary>
        /// The stop effect is applied before base.Complete is called, so it runs on every
        /// completion whether or not the start effect fired.
        /// </summary>
        public override void Complete()
        {
            m_stopCombatEffectProxy.Apply();

            base.Complete();
        }
        #endregion

        #region Local Classes

        /// <summary>
        /// Lets a plain Action feed CombatEffect.Apply by presenting one CombatEffectInfo as an
        /// ICombatEffectContainer. Init must be called before Apply or any property, because the
        /// info, Controller and Transform stay unset until then.
        /// </summary>
        class CombatEffectProxy : ScriptableObject, ICombatEffectContainer
        {
            #region Private Fields
            CombatEffectInfo m_combatEffectInfo;
            CombatEffect[] m_cachedCombatEffects;
            #endregion

            #region Public Functions
            public CombatEffectProxy()
            {
            }

            public void Init(CombatEffectInfo a_combatEffectInfo, Controller a_controller, Targetable a_targetable, Transform a_transform)
            {
                m_combatEffectInfo = a_combatEffectInfo;
                Controller = a_controller;
                Source = a_targetable;
                Transform = a_transform;
            }

            /// <summary>
            /// Self yields Source. Target works only when the Controller is an AIController and
            /// uses its current Target, which may itself be null. World succeeds with a null
            /// target. A non-AI controller in the Target case returns false, so Apply does nothing.
            /// </summary>
            bool GetTarget(out Targetable a_target)
            {
                a_target = null;
                switch ( m_combatEffectInfo.m_target )
                {
                    case CombatEffectInfo.Target.Self:
                        a_target = Source;
                        return true;

                    case CombatEffectInfo.Target.Target:
                        var controller = Controller as AIController;
                        if ( controller != null )
                        {
                            a_target = controller.Target;
                            return true;
                        }

                        break;

                    case CombatEffectInfo.Target.World:
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Nothing happens when the group is disabled or no target can be resolved. For World,
            /// the CombatTarget carries a null Targetable and this transform's position.
            /// </summary>
            public void Apply()
            {
                Targetable target;
                if ( m_combatEffectInfo.m_enabled && GetTarget(out target) )
                    CombatEffect.Apply(this, new CombatTarget(target, Transform.position), Transform);
            }
            #endregion

            #region Properties
            public Targetable Source { get; private set; }
            /// <summary>
            /// Model and EffectSet are forwarded from the Controller passed to Init.
            /// </summary>
            public Model Model { get { return Controller.Model; } }
            public EffectSet EffectSet { get { return Controller.EffectSet; } }
            /// <summary>
            /// Resolved on each read from Source and the configured m_combatSource.
            /// </summary>
            public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatEffectInfo.m_combatSource); } }
            /// <summary>
            /// These are fixed answers: the proxy always reports a Ranged category at the Start
            /// stage, not blockable, not interceptable and not ignoring block.
            /// </summary>
            CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ranged; } }
            CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Start; } }
            public bool IsBlockable { get { return false; } }
            public bool IsInterceptable { get { return false; } }
            public bool IgnoreBlock { get { return false; } }
            /// <summary>
            /// Filled on first read and never cleared, so CombatEffect children added or removed
            /// later are not seen.
            /// </summary>
            public CombatEffect[] CombatEffects
            {
                get
                {
                    // Uses m_effects as the search root when it is set, otherwise the action's own
                    // transform.
                    if ( m_cachedCombatEffects == null )
                        m_cachedCombatEffects = (m_combatEffectInfo.m_effects != null ? m_combatEffectInfo.m_effects : Transform).GetChildren<CombatEffect>().ToArray();
                    return m_cachedCombatEffects;
                }
            }
            Controller Controller { get; set; }
            Transform Transform { get; set; }
            #endregion
        }
        #endregion

        #region Local Types
        /// <summary>
        /// Serialized settings for one effect group. m_target picks the GetTarget branch, m_enabled
        /// gates Apply, m_combatSource feeds CombatSourceInfo and m_effects is the optional root
        /// for CombatEffect children.
        /// </summary>
        [Serializable]
        public struct CombatEffectInfo
        {
            #region Enum Definitions
            public enum Target
            {
                Self,
                Target,
                World
            }
            #endregion

            #region Suppress

            // ReSharper disable NotAccessedField.Local
            // ReSharper disable InconsistentNaming

            #endregion

            #region Public Fields
            public Target m_target;
            public bool m_enabled;
            public CombatSource m_combatSource;
            public Transform m_effects;
            #endregion

            #region Suppress

            // ReSharper restore InconsistentNaming
            // ReSharper restore NotAccessedField.Local

            #endregion
        }
        #endregion
    }
    #endregion


#region ActionCompanionBossStairs

    /// <summary>
    /// Plays one animator trigger, named by m_animation, each time the action begins. Process and
    /// Complete only forward to the base action.
    /// </summary>
    public class ActionCompanionBossStairs : Action
    {
        [SerializeField]
        string m_animation = "BossStairsIdle";

        Controller m_controller;

        /// <summary>
        /// Reads m_controller, which stays null until Start has run.
        /// </summary>
        AnimatorProxy Animator { get { return m_controller.Animator; } }

        protected override void Start()
        {
            base.Start();

            m_controller = Actor.GetComponent<Controller>();
        }

        public override bool Begin()
        {
            if( !base.Begin() )
                return false;

            // Only fires when base.Begin accepted the start.
            Animator.Trigger( m_animation );

            return true;
        }

        public override bool Process()
        {
            if( !base.Process() )
                return false;

            return true;
        }

        public override void Complete()
        {
            base.Complete();
        }
    }

#endregion




#region ActionCompanionInteraction

    /// <summary>
    /// Runs on the player. Every m_updateInterval seconds it picks the nearest companion offering a
    /// revive or an ability. Every frame it checks whether the player's condition for acting on
    /// that companion now holds.
    /// </summary>
    public class ActionCompanionInteraction : Action
    {
        #region Nested
        [Serializable]
        public class EffectConfig
        {
            public CombatEffectContainer revivePlayerEffect;
            public CombatEffectContainer reviveCompanionEffect;
            public CombatEffectContainer readyPlayerEffect;
            public CombatEffectContainer readyCompanionEffect;
        }
        #endregion

        #region members
        /// <summary>
        /// Seconds between target scans. The conditions in Process are still checked every frame.
        /// </summary>
        [SerializeField]
        float m_updateInterval = 0.1f;

        /// <summary>
        /// Distance for ability targets. It is squared before comparison with squared distances.
        /// </summary>
        [SerializeField]
        float m_interactRange = 2.5f;

        /// <summary>
        /// Distance for revive targets, also compared in squared form.
        /// </summary>
        [SerializeField]
        float m_reviveInteractRange = 2.5f;

        /// <summary>
        /// Checked every frame while a revive target is offered. When it passes, the revive is
        /// carried out.
        /// </summary>
        [SerializeField]
        ConditionAND m_reviveCompanionCondition;

        [SerializeField]
        ConditionAND m_readyCompanionCondition;
        
        /// <summary>
        /// Effects played on the player and on the companion after a successful revive or ready.
        /// </summary>
        [SerializeField]
        public EffectConfig m_effectConfig;

        PlayerController m_controller;

        float m_nextUpdate;

        /// <summary>
        /// Both flags can be true at once, because finding a revive target does not clear
        /// m_abilityReady. Process checks the revive flag first.
        /// </summary>
        bool m_reviveReady;
        bool m_abilityReady;

        /// <summary>
        /// The companion currently offered through the input hint, or null when none is offered.
        /// </summary>
        ActionCompanionPlayerInteraction m_target;
        #endregion

        #region public
        public bool ReviveReady { get { return m_reviveReady; } }
        public bool AbilityReady { get { return m_abilityReady; } }
        #endregion

        #region Unity Messages			
        protected override void Start()
        {
            base.Start();

            m_controller = Actor.GetComponent<PlayerController>();
        }

        public override bool Begin()
        {
            if( !base.Begin() )
                return false;

            m_target = null;

            return true;
        }

        public override bool Process()
        {
            if( !base.Process() )
                return false;

            // While input is blocked the scan is skipped, but the timer still advances, so the
            // next scan comes one interval later.
            if( m_nextUpdate < Time.time )
            {
                if (!Game.Instance.ActiveGameState.BlockInput)
                    ProcessTargets();

                m_nextUpdate = Time.time + m_updateInterval;
            }

            if (m_target !=  null)
            {
                // A revive takes priority over an ability for the same target.
                if (m_reviveReady)
                {
                    if (m_reviveCompanionCondition.Check())
                    {
                        m_target.DoRevive();

                        var targetable = m_target.Actor.GetComponent<Targetable>();

                        // notify any listeners
                        if (m_controller.OnCompanionRevive != null)
                            m_controller.OnCompanionRevive(targetable);

                        m_effectConfig.revivePlayerEffect.Apply(new CombatTarget(m_controller.Targetable), m_controller.transform);
                        m_effectConfig.reviveCompanionEffect.Apply(new CombatTarget(targetable), m_controller.transform);

                        m_reviveReady = false;
                        m_target = null;

                        InputHintsUI.StopHint(InputHintsUI.HintType.CompanionRevive);
                    }
                } else if (m_abilityReady)
                {
                    if (m_readyCompanionCondition.Check())
                    {
                        // DoReady refuses during the companion's 0.5 second window after a revive.
                        // The target and flag are then kept, and the call is retried next frame.
                        if (m_target.DoReady())
                        {
                            var targetable = m_target.Actor.GetComponent<Targetable>();

                            // notify any listeners
                            if (m_controller.OnCompanionAbility != null)
                                m_controller.OnCompanionAbility(targetable);

                            m_effectConfig.readyPlayerEffect.Apply(new CombatTarget(m_controller.Targetable), m_controller.transform);
                            m_effectConfig.readyCompanionEffect.Apply(new CombatTarget(targetable), m_controller.transform);

                            m_target = null;
                            m_abilityReady = false;

                            InputHintsUI.StopHint(InputHintsUI.HintType.CompanionSpecialAbility);
                        }
                    }
                }
            }

            return true;
        }
        #endregion

        #region processing

        /// <summary>
        /// Scans revive candidates first. When a revive is offered, the ability scan is skipped for
        /// this pass.
        /// </summary>
        void ProcessTargets()
        {
            var possibleReviveTargets = ActionCompanionPlayerInteraction.Revive;
            var possibleAbilityTargets = ActionCompanionPlayerInteraction.Ability;

            // squares
            var reviveSquaredInteractRange = m_reviveInteractRange * m_reviveInteractRange;
            var squaredInteractRange = m_interactRange * m_interactRange;

            // With the default range of 2.5 the squared limit is 6.25. A companion at distance 2
            // (squared 4) qualifies, while one at exactly 2.5 does not, because the test is
            // strict.
            if (possibleReviveTargets.Count > 0)
            {
                ActionCompanionPlayerInteraction nearestReviveTarget = null;
                float nearestSquareDistance = float.MaxValue;

                for (int i = 0; i < possibleReviveTargets.Count; ++i)
                {
                    var targetPosition = possibleReviveTargets[i].ActorTransform.position;
                    var delta = m_controller.transform.position - targetPosition;
                    var squareDistance = delta.sqrMagnitude;

                    if (squareDistance < reviveSquaredInteractRange && squareDistance < nearestSquareDistance)
                    {
                        nearestReviveTarget = possibleReviveTargets[i];
                        nearestSquareDistance = squareDistance;
                    }
                }

                // if we found a valid target
                if (nearestReviveTarget != null)
                {
                    // show the ui hint
                    if (m_target != nearestReviveTarget || !InputHintsUI.IsActiveHint(InputHintsUI.HintType.CompanionRevive))
                    {
                        m_target = nearestReviveTarget;
                        m_reviveReady = true;
                        DoUIHint(InputHintsUI.HintType.CompanionRevive, m_target);
                    }
                }
                else
                {
                    // No companion is in range, so any current target is dropped, including an
                    // ability target, and the revive hint stops.
                    m_target = null;
                    m_reviveReady = false;
                    InputHintsUI.StopHint(InputHintsUI.HintType.CompanionRevive);
                }
            }
            else if (m_reviveReady)
            {
                m_target = null;
                m_reviveReady = false;
                InputHintsUI.StopHint(InputHintsUI.HintType.CompanionRevive);
            }

            if (m_reviveReady)
                return;

            if (!m_reviveReady && possibleAbilityTargets.Count > 0)
            {
                ActionCompanionPlayerInteraction nearestInterationTarget = null;
                float nearestSquareDistance = float.MaxValue;

                for (int i = 0; i < possibleAbilityTargets.Count; ++i)
                {
                    // skip ability checks for companions that are exhausted
                    if (possibleReviveTargets.Contains(possibleAbilityTargets[i]))
                        continue;

                    var targetPosition = possibleAbilityTargets[i].ActorTransform.position;
                    var delta = m_controller.transform.position - targetPosition;
                    var squareDistance = delta.sqrMagnitude;

                    if (squareDistance < squaredInteractRange && squareDistance < nearestSquareDistance)
                    {
                        nearestInterationTarget = possibleAbilityTargets[i];
                        nearestSquareDistance = squareDistance;
                    }
                }

                // if we found a valid target
                if (nearestInterationTarget != null)
                {
                    // show the ui hint
                    if (m_target != nearestInterationTarget || !InputHintsUI.IsActiveHint(InputHintsUI.HintType.CompanionSpecialAbility))
                    {
                        m_target = nearestInterationTarget;
                        m_abilityReady = true;
                        DoUIHint(InputHintsUI.HintType.CompanionSpecialAbility, m_target);
                    }
                }
                else
                {
                    m_target = null;
                    m_abilityReady = false;
                    InputHintsUI.StopHint(InputHintsUI.HintType.CompanionSpecialAbility);
                }
            }
            else if (m_abilityReady)
            {
                m_target = null;
                m_abilityReady = false;
                InputHintsUI.StopHint(InputHintsUI.HintType.CompanionSpecialAbility);
            }
        }

        /// <summary>
        /// Anchors the hint at the companion model's "parry" attach node. It returns without a hint
        /// when the companion has no Controller or Model.
        /// </summary>
        void DoUIHint(InputHintsUI.HintType a_hintType, ActionCompanionPlayerInteraction a_action)
        {
            var controller = a_action.Actor.GetComponent<Controller>();
            if (controller == null)
                return;

            var model = controller.Model;
            if (model == null)
                return;

            var parentNode = model.FindAttachNode("parry");
            var localTransform = model.transform;

            // activate the ui hint
            InputHintsUI.Hint(a_hintType, parentNode, localTransform, 3f);
        }
        #endregion
    }
    #endregion


#region ActionCompanionPlayerInteraction

    /// <summary>
    /// Handles checking the ready/recall state of a companion.
    /// When ready adds itself to a list that player controller can access to determine its closest companion.
    /// </summary>
    public class ActionCompanionPlayerInteraction : Action, IActionCondition
    {
        #region Nested

        public enum InteractionState
        {
            None,
            Revive,
            Ready
        }

        /// <summary>
        /// Which health-bar animation state the companion shows. It stays InActive until a health
        /// bar exists.
        /// </summary>
        enum HealthBarState
        {
            InActive,
            Active,
            Revive,
            Ready
        }
        #endregion

        #region Static members
        /// <summary>
        /// Shared by every instance and read by the player side. Revive holds companions whose
        /// revive condition passed. Ability holds companions whose cooldown is complete and whose
        /// ready condition passed. Entries are removed on Complete and OnDestroy.
        /// </summary>
        public static List<ActionCompanionPlayerInteraction> Revive   = new List<ActionCompanionPlayerInteraction>();
        public static List<ActionCompanionPlayerInteraction> Ability = new List<ActionCompanionPlayerInteraction>();
        #endregion

        #region members

        [SerializeField]
        float m_updateInterval = 0.1f;

        [SerializeField]
        ConditionAND m_reviveCondition;

        [SerializeField]
        ConditionAND m_readyCondition;

        /// <summary>
        /// Checked every frame while readied. When it passes, the ready state ends and a new
        /// cooldown starts.
        /// </summary>
        [SerializeField]
        ConditionAND m_readyConsumedCondition;


        AIController m_controller;
        AI m_ai;
        CompanionRef m_companionRef;

        float m_nextUpdate;

        bool m_abilityReady;
        /// <summary>
        /// Set once this companion has taken the player's free MeleeAttacker slot during the
        /// current ready state.
        /// </summary>
        bool m_becameAttacker;

        HealthBarState m_healthBarState;

        /// <summary>
        /// Elapsed cooldown in seconds. Begin and RefreshCooldown set it to +Infinity, so the ratio
        /// clamps to 1 and the cooldown counts as complete.
        /// </summary>
        float m_abilityCooldown;
        /// <summary>
        /// Cooldown length, computed each time the ready state is consumed.
        /// </summary>
        float m_abilityCooldownTime;

        /// <summary>
        /// Time before which DoReady refuses and DoProcess keeps this companion out of Ability.
        /// </summary>
        float m_suppressAbilityTime;

        /// <summary>
        /// Last effect state triggered, so start and stop effects fire only when the state changes.
        /// </summary>
        bool m_reviveEffectActive;

        #endregion

        #region public
        public bool AbilityReady { get { return m_abilityReady; } }
        #endregion

        #region Unity Messages			
        protected override void Start()
        {
            base.Start();

            m_controller = Actor.GetComponent<AIController>();
            m_ai = Actor.GetComponent<AI>();
            // m_companionRef may be null, and Check treats that as not satisfied.
            m_companionRef = m_ai.Ref.GetComponent<CompanionRef>();
        }

        public override bool Begin()
        {
            if( !base.Begin() )
                return false;

            // Resets the health-bar state machine so the first Process with a bar marks it as a
            // companion bar again.
            m_healthBarState = HealthBarState.InActive;
            m_abilityCooldown = float.PositiveInfinity;
            SetReviveEffects(false);
            return true;
        }

        public override bool Process()
        {
            if( !base.Process() )
                return false;

            // On the first frame with a bar, the bar is only flagged as a companion. The Active,
            // Ready and Revive transitions start on the next frame.
            if (m_ai.HealthBar != null)
            {
                switch (m_healthBarState)
                {
                    case HealthBarState.InActive:
                        m_healthBarState = HealthBarState.Active;
                        m_ai.HealthBar.IsCompanion = true;
                        break;

                    case HealthBarState.Active:
                        ProcessHealthBarActive();
                        break;

                    case HealthBarState.Ready:
                        ProcessHealthBarReady();
                        break;

                    case HealthBarState.Revive:
                        ProcessHealthBarRevive();
                        break;

                    default:
                        break;
                }
            }
            
                if (m_nextUpdate < Time.time)
                {
                    DoProcess();

                    m_nextUpdate = Time.time + m_updateInterval;
                }

                // only update cooldown if not exhausted
                if (!Revive.Contains(this))
                    m_abilityCooldown += Time.deltaTime;

                if (m_abilityReady)
                {
                    // has the player has attacked the companion already
                    if (!m_becameAttacker)
                    {
                        var player = m_controller.Target;
                        if (player != null)
                        {
                            var aiTarget = player.GetComponent<AITarget>();

                            // only set the companion as its target if the player is not in combat with anything else
                            if (aiTarget.MeleeAttacker == null && aiTarget.RangedAttacker == null)
                            {
                                aiTarget.MeleeAttacker = m_controller;
                                m_becameAttacker = true;
                            }
                            
                        }
                    }
                    
                    // if the player consumed the companion while they have it ready, reset the ready state
                    if (m_readyConsumedCondition.Check())
                    {
                        m_abilityReady = false;
                        m_becameAttacker = false;
                        // The new cooldown length is computed before elapsed time restarts from 0.
                        m_abilityCooldownTime = CalculateAbilityCooldownTime();
                        m_abilityCooldown = 0f;
                    }
                }
                else if( !Ability.Contains(this) )
                {
                    // While the companion is neither readied nor offered, the bar shows cooldown
                    // progress.
                    UpdateCooldownBar();
                }
           

            return true;
        }
        #endregion

        #region processing
        /// <summary>
        /// Makes the next DoProcess treat the cooldown as complete.
        /// </summary>
        public void RefreshCooldown()
        {
            m_abilityCooldown = float.PositiveInfinity;
        }

        /// <summary>
        /// Shows elapsed over total, clamped to 0..1, on the health bar if one exists.
        /// </summary>
        void UpdateCooldownBar()
        {
            if (m_ai.HealthBar != null)
            {
                var ratio = Mathf.Clamp01(m_abilityCooldown / m_abilityCooldownTime);
                m_ai.HealthBar.SetCompanionCooldown(ratio);
            }
        }

        /// <summary>
        /// Revive is checked before Ability, so an exhausted companion shows the revive animation
        /// even if it is also in Ability.
        /// </summary>
        void ProcessHealthBarActive()
        {
            if ( Revive.Contains(this))
            {
                m_healthBarState = HealthBarState.Revive;
                m_ai.HealthBar.PlayCompanionRevive();
            }
            else if (Ability.Contains(this))
            {
                m_healthBarState = HealthBarState.Ready;
                m_ai.HealthBar.PlayCompanionReady();
            }
        }

        /// <summary>
        /// Moves to Revive when exhausted, or back to Active when the companion leaves Ability,
        /// stopping the ready animation each time.
        /// </summary>
        void ProcessHealthBarReady()
        {
            if (Revive.Contains(this))
            {
                m_healthBarState = HealthBarState.Revive;
                m_ai.HealthBar.StopCompanionReady();
                m_ai.HealthBar.PlayCompanionRevive();
            }
            else if ( !Ability.Contains(this))
            {
                m_ai.HealthBar.StopCompanionReady();
                m_healthBarState = HealthBarState.Active;
            }
        }

        /// <summary>
        /// Once revived, the bar goes to Ready if the companion is still in Ability, otherwise to
        /// Active.
        /// </summary>
        void ProcessHealthBarRevive()
        {
            if ( !Revive.Contains(this) )
            {
                m_ai.HealthBar.StopCompanionRevive();
                if (Ability.Contains(this))
                {
                    m_ai.HealthBar.PlayCompanionReady();
                    m_healthBarState = HealthBarState.Ready;
                }
                else
                {
                    m_healthBarState = HealthBarState.Active;
                }
            }
        }

        /// <summary>
        /// Keeps the two static lists in step with the conditions. Revive membership is updated
        /// first. Ability membership is left alone while readied, because DoReady has already
        /// removed this companion.
        /// </summary>
        void DoProcess()
        {
            if (m_reviveCondition.Check())
            {
                if (!Revive.Contains(this))
                {
                    Revive.Add(this);
                    SetReviveEffects(true);
                }
            }
            else
            {
                SetReviveEffects(false);
                Revive.Remove(this);
            }

            // if ready dont check for in ready vicinity
            if ( m_abilityReady )
            {
                return;
            }

            var delta = Mathf.Clamp01(m_abilityCooldown / m_abilityCooldownTime);
            // Ability entry needs three things: the suppress window has passed, the cooldown ratio
            // has reached 1, and the ready condition passes.
            if (Time.time >= m_suppressAbilityTime &&  delta >= 1f && m_readyCondition.Check())
            {
                if (!Ability.Contains(this))
                    Ability.Add(this);
            }
            else
            {
                Ability.Remove(this);
            }
        }

        /// <summary>
        /// Removes a destroyed companion from the static lists so the player side no longer finds
        /// it.
        /// </summary>
        protected override void OnDestroy()
        {
            Revive.Remove(this);
            Ability.Remove(this);

            base.OnDestroy();
        }

        public override void Complete()
        {
            SetReviveEffects(false);

            Revive.Remove(this);
            Ability.Remove(this);

            base.Complete();
        }
        #endregion

        #region Interactions
        /// <summary>
        /// Called by the player side. It clears the exhausted state and opens a 0.5 second window
        /// in which DoReady returns false and Ability entry is blocked.
        /// </summary>
        public void DoRevive()
        {
            m_suppressAbilityTime = Time.time + 0.5f;

            SetReviveEffects(false);
            m_controller.Exhausted = null;
            Revive.Remove(this);
        }

        /// <summary>
        /// Returns false inside the suppress window. Otherwise it marks the companion readied,
        /// takes it out of Ability so no other scan offers it, and refreshes the bar.
        /// </summary>
        public bool DoReady()
        {
            if (Time.time < m_suppressAbilityTime)
                return false;

            m_becameAttacker = false;
            m_abilityReady = true;
            Ability.Remove(this);

            UpdateCooldownBar();

            return true;
        }
        #endregion

        /// <summary>
        /// Starts from the CompanionRef cooldown and lets the player controller adjust it when a
        /// player exists.
        /// </summary>
        float CalculateAbilityCooldownTime()
        {
            float cooldown = m_companionRef.Cooldown;

            var player = Player.Instance;
            if ( player != null && player.PlayerController != null )
                cooldown = player.PlayerController.CalculateCompanionCooldown(cooldown);

            return cooldown;
        }

        /// <summary>
        /// Indicator visibility is set on every call. The exhausted effect is triggered only when
        /// the state changes, so the first Begin, which calls with false, triggers no stop effect.
        /// </summary>
        void SetReviveEffects(bool a_active)
        {
            m_controller.SetIndicatorsVisible(a_active);

            if ( m_reviveEffectActive == a_active )
                return;

            m_reviveEffectActive = a_active;
            m_controller.EffectSet.Trigger(!m_reviveEffectActive ? "companion_exhausted_stop" : "companion_exhausted_start", m_controller.Model, null, EffectController.EffectChannel.None);
        }

		#region IActionCondition

        /// <summary>
        /// Reports a fixed cost of 1.
        /// </summary>
        public int CheckCost
        {
            get { return 1; }
        }

        public virtual bool Check()
        {
            // Holds only for a companion on the Player team whose CompanionRef was found in Start.
            return m_controller.Targetable.Team == TeamType.Player && m_companionRef != null;
        }

        #endregion
    }
    #endregion
