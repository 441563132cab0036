using System.Collections.Generic;
using UnityEngine;
using Fentera;

public class ActionSelfSkeletonJack : Fentera.Action, IActionCondition
{
  [SerializeField] int m_hits = 3;
  [SerializeField] string m_animation = "Jack";
  [SerializeField] string m_animationOut = "JackEnd";
  [SerializeField] string m_animationVariable = "Jack";
  [SerializeField] float m_reanimateDuration = 5.0f;
  [SerializeField] float m_reanimateHitOffset = 0.5f;
  [SerializeField] AnimationCurve m_reanimateCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
  [SerializeField] float m_cooldown;

  float? m_reanimateTime;
  float m_nextAvailableTime;
  int m_hitCount;
  List<ActionDead> m_targetActions = new List<ActionDead>();
  List<ActionDead> m_targetActionsQuery = new List<ActionDead>();

  AIController Controller { get { return Actor.GetComponent<AIController>(); } }
  AnimatorProxy Animator { get { return Controller.Animator; } }
  Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }
  bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }
  float Cooldown { get { return m_cooldown*Controller.CooldownMultiplier; } }

  public override bool Begin()
  {
    if(!base.Begin())
      return false;

    m_targetActions.AddRange(m_targetActionsQuery);

    m_nextAvailableTime = Time.time + Cooldown;

    var animator = Animator;

    if (animator != null)
    {
      animator.Trigger(m_animation);

#if !TURBO
      animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
      animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);
      animator.SetFloat(UnityEngine.Animator.StringToHash(m_animationVariable), 0.0f);
#endif // !TURBO
    }

    var controller = Controller;

    controller.ForceBlock += 1;
    controller.OnHitBy += OnHitBy;

    var effectSet = controller.EffectSet;
    var model = controller.Model;

    for (int i = 0; i < m_hits; ++i)
      effectSet.Trigger("jack" + (i + 1) + "_start", model);

    return true;
  }

  public override bool Process()
  {
    if(!base.Process())
      return false;

    if (m_reanimateTime.HasValue)
    {
      var progress = Mathf.Clamp01((Time.time-m_reanimateTime.Value)/m_reanimateDuration);

#if !TURBO
      Animator.SetFloat(UnityEngine.Animator.StringToHash(m_animationVariable), progress);
#endif // !TURBO

      ProcessReanimate(progress);

      if (progress == 1.0f)
      {
        m_reanimateTime = null;
        CompleteReanimate();
      }
    }

    return true;
  }

  public override void Complete()
  {
    var animator = Animator;

    if (animator != null)
    {
      animator.SetStateExitedDelegate(m_animation, null);
      animator.SetStateExitedDelegate(m_animationOut, null);
      animator.ResetTrigger(m_animation);
    }

    if (m_reanimateTime.HasValue)
    {
      CancelReanimate();
      m_reanimateTime = null;
    }

    var controller = Controller;

    if (m_hitCount < Mathf.Max(m_hits - 1, 1))
      controller.ForceBlock -= 1;
    controller.OnHitBy -= OnHitBy;

    var effectSet = controller.EffectSet;
    var model = controller.Model;

    for (int i = m_hitCount; i < m_hits; ++i)
      effectSet.Trigger("jack" + (i + 1) + "_stop", model);

    m_targetActions.Clear();
    m_hitCount = 0;

    base.Complete();
  }

  void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    m_reanimateTime = Time.time;
    BeginReanimate();
  }

  void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
  {
    Complete();
  }

  void OnHitBy(Hit a_hit)
  {
    if (a_hit.Effect.Container != null && (a_hit.Effect.Container.Category & (CombatCategory.Melee | CombatCategory.Ranged | CombatCategory.Ability)) != 0)
    {
      var controller = Controller;

      if (++m_hitCount == Mathf.Max(m_hits - 1, 1))
        controller.ForceBlock -= 1;

      if (m_reanimateTime.HasValue)
        m_reanimateTime += m_reanimateHitOffset;

      var effectSet = controller.EffectSet;
      var model = controller.Model;

      effectSet.Trigger("jack" + m_hitCount + "_stop", model);
    }
  }

  void BeginReanimate()
  {
    for (int i = 0; i < m_targetActions.Count; ++i)
    {
      var action = m_targetActions[i];

      if (action.IsRunning)
        action.BeginManualReanimate();
    }
  }

  void ProcessReanimate(float a_progress)
  {
    a_progress = Mathf.Clamp01(m_reanimateCurve.Evaluate(a_progress));

    for (int i = 0; i < m_targetActions.Count; ++i)
    {
      var action = m_targetActions[i];

      if (action.IsRunning)
        action.ProcessManualReanimate(a_progress);
    }
  }

  void CompleteReanimate()
  {
    for (int i = 0; i < m_targetActions.Count; ++i)
    {
      var action = m_targetActions[i];

      if (action.IsRunning)
        action.CompleteManualReanimate();
    }
  }

  void CancelReanimate()
  {
    for (int i = 0; i < m_targetActions.Count; ++i)
    {
      var action = m_targetActions[i];

      if (action.IsRunning)
        action.CancelManualReanimate();
    }
  }

  void UpdateTargetActionsQuery()
  {
    m_targetActionsQuery.Clear();

    var targetable = Targetable;
    var targetables = targetable.EnumerateAll(targetable.Team);

    for (int i = 0; i < targetables.size; ++i)
    {
      var target = targetables[i];

      var controller = target.GetComponent<AIController>();

      if (controller == null || controller.CreatureType != CreatureType.Norse || controller.Power < 0)
        continue;

      var actor = target.GetComponent<Actor>();

      if (actor == null)
        continue;

      var action = actor.GetRunningAction<ActionDead>();

      if (action != null && action.IsRagdollActive)
        m_targetActionsQuery.Add(action);
    }
  }

  #region IActionCondition

  public int CheckCost { get { return 50; } }

  public bool Check()
  {
    if (IsCoolingDown)
      return false;

    UpdateTargetActionsQuery();

    if (m_targetActionsQuery.Count == 0)
      return false;

    return true;
  }

  #endregion // IActionCondition
}
