/*
 * Counts qualifying hits taken by an AI actor and becomes ready once the count reaches a
 * threshold. When ready, the actor may try to claim the attacker slot on its target, or fall back
 * to blocking or evading. Begin subscribes OnHitBy on the AIController, and OnHitBy adds weighted
 * hit values to a running total. Process checks resets and timeouts, then compares the total with
 * the threshold and calls SetReady, which rolls a per-activation percent and handles the attacker,
 * block and evade choice. Check and IsHit let other actions read the result, and Complete
 * unsubscribes.
 */
using System.Collections.Generic;
using Fentera;
using UnityEngine;

public class ActionHitByCount : Action, IActionCondition
{
  [SerializeField]
  private ConditionAND m_resetCondition;
  [SerializeField]
  private IntRange m_numHits;
  [SerializeField]
  private float m_instantlyActivateChance;
  [SerializeField]
  private ActionHitByCount.WeaponSetValue[] m_hitValues;
  [SerializeField]
  private string m_hitId;
  [SerializeField]
  private bool m_countBlocked;
  [SerializeField]
  private bool m_startCheckNextFrame;
  [SerializeField]
  private bool m_ignoreHitsOnConditionTrue;
  [SerializeField]
  private bool m_tryToBecomeAttacker;
  [SerializeField]
  private float m_blockTimeOut = 3f;
  [SerializeField]
  private float m_becomeAttackerChance = 1f;
  [SerializeField]
  private ActionHitByCount.WeaponSetValue[] m_attackChances;
  [SerializeField]
  private float m_evadeOverrideBlockChance = 0.5f;
  [SerializeField]
  private bool m_persistentlyAttempt;
  [SerializeField]
  private bool m_blockAsFallback;
  [SerializeField]
  private bool m_evadeAsFallback;
  [SerializeField]
  private string m_startEffect;
  [SerializeField]
  private string m_stopEffect;
  private bool m_ready;
  /// <summary>
  /// Set to the block window end on each ready transition and pushed forward by every accepted hit;
  /// CheckResetConditions ends a fallback block once Time.time passes it.
  /// </summary>
  private float? m_blockingEndTime;
  /// <summary>
  /// Frame of the last ready transition; -1 after a failed attacker attempt, so
  /// BlockingStartedThisFrame cannot match.
  /// </summary>
  private int m_blockedStartFrame;
  private int m_nextNumHits;
  /// <summary>
  /// Weighted hit total, kept as float and truncated to int when compared with m_nextNumHits.
  /// </summary>
  private float m_currentHits;
  private Hit? m_lastHitBy;
  /// <summary>
  /// Uniform 0..1 roll made once per ready transition; IsHit compares callers' percent against it,
  /// so every query during one activation gets the same answer.
  /// </summary>
  private float m_lastPercent;
  private bool m_becameAttacker;
  private AIController m_aiController;
  private string[] m_validHits;
  private string m_lastEffect;
  private float m_attackChance;
  private float m_nextBecomeAttackerChance;
  /// <summary>
  /// Chance that a hit taken while blocking turns the block into an attacker attempt; reset to 0 at
  /// each ready transition and raised by 0.1 per failed roll.
  /// </summary>
  private float m_attackFromBlockChance;
  private Protection m_protection;
  /// <summary>
  /// Blocking is held off until this time; block-breaking hits set it 5 seconds ahead.
  /// </summary>
  private float m_nextBlockAllowed;
  /// <summary>
  /// Readiness lapses 0.05 seconds after it began unless the actor is blocking as fallback;
  /// float.MaxValue until the first activation.
  /// </summary>
  private float m_timeOut;
  private bool m_evaded;

  public IntRange NumHits => m_numHits;

  public ActionHitByCount.WeaponSetValue[] HitValues
  {
    get
    {
      return m_hitValues;
    }
    set
    {
      m_hitValues = value;
    }
  }

  public ActionHitByCount.WeaponSetValue[] AttackChances
  {
    get
    {
      return m_attackChances;
    }
    set
    {
      m_attackChances = value;
    }
  }

  private Controller Controller => Actor.GetComponent<Controller>();

  /// <summary>
  /// True while ready and the activation's roll is at or below a_percent, so 0.3 passes in about
  /// 30% of activations; a given a_checkBecameAttacker must equal m_becameAttacker, and
  /// a_checkNotEvaded requires that no evade was chosen.
  /// </summary>
  public bool IsHit(float a_percent, bool? a_checkBecameAttacker, bool a_checkNotEvaded)
  {
    return m_ready && (double) m_lastPercent <= (double) a_percent && (!a_checkBecameAttacker.HasValue || a_checkBecameAttacker.GetValueOrDefault() == m_becameAttacker && a_checkBecameAttacker.HasValue) && (!a_checkNotEvaded || !m_evaded);
  }

  /// <summary>
  /// True only on the frame SetReady turned ready with a block rather than an attacker claim or
  /// evade, and with the roll at or below a_percent.
  /// </summary>
  public bool BlockingStartedThisFrame(float a_percent)
  {
    if (m_blockAsFallback && m_ready && !m_becameAttacker && Time.frameCount == m_blockedStartFrame && (double) m_lastPercent <= (double) a_percent)
      return !m_evaded;
    return false;
  }

  protected override void Start()
  {
    base.Start();
    m_validHits = m_hitId.Split(',');
    m_protection = Actor.GetComponent<Protection>();
    m_timeOut = float.MaxValue;
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    m_aiController = Controller as AIController;
    m_aiController.OnHitBy += new Controller.HitDelegate(OnHitBy);
    // Forced reset draws the first threshold from m_numHits without touching the IgnoreHits
    // counter, which has not been raised yet.
    SetReady(false, true);
    m_attackChance = m_becomeAttackerChance;
    // Attack chance is the first m_attackChances entry matching the player's current weapon
    // handedness, else m_becomeAttackerChance.
    for (int index = 0; index < m_attackChances.Length; ++index)
    {
      if (m_attackChances[index].handedness == Player.Instance.PlayerController.WeaponHandedness)
      {
        m_attackChance = m_attackChances[index].value;
        break;
      }
    }
    // Needed because the SetReady call above copied m_attackChance before it was recomputed.
    m_nextBecomeAttackerChance = m_attackChance;
    return true;
  }

  public override bool Process()
  {
    if (!base.Process())
      return false;
    // Reset wins over the timeout; zeroing the count makes the SetReady below drop readiness,
    // unless the threshold is 0.
    if (CheckResetConditions())
    {
      m_currentHits = 0.0f;
      m_evaded = false;
    }
    else if (m_ready && (!m_blockAsFallback || !m_aiController.Blocking) && (double) Time.time >= (double) m_timeOut)
      m_currentHits = (float) m_nextNumHits - 0.1f;
    SetReady((int) m_currentHits >= m_nextNumHits);
    return true;
  }

  public override void Complete()
  {
    AIController aiController = m_aiController;
    // Removal matches the delegate added in Begin because it is built from the same method and
    // target.
    aiController.OnHitBy = (Controller.HitDelegate) System.Delegate.Remove((System.Delegate) aiController.OnHitBy, (System.Delegate) new Controller.HitDelegate(OnHitBy));
    if (m_aiController.Targetable.Team == TeamType.Enemy)
      DoEffect(m_stopEffect);
    base.Complete();
  }

  private void SetReady(bool a_ready, bool a_force = false)
  {
    // The controller's IgnoreHits counter moves only on real transitions, up on ready and down on
    // unready, so it stays balanced; forced calls leave it alone.
    if (!a_force)
    {
      if (m_ready == a_ready)
        return;
      if (m_ignoreHitsOnConditionTrue)
      {
        if (a_ready)
          ++m_aiController.IgnoreHits;
        else
          --m_aiController.IgnoreHits;
      }
    }
    m_ready = a_ready;
    if (m_ready)
    {
      m_lastPercent = Random.Range(0.0f, 1f);
      m_blockingEndTime = new float?(Time.time + m_blockTimeOut);
      m_blockedStartFrame = Time.frameCount;
      m_attackFromBlockChance = 0.0f;
      if (m_tryToBecomeAttacker)
      {
        bool a_protectionActive = m_protection != (Object) null && m_protection.Health > 0;
        m_becameAttacker = TryToBecomeAttacker(a_protectionActive);
        // A failed claim under m_persistentlyAttempt or active protection cancels readiness but
        // leaves the count 0.1 below the threshold and skips the reset branch. A later hit adding
        // 1 turns 2.9 into 3.9, which truncates to 3, so Process retries. The decrement undoes the
        // increment made above.
        if (!m_becameAttacker && (m_persistentlyAttempt || a_protectionActive))
        {
          m_ready = false;
          if (!a_force && m_ignoreHitsOnConditionTrue)
            --m_aiController.IgnoreHits;
          m_blockedStartFrame = -1;
          m_currentHits = (float) m_nextNumHits - 0.1f;
        }
      }
    }
    else
    {
      // Leaving ready zeroes the count and draws a fresh threshold from m_numHits.
      this.m_blockingEndTime = new float?();
      m_currentHits = 0.0f;
      m_nextNumHits = m_numHits.Value;
      m_nextBecomeAttackerChance = m_attackChance;
    }
    m_evaded = false;
    if (m_blockAsFallback)
    {
      if (m_becameAttacker)
      {
        m_aiController.Blocking = false;
        DoEffect(m_stopEffect);
      }
      else
      {
        // Evade replaces the block while a block-breaker cooldown runs, or when this roll is
        // within m_evadeOverrideBlockChance; 0.5 gives evades on about half of transitions.
        float roll = Random.Range(0.0f, 1f);
        if (m_evadeAsFallback && ((double) Time.time < (double) m_nextBlockAllowed || (double) roll <= (double) m_evadeOverrideBlockChance))
        {
          m_evaded = true;
          m_aiController.Blocking = false;
          DoEffect(m_stopEffect);
        }
        else
        {
          // Blocking follows m_ready, so this branch both starts and ends the fallback block.
          m_aiController.Blocking = m_ready;
          if (m_aiController.Targetable.Team == TeamType.Enemy)
            DoEffect(!m_ready ? m_stopEffect : m_startEffect);
        }
      }
    }
    if (m_ready)
    {
      Actor.ForceEvaluate = true;
      m_timeOut = Time.time + 0.05f;
    }
    else
      m_becameAttacker = false;
  }

  private void DoEffect(string a_effect)
  {
    // Skips empty names and repeats of the last effect played, though repeats pass when start and
    // stop names are equal; the name is recorded before the EffectSet and Model checks.
    if (string.IsNullOrEmpty(a_effect) || m_lastEffect == a_effect && m_startEffect != m_stopEffect)
      return;
    m_lastEffect = a_effect;
    EffectSet effectSet = m_aiController.EffectSet;
    Model model = m_aiController.Model;
    if (!(effectSet != (Object) null) || !(model != (Object) null))
      return;
    effectSet.Trigger(a_effect, model);
  }

  private bool TryToBecomeAttacker(bool a_protectionActive)
  {
    // Fails early only when the roll exceeds the current attacker chance, no protection is up, and
    // either no block-break cooldown runs or evading is the fallback. For example, chance 0.4 with
    // roll 0.7 fails, but active protection skips this test.
    if ((double) m_lastPercent > (double) m_nextBecomeAttackerChance && !a_protectionActive && ((double) Time.time >= (double) m_nextBlockAllowed || m_evadeAsFallback))
      return false;
    if ((Object) m_aiController.Target != (Object) null)
    {
      AITarget aiTarget = m_aiController.Target.GetComponent<AITarget>();
      if ((Object) aiTarget != (Object) null)
      {
        // An existing melee attacker that is this controller returns true at once. Another one
        // blocks the claim if it has no Actor or runs a polite combat action; otherwise it is
        // replaced below.
        if ((Object) aiTarget.MeleeAttacker != (Object) null)
        {
          if ((Object) aiTarget.MeleeAttacker == (Object) m_aiController)
            return true;
          Actor attackerActor = aiTarget.MeleeAttacker.GetComponent<Actor>();
          if ((Object) attackerActor == (Object) null)
            return false;
          IActionAICombat runningAction = attackerActor.GetRunningAction<IActionAICombat>();
          if (runningAction != null && runningAction.IsPolite)
            return false;
        }
        // A different ranged attacker blocks the claim when its controller uses polite combat and
        // its actor runs an ActionRangedAI.
        if ((Object) aiTarget.RangedAttacker != (Object) null && (Object) aiTarget.RangedAttacker != (Object) m_aiController)
        {
          AIController rangedAttacker = aiTarget.RangedAttacker.GetComponent<AIController>();
          if (((Object) rangedAttacker == (Object) null || rangedAttacker.PoliteCombat) && (Object) rangedAttacker.GetComponent<Actor>().GetRunningAction<ActionRangedAI>() != (Object) null)
            return false;
        }
        // The claim takes the slot matching this controller's mode and clears the other slot.
        if (m_aiController.Mode == AIMode.Melee)
        {
          aiTarget.RangedAttacker = (AIController) null;
          aiTarget.MeleeAttacker = m_aiController;
        }
        else
        {
          aiTarget.MeleeAttacker = (AIController) null;
          aiTarget.RangedAttacker = m_aiController;
        }
        aiTarget.AntiBully = true;
        m_aiController.CanAttackTarget = true;
        return true;
      }
    }
    return false;
  }

  private void OnHitBy(Hit a_hit)
  {
    // Only hits from the current target count, and none while stunned.
    if (m_aiController.IsStunned())
      return;
    if ((Object) a_hit.Source != (Object) m_aiController.Target)
      return;
    if (!string.IsNullOrEmpty(m_hitId))
    {
      // A block-breaking hit starts a 5-second blocking cooldown and is not counted; a hit that
      // was a block breaker starts the cooldown but may still count.
      if (a_hit.BlockBreaker)
      {
        m_nextBlockAllowed = Time.time + 5f;
        return;
      }
      if (a_hit.HitWasBlockBreaker)
        m_nextBlockAllowed = Time.time + 5f;
      if ((Object) a_hit.Effect != (Object) null && a_hit.Effect.IgnoreForHitByCounter)
        return;
      bool valid = false;
      for (int index = 0; index < m_validHits.Length && !valid; ++index)
        valid = string.Compare(m_validHits[index], a_hit.Id) == 0;
      if (!valid)
        return;
    }
    // Actors on the Enemy team only count hits whose effect comes from a PlayerCombatAttack.
    if (m_aiController.Targetable.Team == TeamType.Enemy && !(a_hit.Effect.Container is PlayerCombatAttack))
      return;
    // Each accepted hit pushes the block end m_blockTimeOut seconds ahead, so steady hits keep a
    // fallback block up.
    m_blockingEndTime = new float?(Time.time + m_blockTimeOut);
    // While ready and not the attacker, each hit may turn the block into an attack, with chances
    // of 0, then 0.1, then 0.2. On success, readiness is cleared directly and the count stays at
    // or above the threshold. The next Process then calls SetReady(true), whose attacker chance of
    // 1 skips the early roll failure.
    if (IsHit(1f, new bool?(false), false))
    {
      if ((double) Random.Range(0.0f, 1f) < (double) m_attackFromBlockChance)
      {
        m_nextBecomeAttackerChance = 1f;
        m_ready = false;
      }
      else
        m_attackFromBlockChance += 0.1f;
    }
    if (a_hit.Blocked && !m_countBlocked)
      return;
    PlayerController playerController = Player.Instance.PlayerController;
    // Hit weight is the first m_hitValues entry for the player's weapon handedness, else 1, then
    // passed through CalculateHitByCountValue.
    float a_value = 1f;
    for (int index = 0; index < m_hitValues.Length; ++index)
    {
      if (m_hitValues[index].handedness == playerController.WeaponHandedness)
      {
        a_value = m_hitValues[index].value;
        break;
      }
    }
    float a_count = playerController.CalculateHitByCountValue(m_aiController, playerController.WeaponHandedness, a_value);
    m_lastHitBy = new Hit?(a_hit);
    m_currentHits += a_count;
    // Instant activation chance scales with the hit's count; 0.2 with a count of 1.5 gives 0.3.
    // Success jumps the count to the threshold.
    if ((double) Random.Range(0.0f, 1f) >= (double) m_instantlyActivateChance * (double) a_count)
      return;
    m_currentHits = (float) m_nextNumHits;
  }

  private bool CheckResetConditions()
  {
    // A fallback block ends once its window lapses; otherwise a null m_resetCondition reference
    // counts as met.
    if (m_ready && m_blockAsFallback)
    {
      float? blockingEndTime = m_blockingEndTime;
      if ((blockingEndTime.HasValue ? (double) Time.time > (double) blockingEndTime.GetValueOrDefault() ? 1 : 0 : 0) != 0)
        return true;
    }
    return object.ReferenceEquals((object) m_resetCondition, (object) null) || m_resetCondition.Check();
  }

  public Hit? LastHitBy => m_lastHitBy;

  public int CheckCost => 1;

  /// <summary>
  /// With m_startCheckNextFrame set, Check stays false on the frame readiness began.
  /// </summary>
  public bool Check() => m_ready && (!m_startCheckNextFrame || Time.frameCount > m_blockedStartFrame);

  /// <summary>
  /// Per-handedness value; lookups take the first entry whose handedness matches.
  /// </summary>
  [System.Serializable]
  public class WeaponSetValue
  {
    public Handedness handedness;
    public float value = 1f;
  }
}
