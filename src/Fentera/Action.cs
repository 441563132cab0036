/*
 * Runs one unit of actor activity: it decides whether it may start, runs, and then finishes,
 * sharing the owning Actor's upper-body and lower-body running slots with other actions. Evaluate
 * compares priorities against whatever holds those slots, checks entry conditions, consumes input,
 * flags the displaced actions as interrupted and calls Begin. Begin registers with the Actor,
 * optionally posts a stimulus, fires OnBegin and subscribes to animator events, and
 * OnAnimationEvent then triggers effects and records the ones that keep playing. Complete undoes
 * this: it stops the recorded effects, unsubscribes, unregisters, restores categories and fires
 * OnComplete. Start caches the Actor, its components and the priority, and the other calls read
 * those fields.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Profiling;

namespace Fentera
{
    /// <summary>
    /// Unity adds an ActionRef component automatically whenever this component is added to a
    /// GameObject.
    /// </summary>
    [RequireComponent( typeof( ActionRef ) )]
    public abstract class Action : MonoBehaviour, IConditionOwner
    {
        #region Delegates
        /// <summary>
        /// Signature for the OnBegin and OnComplete callbacks, which receive the action that is
        /// starting or finishing.
        /// </summary>
        public delegate void ActionDelegate( Action a_action );
        #endregion
        
        #region Public Data
        /// <summary>
        /// Bit flags that can be OR-ed together, for example UpperBody | LowerBody = 3, which makes
        /// Evaluate check both running slots.
        /// </summary>
        public enum Category
        {
            None      = 0,
            UpperBody = 1 << 0,
            LowerBody = 1 << 1,
            Movement  = 1 << 2,
            Locomotion= 1 << 3
        }

        /// <summary>
        /// Records an effect that an animation event started, so that Complete can later trigger
        /// the matching Event + "_stop" on the same effect set.
        /// </summary>
        public struct TriggeredEffect
        {
            public string            Event;
            public EffectSetSource   EffectSetSource;
        }
        #endregion

        #region Editor Data
        /// <summary>
        /// Null means entry is always allowed (see CheckEntryConditions).
        /// </summary>
        [SerializeField, HideInInspector] private ConditionAND    m_entryCondition        = null;
        [SerializeField, HideInInspector] private ConditionAND    m_exitCondition         = null;
        /// <summary>
        /// Authored categories; Awake copies them into m_currentCategories, and Complete restores
        /// them after each run.
        /// </summary>
        [SerializeField, HideInInspector] private Category        m_categories            = 0;
        [SerializeField                 ] private Boolean         m_postStimulii          = false;
        /// <summary>
        /// Lets Evaluate run while this action is already running, and lets it displace a running
        /// action of equal priority.
        /// </summary>
        [SerializeField                 ] private Boolean         m_interruptSelf         = false;
        /// <summary>
        /// When true, Begin skips the animator subscription and Complete skips stopping tracked
        /// effects.
        /// </summary>
        [SerializeField                 ] private Boolean         m_ignoreAnimationEffects= false;
        /// <summary>
        /// Complete posts this as a soft stimulus only when it is non-empty.
        /// </summary>
        [SerializeField                 ] private String          m_postSoftStimulus      = null;
        #endregion

        #region Private Data
        /// <summary>
        /// Static, so a single value is shared by every Action instance; this class only exposes it
        /// through EvaluatingAction.
        /// </summary>
        private static Action                       m_evaluatingAction;
        private CustomSampler                       m_sampler;
        private Actor                               m_actor;
        private Transform                           m_actorTransform;
        private GameObject                          m_actorObject;
        private Controller                          m_actorController;
        private Targetable                          m_actorTargetable;
        private Destroyable                         m_actorDestroyable;
        private Protection                          m_actorProtection;
        private ActionDelegate                      m_onBegin;
        private ActionDelegate                      m_onComplete;
        /// <summary>
        /// May differ from m_categories while running; Complete resets it to the authored value.
        /// </summary>
        private Category                            m_currentCategories     = 0;
        private Stimulus.Mode                       m_entryConditionStimulusMode= Stimulus.Mode.None;
        private Stimulus.Mode                       m_exitConditionStimulusMode = Stimulus.Mode.None;
        /// <summary>
        /// Filled from the ActionTree in Start and stays 0 until then; a smaller number wins in
        /// EvaluateAgainstOtherAction.
        /// </summary>
        private Int32                               m_priority              = 0;
        private Single                              m_lastBeginTime         = 0f;
        private Single                              m_lastProcessTime       = 0f;
        private Single                              m_lastCompleteTime      = 0f;
        private Boolean                             m_isRunning             = false;
        private Boolean                             m_interrupted           = false;
        /// <summary>
        /// Effects started by animation events and not yet stopped; entries are matched by tag.
        /// </summary>
        private BetterList<TriggeredEffect>         m_startedEffects        = new BetterList<TriggeredEffect>();
        #endregion

        #region Public Properties
        public CustomSampler Sampler          { get { return m_sampler;    } }
        public static Action EvaluatingAction { get { return m_evaluatingAction; } set { m_evaluatingAction = value; } }
        public ConditionAND EntryCondition    { get { return m_entryCondition;} set { m_entryCondition = value; } }
        public ConditionAND ExitCondition     { get { return m_exitCondition; } set { m_exitCondition = value; } }
        public Category Categories            { get { return m_categories;  } set { m_categories = value; } }
        /// <summary>
        /// When the value changes during a run, the setter removes the action from the Actor and
        /// adds it back, so the Actor's registration reflects the new categories; an unchanged
        /// value does nothing.
        /// </summary>
        public Category CurrentCategories
        {
            get
            {
                return m_currentCategories;
            }
            set
            {
                if( m_currentCategories != value )
                {
                    if( m_isRunning )
                    {
                        m_actor.RemoveRunningAction( this );
                    }

                    m_currentCategories = value;

                    if( m_isRunning )
                    {
                        m_actor.AddRunningAction( this );
                    }
                }
            }
        }
        public Stimulus.Mode EntryConditionStimulusMode   { get { return m_entryConditionStimulusMode;   } }
        public Stimulus.Mode ExitConditionStimulusMode    { get { return m_exitConditionStimulusMode;    } }
        public Boolean Interrupted            { get { return m_interrupted; } }
        public Actor Actor                    { get { return m_actor;       } }
        public Transform ActorTransform      { get { return m_actorTransform;  } }
        public GameObject ActorObject         { get { return m_actorObject; } }
        public Controller ActorController     { get { return m_actorController; } }
        /// <summary>
        /// Null when the controller is not an AIController.
        /// </summary>
        public AIController ActorAIController { get { return m_actorController as AIController; } }
        public Targetable ActorTargetable     { get { return m_actorTargetable; } }
        public Destroyable ActorDestroyable   { get { return m_actorDestroyable; } }
        public Protection ActorProtection     { get { return m_actorProtection; } }
        public ActionDelegate OnBegin         { get { return m_onBegin;     } set { m_onBegin = value;     } }
        public ActionDelegate OnComplete      { get { return m_onComplete;  } set { m_onComplete = value;  } }
        public Single LastBeginTime           { get { return m_lastBeginTime;            } set { m_lastBeginTime = value; } }
        public Single LastProcessTime         { get { return m_lastProcessTime;          } set { m_lastProcessTime = value; } }
        public Single LastCompleteTime        { get { return m_lastCompleteTime;         } set { m_lastCompleteTime = value; } }
        public Boolean IsRunning              { get { return m_isRunning;   } }
        protected Boolean PostStimulii        { get { return m_postStimulii; } }
        #endregion

        #region Private Properties
        /// <summary>
        /// Walks up from the parent transform on every access, so Start reads it once and caches
        /// the priority.
        /// </summary>
        private ActionTree ActionTree         { get { return ObjectUtils.GetParent<ActionTree>( this.transform.parent ); } }
        private Int32 Priority                { get { return m_priority; } }
        #endregion


        #region MonoBehaviour Methods
        /// <summary>
        /// The sampler is named after the concrete subclass type, and the current categories start
        /// out equal to the authored ones.
        /// </summary>
        protected virtual void                  Awake()
        {
            m_sampler              = CustomSampler.Create( this.GetType().Name );
            m_currentCategories    = m_categories;

            // Exit conditions are checked internally, not via state machine.
            if( m_exitCondition != null )
            {
                // Every active ConditionInputButton under the exit condition has ConsumeEvents
                // turned off; the inner check only skips writes that would change nothing.
                ConditionInputButton[]            inputButtons = m_exitCondition.GetComponentsInChildren<ConditionInputButton>();
                for( int i = 0; i < inputButtons.Length; ++i )
                {
                    if( inputButtons[i].ConsumeEvents )
                    {
                        inputButtons[i].ConsumeEvents = false;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the Actor starting from the parent transform, not from this object, and then
        /// caches its components; any of those components may be null if the actor lacks it.
        /// </summary>
        protected virtual void                  Start()
        {
            m_actor            = ObjectUtils.GetParent<Actor>( this.transform.parent );
            m_actorTransform = m_actor.transform;
            m_actorObject      = m_actor.gameObject;
            m_actorController  = m_actor.GetComponent<Controller>();
            m_actorTargetable  = m_actor.GetComponent<Targetable>();
            m_actorDestroyable = m_actor.GetComponent<Destroyable>();
            m_actorProtection  = m_actor.GetComponent<Protection>();
            m_priority         = this.ActionTree.GetPriority( this );
        }

        protected virtual void                  OnDestroy()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Takes a snapshot of each condition's stimulus mode, using None when the condition is
        /// missing; both modes stay None until this is called.
        /// </summary>
        public void                             CacheConditionStimulusModes()
        {
            m_entryConditionStimulusMode = m_entryCondition == null ? Stimulus.Mode.None : m_entryCondition.StimulusMode;
            m_exitConditionStimulusMode  = m_exitCondition  == null ? Stimulus.Mode.None : m_exitCondition.StimulusMode;
        }

        /// <summary>
        /// A running slot blocks entry when its action has a smaller priority number, or an equal
        /// one without interruptSelf. For example, with this action at 5, a running 3 blocks it, a
        /// running 7 is displaced, and a running 5 is displaced only if interruptSelf is set.
        /// </summary>
        public void                             Evaluate()
        {
            // A running action re-enters only if it may interrupt itself.
            if( m_isRunning      == true &&
                m_interruptSelf  == false )
            {
                return;
            }

            Action                            upperBodyAction = null;
            if( ( m_categories & Category.UpperBody ) != 0 )
            {
                // The slot may hold this very action; its priority is then equal, and it passes
                // because interruptSelf must be set to get this far.
                upperBodyAction = m_actor.RunningActionUpperBody;
                if( object.ReferenceEquals( upperBodyAction, null ) == false )
                {
                    if( EvaluateAgainstOtherAction( upperBodyAction ) == false )
                    {
                        return;
                    }
                }
            }

            Action                            lowerBodyAction = null;
            if( ( m_categories & Category.LowerBody ) != 0 )
            {
                lowerBodyAction = m_actor.RunningActionLowerBody;
                if( object.ReferenceEquals( lowerBodyAction, null ) == false )
                {
                    if( EvaluateAgainstOtherAction( lowerBodyAction ) == false )
                    {
                        return;
                    }
                }
            }

            // Entry conditions are evaluated only after both slots allow entry, so a blocked
            // action never runs its condition checks.
            Boolean                           checkEntryConditions = this.CheckEntryConditions();
            if( checkEntryConditions == false )
            {
                return;
            }

            // Input is consumed only once entry is certain, before any running action is
            // disturbed.
            if( m_actor.CanConsumeInput )
            {
                InputManager.Instance.ButtonConsumer.Process( this );
            }

            // Displaced actions are only flagged through Interrupt; nothing here calls their
            // Complete.
            if( object.ReferenceEquals( upperBodyAction, null ) == false )
            {
                upperBodyAction.Interrupt();
            }

            if( object.ReferenceEquals( lowerBodyAction, null ) == false )
            {
                lowerBodyAction.Interrupt();
            }

            if( m_isRunning == true )
            {
                Interrupt();
            }

            // Interrupted actions are cleared on the Actor before this action begins.
            m_actor.ClearInterruptedActions();

            Begin();
        }

        /// <summary>
        /// Returns true when there is no exit condition or when its Check returns false.
        /// </summary>
        public Boolean                          CheckExitConditions()
        {
            Boolean                           result = object.ReferenceEquals( m_exitCondition, null ) || m_exitCondition.Check() == false;
            return result;
        }

        /// <summary>
        /// The base version always returns true. It registers with the Actor before setting
        /// m_isRunning, so the CurrentCategories setter only re-registers the action while a run is
        /// active.
        /// </summary>
        public virtual Boolean                  Begin()
        {
            this.Actor.AddRunningAction( this );

            m_isRunning = true;

            if( m_postStimulii == true )
            {
                this.Actor.PostStimulus( new StimulusAction( this, ActionEvent.Begin ) );
            }

            if( m_onBegin != null )
            {
                m_onBegin( this );
            }

            if( m_ignoreAnimationEffects == false )
            {
                // Requires ActorController and its Model; the handler stays subscribed until
                // Complete removes it.
                AnimatorEvents                    animatorEvents = AnimatorEvents.Get( ActorController.Model.AnimatorProxy );
                animatorEvents.OnAnimationEvent += OnAnimationEvent;
            }

            // Both timestamps get the same Time.time, so a freshly begun action has equal begin
            // and process times.
            m_lastBeginTime   = Time.time;
            m_lastProcessTime = Time.time;

            return true;
        }

        /// <summary>
        /// The base version only stamps the process time and reports true.
        /// </summary>
        public virtual Boolean                  Process()
        {
            m_lastProcessTime = Time.time;

            return true;
        }

        /// <summary>
        /// Teardown order: soft stimulus, effect stops, timestamps, unregistering, clearing state,
        /// restoring categories, then the stimulus and callback.
        /// </summary>
        public virtual void                     Complete()
        {
            if( String.IsNullOrEmpty( m_postSoftStimulus ) == false )
            {
                this.Actor.PostSoftStimulus( m_postSoftStimulus, 0f );
            }

            // Finish playing effects

            if( m_ignoreAnimationEffects == false )
            {
                Controller controller= this.m_actorController;

                AnimatorEvents animatorEvents       = AnimatorEvents.Get( controller.Model.AnimatorProxy );
                animatorEvents.OnAnimationEvent    -= OnAnimationEvent;

                // Each tracked effect is stopped by appending "_stop" to its tag, for example
                // "burn" becomes "burn_stop"; entries whose effect set resolves to null are
                // skipped.
                for( int i = 0; i < m_startedEffects.size; ++i )
                {
                    TriggeredEffect triggeredEffect = m_startedEffects[i];
                    EffectSet effectSet             = EffectUtils.GetEffectSet( controller, triggeredEffect.EffectSetSource );
                    if( effectSet != null )
                    {
                        effectSet.Trigger( triggeredEffect.Event + "_stop", controller.Model, null, EffectController.EffectChannel.None );
                    }
                }

                // Clearing the list means the next run starts with no tracked effects; this only
                // happens when animation effects are not ignored.
                m_startedEffects.Clear();
            }

            m_lastProcessTime   = Time.time;
            m_lastCompleteTime  = Time.time;
            // Unregistering comes before m_isRunning is cleared, and the category reset comes
            // after, so the setter leaves the Actor untouched.
            this.Actor.RemoveRunningAction( this );
            m_isRunning         = false;
            m_interrupted       = false;
            this.CurrentCategories = Categories;

            // The stimulus and callback run after the state is reset, so listeners see IsRunning
            // as false and Interrupted as false.
            if( m_postStimulii == true )
            {
                this.Actor.PostStimulus( new StimulusAction( this, ActionEvent.Complete ) );
            }

            if( m_onComplete != null )
            {
                m_onComplete( this );
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Posts regardless of the m_postStimulii setting.
        /// </summary>
        protected void PostCustomStimulus()
        {
            this.Actor.PostStimulus( new StimulusAction( this, ActionEvent.Custom ) );
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Only sets the flag; Complete is what clears it.
        /// </summary>
        private void            Interrupt()
        {
            m_interrupted = true;
        }
                     
        /// <summary>
        /// Returns false when the running action keeps its slot. It holds the slot with a smaller
        /// priority number, or with an equal number when this action lacks interruptSelf.
        /// </summary>
        private Boolean         EvaluateAgainstOtherAction( Action a_runningAction )
        {
            Int32                   priority = a_runningAction.m_priority;

            if( priority <  m_priority ||
               (priority == m_priority &&
                m_interruptSelf == false ) )
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        /// <summary>
        /// A missing entry condition counts as satisfied.
        /// </summary>
        private Boolean         CheckEntryConditions()
        {
            Boolean                 result = ( object.ReferenceEquals( m_entryCondition, null ) || m_entryCondition.Check() );
            return result;
        }

        /// <summary>
        /// Handles only animation events whose string parameter begins with "effect_". That string
        /// selects the registry entry, and intParameter is cast to the EffectSetSource that picks
        /// the effect set.
        /// </summary>
        private void            OnAnimationEvent( AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent )
        {
            String                  animationEventStringParameter   = a_animationEvent.stringParameter;

            if( animationEventStringParameter.StartsWith( "effect_" ) )
            {
                EffectEventInfo         effectEvent             = EffectEventRegistry.Get( animationEventStringParameter );
                EffectSetSource         effectSetSource         = (EffectSetSource)a_animationEvent.intParameter;
                Controller              controller              = this.m_actorController;
                EffectSet               effectSet               = EffectUtils.GetEffectSet( controller, effectSetSource );

                if( effectSet != null )
                {
                    // The event's effect fires before tracking is decided, so stop events trigger
                    // their own effect too; if the effect set is null, nothing fires and nothing
                    // is tracked.
                    effectSet.Trigger( effectEvent.Name, controller.Model, null, EffectController.EffectChannel.None );

                    Boolean                 triggerStart            = false;

                    switch( effectEvent.Type )
                    {
                    case EffectEventType.Default:
                        // For a Default event, a nonzero float parameter marks it as started, for
                        // example 1 is tracked and 0 fires once.
                        triggerStart        = ( a_animationEvent.floatParameter != 0f );
                        break;
                    case EffectEventType.Start:
                        triggerStart        = true;
                        break;
                    // Removes every entry carrying this tag; iterating backward keeps RemoveAt
                    // from skipping the element that shifts into the removed index.
                    case EffectEventType.Stop:
                        triggerStart        = false;
                        String                  tag      = effectEvent.Tag;
                        BetterList<TriggeredEffect> list = m_startedEffects;
                        for( int i = list.size - 1; i >= 0; --i )
                        {
                            if( list[i].Event == tag )
                            {
                                list.RemoveAt( i );
                            }
                        }
                        break;

                    default:
                        // Any other event type throws, and the exception propagates out of the
                        // animator event callback.
                        throw new NotSupportedException();
                    }

                    if( triggerStart == true )
                    {
                        // Entries are recorded by Tag, which is the value Stop events match and
                        // Complete appends "_stop" to.
                        m_startedEffects.Add( new TriggeredEffect() { Event = effectEvent.Tag, EffectSetSource = effectSetSource } );
                    }
                }
            }
        }
        #endregion

    }
}
