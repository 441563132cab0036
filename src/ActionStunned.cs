/*
 * Gives ActionDisabled its stun effect names and avoidance priority, and it delays finishing until
 * the hit-stun animation state exits. OnCompleting sets an exit delegate that calls Complete, and
 * Complete clears that delegate while completing.
 */
using UnityEngine;

public class ActionStunned : ActionDisabled
{
  public ActionStunned()
  {
  }

  [SerializeField]
  private string m_startEffect = "stunned_start";

  [SerializeField]
  private string m_stopEffect = "stunned_stop";

  [SerializeField]
  private string m_hitStunAnimation = "HitStun";

  [SerializeField]
  private int m_navAvoidancePriority;

  protected override string StartEffect => m_startEffect;

  protected override string StopEffect => m_stopEffect;

  protected override int NavAvoidancePriority => m_navAvoidancePriority;

  public override void Complete()
  {
    // Clearing the delegate keeps OnHitAnimationExit from calling Complete again.
    if (IsCompleting)
      Animator.SetStateExitedDelegate(m_hitStunAnimation, null);

    base.Complete();
  }

  protected override void OnCompleting()
  {
    base.OnCompleting();
    // Completion is deferred: Complete runs once the HitStun state exits.
    Animator.SetStateExitedDelegate(m_hitStunAnimation, OnHitAnimationExit);
  }

  private void OnHitAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    Complete();
  }
}
