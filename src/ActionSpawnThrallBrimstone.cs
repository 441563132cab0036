/*
 * Applies a set of combat effects to the actor itself when it was spawned from a Brimstone-rarity
 * card. Begin sets the animator's "Brimstone" bool and subscribes to animation events. An
 * "apply_effects" event from the spawn action's showcase state applies the effects, and Complete
 * applies them too if that event never arrived, so they apply once per run. The class is also the
 * ICombatEffectContainer passed to CombatEffect.Apply, and it supplies the source, model and
 * effect list.
 */
using System.Linq;
using UnityEngine;

public class ActionSpawnThrallBrimstone : Fentera.Action, IActionCondition, ICombatEffectContainer
{
  private AIController Controller => Actor.GetComponent<AIController>();
  private AnimatorProxy Animator => Controller.Animator;
  private Targetable Targetable => Actor.GetComponent<Targetable>();
  private UnityEngine.AI.NavMeshAgent NavMeshAgent => Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
  private ActionSpawnAI RunningSpawnAction => Actor.GetRunningAction<ActionSpawnAI>();
  /// <summary>
  /// This is false if the AI component, its spawner or the spawner's card is missing. It is true
  /// only for a card of Brimstone rarity.
  /// </summary>
  private bool IsBrimstone
  {
    get
    {
      var ai = Controller.GetComponent<AI>();
      return ai != null &&
        ai.Spawner != null &&
        ai.Spawner.Card != null &&
        ai.Spawner.Card.Rarity == CardRarity.Brimstone;
    }
  }

  [SerializeField]
  private Transform m_effects;
  /// <summary>
  /// Keeps OnApplyEffects to a single apply per run. Complete clears it after its own call.
  /// </summary>
  private bool m_effectsApplied;
  private CombatEffect[] m_cachedCombatEffects;

  public override bool Begin()
  {
    if (base.Begin() == false)
      return false;

    var animator = Animator;
    animator.SetBool("Brimstone", true);

    var animatorEvents = AnimatorEvents.Get(Animator);
    animatorEvents.OnAnimationEvent += OnAnimationEvent;

    return true;
  }

  public override void Complete()
  {
    // This applies the effects if the animation event never fired. If the event already applied
    // them, the guard makes this call do nothing.
    OnApplyEffects();
    m_effectsApplied = false;

    var animatorEvents = AnimatorEvents.Get(Animator);
    animatorEvents.OnAnimationEvent -= OnAnimationEvent;

    base.Complete();
  }

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    // Check the current state since this is also used as an intro for a short duration in the main state
    if (a_animatorEvents.IsEventFromState(RunningSpawnAction.ShowCaseAnimation, a_animationEvent) == false)
      return;

    var functionName = a_animationEvent.stringParameter;
    switch (functionName)
    {
      case "apply_effects": OnApplyEffects(); break;
    }
  }

  private void OnApplyEffects()
  {
    if (m_effectsApplied == true)
      return;
    m_effectsApplied = true;

    // The target is the actor's own Targetable, so the effects land on the spawned creature
    // itself.
    CombatEffect.Apply(this, new CombatTarget(Targetable), ActorTransform);
  }

  public int CheckCost => 1;

  /// <summary>
  /// Unlike the showcase checks, this does not look at IsShowCase. It needs only a running spawn
  /// action and a Brimstone card.
  /// </summary>
  public bool Check()
  {
    // This should be an intro spawn action
    var runningAction = RunningSpawnAction;
    if (ReferenceEquals(runningAction, null))
      return false;

    if (IsBrimstone == false)
      return false;

    return true;
  }

  #region ICombatEffectContainer

  public Targetable Source => Targetable;

  public Model Model => Controller.Model;
  public EffectSet EffectSet => Controller.EffectSet;

  public CombatSourceInfo CombatSourceInfo => null;

  /// <summary>
  /// These are explicit interface implementations, so they are visible only through
  /// ICombatEffectContainer.
  /// </summary>
  CombatCategory ICombatEffectContainer.Category => CombatCategory.Spawner;
  CombatStage ICombatEffectContainer.Stage => CombatStage.Start;
  public bool IsBlockable => false;
  public bool IsInterceptable => false;
  public bool IgnoreBlock => false;
  public CombatEffect[] CombatEffects
  {
    get
    {
      // The list is built on first read from the CombatEffect children of m_effects, or of this
      // object when m_effects is unassigned. Children added later are not picked up.
      if (m_cachedCombatEffects == null)
        m_cachedCombatEffects = (m_effects ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
      return m_cachedCombatEffects;
    }
  }

  #endregion
}
