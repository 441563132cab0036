/*
 * Runs a goblin's snare attack as an animation-driven action. Begin starts the leap animation and
 * hooks state exits, root motion and animation events. It also turns off the goblin's obstacle
 * avoidance, makes it ignore hits and hides it. Animation events decide the outcome on "hit": the
 * goblin snares the player, bounces off, or misses. Process keeps the goblin aimed at, scaled
 * toward or pinned to the target each frame, and ends the snare once the target is no longer
 * snared. Complete undoes every change, and it also runs when the miss or out states exit.
 * m_hitTime and m_snareTime record the stage reached and pick the effect set CombatEffects
 * returns, while the target's GoblinSnare count rises on a snare and falls in ClearTarget.
 */
using System.Linq;
using Fentera;
using Fentera.Cameras;
using UnityEngine;
using UnityEngine.AI;

public class ActionSnareGoblin : Action, IActionCondition, ICombatEffectContainer
{
   #region Serialized

   [SerializeField]
   protected CombatSource m_combatSource;
   [SerializeField]
   private string m_animation = "SnareIn";
   [SerializeField]
   private Transform m_hitEffects;
   [SerializeField]
   private Transform m_altHitEffects;
   [SerializeField]
   private Transform m_snareEffects;
   [SerializeField]
   private Transform m_selfCompleteEffects;
   [SerializeField]
   private string m_animationHit = "SnareHit";
   [SerializeField]
   private string m_animationMiss = "SnareMiss";
   [SerializeField]
   private string m_animationOut = "SnareOut";
   [SerializeField]
   private string m_animationTag = "Snare";
   [SerializeField]
   private float m_idealDistance = 4.0f;
   [SerializeField]
   private float m_maximumMoveScale = 1.2f;
   [SerializeField]
   private float m_moveScaleLerp = 0.3f;
   [SerializeField]
   private float m_trackingSpeed = 90.0f;
   [SerializeField]
   private float m_maxAngle = 30.0f;
   [SerializeField]
   private float m_parryOffset = 0.0f;
   [SerializeField]
   private int m_snareLimit = 1;
   [SerializeField]
   private float m_targetSnareOffset = 0.0f;
   [SerializeField]
   private Vector2 m_gnomeSnareEvaluateTime = new Vector2(2.0f, 4.0f);
   [SerializeField]
   private float m_snareLookBackTime = 1.5f;

   /// <summary>
   /// If true, the goblin will not evaluate whether or not to snare via Check() every frame. Instead,
   /// Check() will return false up to some random number of evaluations between gnomeSnareEvaluateTime.x/y.
   /// </summary>
   [SerializeField]
   private bool m_gnomeSnare;
   /// <summary>
   /// A list of attachment node names used for snare animation. There is one for each location we can attach to a character.
   /// Should goblins subsequently do more damage, we should add more nodes and a corresponding animation for the new loc.
   /// </summary>
   [SerializeField]
   private string[] m_targetAttachNodes;
   [SerializeField]
   private string m_moverAttachNode;

   #endregion
   #region Implementation

   /// <summary>
   /// Built once in Start, so the same instance is added and removed when the parry window opens
   /// and closes.
   /// </summary>
   private PlayerController.WarningIndicator m_warningIndicator;
   private Targetable m_target;
   private Controller m_targetController;
   private Quaternion m_targetRotation;
   private Quaternion m_moverRotation;
   private Vector3 m_startingPosition;
   private ObstacleAvoidanceType m_obstacleAvoidanceType;
   private int m_obstacleAvoidancePriority;
   /// <summary>
   /// How many IgnoreHits this action added to its controller; it is zeroed whenever released so a
   /// later Complete subtracts nothing twice.
   /// </summary>
   private int m_ignoreHits;
   /// <summary>
   /// This goblin's slot among goblins snaring the same target, taken from GoblinSnare before it is
   /// incremented, so the first goblin gets 0.
   /// </summary>
   private int m_snareIndex;
   /// <summary>
   /// Multiplier on root-motion deltas in OnDeltaMove; it is the flat distance to the target over
   /// m_idealDistance, capped at m_maximumMoveScale.
   /// </summary>
   private float m_moveScale;
   /// <summary>
   /// Set when a snare hit lands on the player; cleared when the snare ends.
   /// </summary>
   private float? m_hitTime;
   /// <summary>
   /// Set when the hit animation state exits and the goblin attaches; while set, Process mirrors
   /// the target's snare animation.
   /// </summary>
   private float? m_snareTime;
   /// <summary>
   /// Time the parry window opened, or null while it is closed; Process compares dodge start times
   /// against it.
   /// </summary>
   private float? m_parryTime;
   private float m_nextGnomeSnareEvaluateTime;
   private bool m_hasLeaped;
   private bool m_hasHit;
   private bool m_attached;
   private bool m_useSelfCompleteEffects;
   private bool m_hasDoneSelfComplete;
   /// <summary>
   /// True only if this action hid the Targetable itself, so unhiding never reveals a goblin that
   /// was already hidden.
   /// </summary>
   private bool m_hidden;

   private CombatEffect[] m_cachedHitCombatEffects = null;
   private CombatEffect[] m_cachedAltHitCombatEffects = null;
   private CombatEffect[] m_cachedSnareCombatEffects = null;
   private CombatEffect[] m_cachedSelfCompleteCombatEffects = null;

   /// <summary>
   /// Looked up with GetComponent on each access, as are the Targetable and NavMeshAgent properties
   /// below.
   /// </summary>
   private AIController Controller
   {
      get
      {
         return Actor.GetComponent<AIController>();
      }
   }

   private AnimatorProxy Animator
   {
      get
      {
         return Controller.Animator;
      }
   }

   private Targetable Targetable
   {
      get
      {
         return Controller.GetComponent<Targetable>();
      }
   }

   private NavMeshAgent NavMeshAgent
   {
      get
      {
         return Actor.GetComponent<NavMeshAgent>();
      }
   }

   protected override void Start()
   {
      base.Start();

      // The indicator is shown to the player only while the parry window is open.
      m_warningIndicator = new PlayerController.WarningIndicator(PlayerController.WarningIndicator.WarningLevel.Warning,
          0, "ranged_uncounterable_start", "ranged_uncounterable_stop");
   }

   public override bool Begin()
   {
      if (!base.Begin())
      {
         return false;
      }

      // The target is captured once here; Process and OnHit later null it through ClearTarget to
      // abort the snare.
      m_target = Controller.Target;
      m_targetController = m_target.GetComponent<Controller>();
      var animator = Animator;
      animator.Trigger(m_animation);

      // Miss and out exits call Complete, while the hit exit moves the action into the attached
      // snare stage.
      animator.SetStateExitedDelegate(m_animationHit, OnAnimationHitExit);
      animator.SetStateExitedDelegate(m_animationMiss, OnAnimationMissExit);
      animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);

      var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
      if (animatorMove != null)
      {
         animatorMove.OnMove += OnDeltaMove;
      }

      var animatorEvents = AnimatorEvents.Get(animator);
      animatorEvents.OnAnimationEvent += OnAnimationEvent;

      m_startingPosition = ActorTransform.position;

      // Flat distance only. With ideal 4 and max 1.2, a target 6 away gives 1.5, which is capped
      // to 1.2, and a target 2 away halves root motion to 0.5.
      var distance = m_target.transform.position - m_startingPosition;
      distance.y = 0.0f;
      m_moveScale = Mathf.Min(distance.magnitude / m_idealDistance, m_maximumMoveScale);

      var navMeshAgent = NavMeshAgent;
      m_obstacleAvoidanceType = navMeshAgent.obstacleAvoidanceType;
      m_obstacleAvoidancePriority = navMeshAgent.avoidancePriority;
      // The old avoidance settings are saved above and restored in Complete.
      navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
      navMeshAgent.avoidancePriority = 99;

      m_ignoreHits = 1;
      Controller.IgnoreHits += m_ignoreHits;

      // Hidden only if not already hidden, so Complete restores just what this action changed.
      if (!Targetable.Hidden)
      {
         Targetable.Hidden = m_hidden = true;
      }

      return true;
   }

   public override bool Process()
   {
      if (!base.Process())
      {
         return false;
      }

      // Each frame moves the scale 30% of the way back to 1 at the default lerp, so 1.2 becomes
      // 1.14 and then 1.098.
      if (m_target == null)
      {
         // Target can be null if the leap ended the action.
         m_moveScale = Mathf.Lerp(m_moveScale, 1.0f, m_moveScaleLerp);

         return true;
      }

      // After the leap, if the target starts a dodge at or after the parry window opened, the
      // target is dropped. OnHit then finds no controller and plays the miss animation.
      if (m_hasLeaped && m_parryTime.HasValue)
      {
         var targetActor = m_target.GetComponent<Actor>();
         if (targetActor != null)
         {
            var dodgeAction = targetActor.GetRunningAction<IActionDodge>() as Action;
            if (dodgeAction != null && dodgeAction.LastBeginTime >= m_parryTime.Value)
            {
               ClearTarget();

               return true;
            }
         }
      }

      // Turns toward the target at most m_trackingSpeed degrees per second (90 by default) until
      // the hit. A direction that normalizes to zero, with the target straight above or below,
      // keeps the current rotation.
      if (!m_hasHit)
      {
         var actorTransform = ActorTransform;
         var targetDirection = m_target.transform.position - actorTransform.position;
         targetDirection.y = 0.0f;
         targetDirection.Normalize();
         var targetRotation = targetDirection.sqrMagnitude > 0.1f ? Quaternion.LookRotation(targetDirection) : actorTransform.rotation;
         actorTransform.rotation = Quaternion.RotateTowards(actorTransform.rotation, targetRotation, m_trackingSpeed * Time.deltaTime);
      }

      // While attached, the goblin is pinned to the target's position. Later goblins are turned by
      // 135 degrees per index around the target, so index 1 faces 135 and index 2 faces 270.
      if (m_attached)
      {
         ActorTransform.position = m_target.transform.position;
         if (m_snareIndex > 0)
         {
            ActorTransform.rotation = m_target.transform.rotation * Quaternion.Euler(0, 135 * m_snareIndex, 0);
         }
      }

      if (m_hitTime.HasValue)
      {
         // Maintain our rotation during the bind killstreak animation.
         if (m_snareIndex == 0)
         {
            m_target.transform.rotation = m_targetRotation;
         }
      }
      else
      {
         // Before a snare lands, the move scale keeps following the target's current distance, so
         // the leap's root motion stretches or shrinks to reach it.
         var distance = m_target.transform.position - m_startingPosition;
         distance.y = 0.0f;
         m_moveScale = Mathf.Min(distance.magnitude / m_idealDistance, m_maximumMoveScale);
      }

      if (m_snareTime.HasValue)
      {
         // Match our wriggle idle frame to the target's.
         var animator = Animator.Animator;
         // Reads from the target's animator so the goblin's snare pose stays in step with the
         // snared character.
         var targetAnimator = m_targetController.Animator.Animator;
         var wiggleDir = targetAnimator.GetFloat("SnareWiggleDir");
         animator.SetFloat("SnareWiggleDir", wiggleDir);

         // While in the snare. Wait for the state to exit.
         float snareNormalizedTime = 0.0f;
         var stateInfo = targetAnimator.GetCurrentAnimatorStateInfo(0);
         if (stateInfo.IsName("Snare"))
         {
            snareNormalizedTime = stateInfo.normalizedTime;
         }
         else if (targetAnimator.IsInTransition(0))
         {
            var nextStateInfo = targetAnimator.GetNextAnimatorStateInfo(0);
            if (nextStateInfo.IsName("Snare"))
            {
               snareNormalizedTime = nextStateInfo.normalizedTime;
            }
         }

         animator.Play("Snare", 0, snareNormalizedTime);

         // Once the target is no longer snared, this undoes the snare here and triggers the out
         // animation, whose state exit then calls Complete.
         if (!m_targetController.IsSnared(0.0f))
         {
            Animator.Trigger(m_animationOut);
            ClearTarget();
            ClearAttach();
            if (m_hidden)
            {
               Targetable.Hidden = m_hidden = false;
            }

            Controller.IgnoreHits -= m_ignoreHits;
            m_ignoreHits = 0;

            m_moveScale = 1.0f;
            // Clearing both times returns CombatEffects to the alt-hit set.
            m_hitTime = m_snareTime = null;
         }
      }

      return true;
   }

   public override void Complete()
   {
      // Runs self-complete effects unless a "self_complete" event already ran them, then re-arms
      // the guard for the next Begin.
      OnSelfComplete();
      m_hasDoneSelfComplete = false;

      var animator = Animator;
      animator.SetStateExitedDelegate(m_animationHit, null);
      animator.SetStateExitedDelegate(m_animationMiss, null);
      animator.SetStateExitedDelegate(m_animationOut, null);

      animator.ResetTrigger(m_animation);
      animator.ResetTrigger(m_animationHit);
      animator.ResetTrigger(m_animationMiss);
      animator.ResetTrigger(m_animationOut);

      if (animator != null && animator.Animator != null)
      {
         var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
         if (animatorMove != null)
         {
            animatorMove.OnMove -= OnDeltaMove;
         }

         var animatorEvents = AnimatorEvents.Get(animator);
         animatorEvents.OnAnimationEvent -= OnAnimationEvent;
      }

      var navMeshAgent = NavMeshAgent;
      navMeshAgent.obstacleAvoidanceType = m_obstacleAvoidanceType;
      navMeshAgent.avoidancePriority = m_obstacleAvoidancePriority;

      if (m_hidden)
      {
         Targetable.Hidden = m_hidden = false;
      }

      Controller.IgnoreHits -= m_ignoreHits;
      m_ignoreHits = 0;

      // Closes any parry window left open and shows any weapon attachments hidden by events, since
      // events may be skipped when the action ends early.
      OnParryWindowClose();
      OnShowAttachments();
      // ClearTarget gives back the target's GoblinSnare slot only if a snare hit was recorded in
      // m_hitTime.
      ClearTarget();
      ClearAttach();
      m_hitTime = m_snareTime = null;

      m_hasHit = false;

      base.Complete();
   }

   private void OnAnimationHitExit(AnimatorStateInfo? a_stateInfo)
   {
      // m_snareTime is set before the combat effect is applied so CombatEffects returns the snare
      // set.
      m_snareTime = Time.time;

      OnAttach();
      CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
   }

   private void OnAnimationMissExit(AnimatorStateInfo? a_stateInfo)
   {
      Complete();
   }

   private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
   {
      Complete();
   }

   /// <summary>
   /// Root-motion position is scaled by m_moveScale so the leap covers the real distance; rotation
   /// is applied unscaled.
   /// </summary>
   private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
   {
      var actorTransform = ActorTransform;
      actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition * m_moveScale, actorTransform.rotation * a_deltaRotation);
   }

   private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
   {
      // Filter out events from other states.
      if (!a_animatorEvents.IsEventFromState(m_animationTag, a_animationEvent))
      {
         return;
      }

      switch (a_animationEvent.stringParameter)
      {
         case "leap":
            OnLeap();
            break;

         case "hit":
            OnHit();
            break;

         case "attach":
            OnAttach();
            break;

         case "parry_open":
            OnParryWindowOpen();
            break;

         case "parry_close":
            OnParryWindowClose();
            break;

         case "show_attachments":
            OnShowAttachments();
            break;

         case "hide_attachments":
            OnHideAttachments();
            break;

         case "self_complete":
            OnSelfComplete();
            break;
      }
   }

   private void OnLeap()
   {
      m_hasLeaped = true;
   }

   private void OnHit()
   {
      // A second "hit" event in the same run is ignored.
      if (m_hasHit)
      {
         return;
      }

      m_hasHit = true;

      var actorTransform = ActorTransform;

      // Compared against the squared 3D distance from the start position. With defaults the limit
      // is 4 × 1.2 = 4.8, so beyond 4.8 units, or more than m_maxAngle off the goblin's facing,
      // the target is dropped and the miss branch runs.
      var sqrDistanceThreshold = m_idealDistance * m_maximumMoveScale;
      sqrDistanceThreshold *= sqrDistanceThreshold;

      if (m_target != null)
      {
         var sqrDistance = (m_target.transform.position - m_startingPosition).sqrMagnitude;
         if (sqrDistance > sqrDistanceThreshold)
         {
            ClearTarget();
         }
         else
         {
            var targetDirection = m_target.transform.position - actorTransform.position;
            targetDirection.y = 0.0f;
            targetDirection.Normalize();
            if (Vector3.Angle(targetDirection, actorTransform.forward) > m_maxAngle)
            {
               ClearTarget();
            }
         }
      }

      // The target controller is null here if the target was dropped above or by a dodge.
      if (m_targetController != null)
      {
         var isPlayerTarget = m_targetController == PlayerController.Instance;

         // Allow the goblin to bounce off the player if they just stopped being snared to give plenty of time for the player to get away. (TP/part-418)
         bool justSnared = !m_targetController.IsSnared(0.0f) && m_targetController.IsSnared(-m_snareLookBackTime);

         // Only the player can be snared, and only while below the snare limit, not ignoring hits
         // and not just released.
         if (isPlayerTarget && m_targetController.GoblinSnare < m_snareLimit && m_targetController.IgnoreHits == 0 && !justSnared)
         {
            // m_hitTime is set before Apply so CombatEffects returns the hit set.
            m_hitTime = Time.time;
            // Saved so Process can hold the first snarer's target at this rotation during the hit
            // animation.
            m_targetRotation = ActorTransform.rotation;
            CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
            m_snareIndex = m_targetController.GoblinSnare++;

            if (m_snareIndex == 0)
            {
               // DT-131 Adjust the snare node up a bit to look better on the actor.
               // Only do this for the first snare to avoid compounding the adjustment.
               var targetModel = m_targetController.Model;
               // A returned node equal to the model's own transform is treated as no node and left
               // alone. ClearTarget subtracts the same offset for index 0.
               var snareAttachTransform = targetModel.FindAttachNode("snare");
               if (snareAttachTransform != targetModel.transform)
               {
                  snareAttachTransform.localPosition += new Vector3(0.0f, m_targetSnareOffset, 0.0f);
               }
            }

            if (m_gnomeSnare)
            {
               // Written only in gnome mode, so the animator can pick a snare variant per slot.
               Animator.SetFloat(SnareIndexId, m_snareIndex);
            }
            Animator.Trigger(m_animationHit);
         }
         else
         {
            // Bounce branch: m_hitTime is still null, so the alt-hit effects apply, with no target
            // for the player and the actual target for others.
            CombatEffect.Apply(this, new CombatTarget(isPlayerTarget ? null : m_target), ActorTransform);

            // TP/1-1-5: redirecting the goblin to head to another targetable before it grabs the player
            if (m_targetController.IgnoreHits != 0)
            {
               m_targetController.Snare(this, 0.0f);
            }

            Animator.Trigger(m_animationOut);
            // No GoblinSnare decrement happens here, because m_hitTime is unset and nothing was
            // incremented.
            ClearTarget();
            if (m_hidden)
            {
               Targetable.Hidden = m_hidden = false;
            }

            Controller.IgnoreHits -= m_ignoreHits;
            m_ignoreHits = 0;
         }
      }
      else
      {
         // Miss branch for a dropped or dodged target; the miss state's exit ends the action.
         Animator.Trigger(m_animationMiss);
         if (m_hidden)
         {
            Targetable.Hidden = m_hidden = false;
         }

         Controller.IgnoreHits -= m_ignoreHits;
         m_ignoreHits = 0;
      }
   }

   /// <summary>
   /// Reached from the "attach" event and from the hit state exit. With a mover node set,
   /// UpdateAttach runs in the player's late update so the goblin follows the target's bone after
   /// the target has moved.
   /// </summary>
   private void OnAttach()
   {
      m_attached = true;
      if (!string.IsNullOrEmpty(m_moverAttachNode))
      {
         var moverAttachNode = Model.FindAttachNode(m_moverAttachNode);
         m_moverRotation = moverAttachNode.localRotation;
         var playerController = PlayerController.Instance;
         playerController.OnLateUpdate += UpdateAttach;
      }
   }

   private void OnParryWindowOpen()
   {
      if (m_parryTime.HasValue)
      {
         // Multiple activations per attack are ignored.
         return;
      }

      // Parry windows only open against the player.
      if (m_target != Player.Instance.PlayerController.Targetable)
      {
         return;
      }

      var model = Model;
      m_parryTime = Time.time;
      CombatUtils.StartRangedEffect(EffectSet, model, false);

      var playerController = PlayerController.Instance;
      playerController.AddWarningIndicator(m_warningIndicator);

      // Note: Assumes our parent is a CombatNode.
      var combatNode = model.gameObject.transform.parent.gameObject;

      // Prioritize our CameraTarget.
      var cameraTarget = combatNode.GetComponentInChildren<CameraTarget>();
      cameraTarget.Priority = 20.0f;

      // DT-131 Adjust the roughly estimated attach node up a bit to match visually.
      var parryTransform = model.FindAttachNode("parry");
      // Raised here and lowered by the same amount on close, so opens and closes must pair; the
      // m_parryTime guards keep them paired.
      if (parryTransform != model.transform)
      {
         parryTransform.localPosition += new Vector3(0.0f, m_parryOffset, 0.0f);
      }
   }

   private void OnParryWindowClose()
   {
      if (m_parryTime.HasValue)
      {
         var model = Model;
         m_parryTime = null;
         CombatUtils.StopRangedEffect(EffectSet, model, false);

         var playerController = PlayerController.Instance;
         playerController.RemoveWarningIndicator(m_warningIndicator);

         // Note: Assumes our parent is a CombatNode.
         var combatNode = model.gameObject.transform.parent.gameObject;

         // Deprioritize our CameraTarget.
         var cameraTarget = combatNode.GetComponentInChildren<CameraTarget>();
         cameraTarget.Priority = 1.0f;

         // DT-131 Adjust the roughly estimated attach node back down.
         var parryTransform = model.FindAttachNode("parry");
         if (parryTransform != model.transform)
         {
            parryTransform.localPosition -= new Vector3(0.0f, m_parryOffset, 0.0f);
         }
      }
   }

   private void OnShowAttachments()
   {
      ShowAttachments(true);
   }

   private void OnHideAttachments()
   {
      ShowAttachments(false);
   }

   /// <summary>
   /// Guarded so effects and the custom stimulus fire at most once per run, whether from the event
   /// or from Complete.
   /// </summary>
   private void OnSelfComplete()
   {
      if (m_hasDoneSelfComplete)
      {
         return;
      }

      m_hasDoneSelfComplete = true;

      if (m_selfCompleteEffects != null)
      {
         // The flag is on only during this Apply call, so CombatEffects returns the self-complete
         // set just for it.
         m_useSelfCompleteEffects = true;
         CombatEffect.Apply(this, new CombatTarget(Targetable), ActorTransform);
         m_useSelfCompleteEffects = false;
      }

      if (PostStimulii)
      {
         PostCustomStimulus();
      }
   }

   private void ShowAttachments(bool a_show)
   {
      ShowAttachment("sword", a_show);
      ShowAttachment("shield", a_show);
      ShowAttachment("bow", a_show);
   }

   private void ShowAttachment(string a_attachNodeName, bool a_show)
   {
      var model = Model;
      var attachTransform = model.FindAttachNode(a_attachNodeName);
      // Nodes not found, returned as null or as the model's own transform, are skipped.
      if (attachTransform != null && attachTransform != model.transform)
      {
         attachTransform.gameObject.SetActive(a_show);
      }
   }

   /// <summary>
   /// Decrements GoblinSnare only if this goblin incremented it, and undoes the first snarer's node
   /// offset.
   /// </summary>
   private void ClearTarget()
   {
      if (m_targetController != null && m_hitTime.HasValue)
      {
         if (m_snareIndex == 0)
         {
            // Undo the modification we made on snare.
            var targetModel = m_targetController.Model;
            var snareAttachTransform = targetModel.FindAttachNode("snare");
            if (snareAttachTransform != targetModel.transform)
            {
               snareAttachTransform.localPosition -= new Vector3(0.0f, m_targetSnareOffset, 0.0f);
            }
         }

         m_targetController.GoblinSnare--;
      }

      m_target = null;
      m_targetController = null;
   }

   private void ClearAttach()
   {
      if (m_attached)
      {
         if (!string.IsNullOrEmpty(m_moverAttachNode))
         {
            var moverAttachNode = Model.FindAttachNode(m_moverAttachNode);
            // Resets the mover node to its local origin and the rotation saved in OnAttach, and
            // stops following the target.
            moverAttachNode.localPosition = Vector3.zero;
            moverAttachNode.localRotation = m_moverRotation;
            var playerController = PlayerController.Instance;
            playerController.OnLateUpdate -= UpdateAttach;
         }

         m_attached = false;
      }
   }

   private void UpdateAttach(Controller a_controller)
   {
      if (!string.IsNullOrEmpty(m_moverAttachNode))
      {
         var moverAttachNode = Model.FindAttachNode(m_moverAttachNode);
         // m_targetAttachNodes needs an entry for each snare index this goblin can take.
         var targetAttachNode = m_targetController.Model.FindAttachNode(m_targetAttachNodes[m_snareIndex]);
         moverAttachNode.SetPositionAndRotation(targetAttachNode.position, targetAttachNode.rotation);
      }
   }

   #endregion
   #region IActionCondition implementation

   public int CheckCost => 1;

   /// <summary>
   /// Checks for a true null reference, not Unity's destroyed-object equality. Fails with no
   /// target, an unattackable target or one without a Controller, and otherwise passes while the
   /// target is below the snare limit.
   /// </summary>
   public bool Check()
   {
      var target = Controller.Target;
      if (ReferenceEquals(target, null))
      {
         return false;
      }
      else if (!Targetable.CanAttack(target))
      {
         return false;
      }

      var controller = target.GetComponent<Controller>();
      if (ReferenceEquals(controller, null))
      {
         return false;
      }

      if (m_gnomeSnare)
      {
         // If it's gnomes, don't attack every frame. Instead evaluate occasionally over time based on a random range.
         if (m_nextGnomeSnareEvaluateTime > Time.time)
         {
            return false;
         }

         // Gnome throttle: with the default range, a check at time 10 blocks further checks until
         // a random time between 12 and 14.
         m_nextGnomeSnareEvaluateTime = Time.time + UnityEngine.Random.Range(m_gnomeSnareEvaluateTime.x, m_gnomeSnareEvaluateTime.y);
      }

      return controller.GoblinSnare < m_snareLimit;
   }

   #endregion
   #region ICombatEffectContainer implementation

   public Targetable Source
   {
      get
      {
         return Actor.GetComponent<Targetable>();
      }
   }

   public Model Model
   {
      get
      {
         return Controller.Model;
      }
   }

   public EffectSet EffectSet
   {
      get
      {
         return Controller.EffectSet;
      }
   }


   public CombatSourceInfo CombatSourceInfo
   {
      get
      {
         return CombatUtils.GetCombatSourceInfo(Source, m_combatSource);
      }
   }

   CombatCategory ICombatEffectContainer.Category
   {
      get
      {
         return CombatCategory.HeavyMelee;
      }
   }

   public CombatStage Stage
   {
      get
      {
         return CombatStage.Start;
      }
   }

   public bool IsBlockable
   {
      get
      {
         return false;
      }
   }

   public bool IsInterceptable
   {
      get
      {
         return false;
      }
   }

   public bool IgnoreBlock
   {
      get
      {
         return false;
      }
   }

   /// <summary>
   /// Priority is self-complete, then snare, then hit, then alt hit. Each array is built once from
   /// the children of its transform, or left empty if the transform is unset.
   /// </summary>
   public CombatEffect[] CombatEffects
   {
      get
      {
         if (m_useSelfCompleteEffects)
         {
            // On-demand evaluation and caching.
            if (m_cachedSelfCompleteCombatEffects == null)
            {
               m_cachedSelfCompleteCombatEffects = m_selfCompleteEffects == null
                  ? new CombatEffect[0]
                  : ObjectUtils.GetChildren<CombatEffect>(m_selfCompleteEffects).ToArray();
            }

            return m_cachedSelfCompleteCombatEffects;
         }
         else if (m_snareTime.HasValue)
         {
            // On-demand evaluation and caching.
            if (m_cachedSnareCombatEffects == null)
            {
               m_cachedSnareCombatEffects = m_snareEffects == null
                  ? new CombatEffect[0]
                  : ObjectUtils.GetChildren<CombatEffect>(m_snareEffects).ToArray();
            }

            return m_cachedSnareCombatEffects;
         }
         else if (m_hitTime.HasValue)
         {
            // On-demand evaluation and caching.
            if (m_cachedHitCombatEffects == null)
            {
               m_cachedHitCombatEffects = m_hitEffects == null
                  ? new CombatEffect[0]
                  : ObjectUtils.GetChildren<CombatEffect>(m_hitEffects).ToArray();
            }

            return m_cachedHitCombatEffects;
         }
         else
         {
            // On-demand evaluation and caching.
            if (m_cachedAltHitCombatEffects == null)
            {
               m_cachedAltHitCombatEffects = m_altHitEffects == null
                  ? new CombatEffect[0]
                  : ObjectUtils.GetChildren<CombatEffect>(m_altHitEffects).ToArray();
            }

            return m_cachedAltHitCombatEffects;
         }
      }
   }

   #endregion
   #region Animator references

   /// <summary>
   /// Hashed once and used only for the gnome-mode snare index parameter.
   /// </summary>
   private static readonly int SnareIndexId = UnityEngine.Animator.StringToHash("SnareIndex");

   #endregion
}
