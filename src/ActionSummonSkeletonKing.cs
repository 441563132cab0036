/*
 * Runs a summon ability for a boss actor. Begin starts the cooldown, plays the summon animation
 * and makes the actor ignore hits. Each "spawn" animation event raised from that animation's state
 * creates one AI at the next configured offset and puts it on the caster's team. When the
 * animation state exits, Complete removes the animator hooks, ends the hit immunity and resets the
 * offset index. Summoned AIs are tracked until their Destroyable reports destruction, and Check
 * refuses a new summon while any of them remain or the cooldown is running.
 */
using UnityEngine;

public class ActionSummonSkeletonKing : Fentera.Action, IActionCondition
{
    [SerializeField]
    private float m_cooldown;

    [SerializeField]
    private AIController m_aiPrefab;

    [SerializeField]
    private Vector3[] m_spawnOffsets;

    [SerializeField]
    private string m_animation = "KingSummon";
    
    private AIController Controller
    {
        get { return Actor.GetComponent<AIController>(); }
    }

    private AnimatorProxy Animator
    {
        get { return Controller.Animator; }
    }

    /// <summary>
    /// AIs spawned by this action that have not yet been destroyed; Check stays false while this
    /// list holds any.
    /// </summary>
    private System.Collections.Generic.List<AIController> m_ai = new System.Collections.Generic.List<AIController>();

    private Targetable Targetable
    {
        get
        {
            return Actor.GetComponent<Targetable>();
        }
    }

    private float m_nextAvailableTime;

    /// <summary>
    /// Index into m_spawnOffsets for the next spawn; Complete resets it to 0.
    /// </summary>
    private int m_spawnCount;

    private bool IsCoolingDown
    {
        get { return m_nextAvailableTime > Time.time; }
    }

    private float Cooldown
    {
        // Scaled by the controller: an m_cooldown of 10 seconds with a multiplier of 1.5 gives 15
        // seconds.
        get { return m_cooldown * (float)Controller.CooldownMultiplier; }
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The cooldown starts at Begin, not at completion, so the animation time counts toward it.
        m_nextAvailableTime = Time.time + Cooldown;
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            AnimatorEvents animEvents = AnimatorEvents.Get(animator);
            animEvents.OnAnimationEvent += OnAnimationEvent;
        }

        AIController controller = Controller;
        // Paired with the decrement in Complete, so each successful Begin must be followed by one
        // Complete or the counter stays raised.
        ++controller.IgnoreHits;

        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);
            AnimatorEvents animEvents = AnimatorEvents.Get(animator);
            animEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        AIController controller = Controller;
        --controller.IgnoreHits;

        m_spawnCount = 0;

        base.Complete();
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Ignores events raised by any other animator state.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
            return;
        }

        string eventType = a_animationEvent.stringParameter;
        switch (eventType)
        {
            case "spawn":
                {
                    OnSpawn();
                    break;
                }
        }
    }

    private void OnSpawn()
    {
        Transform tf = Actor.transform;
        Vector3 spawnPosition = tf.position;
        Quaternion spawnRotation = tf.rotation;
        // Once the offsets run out, further spawns appear at the actor's own position; with two
        // offsets, for example, the third spawn event uses no offset.
        if (m_spawnCount < m_spawnOffsets.Length)
        {
            spawnPosition += spawnRotation * m_spawnOffsets[m_spawnCount];
        }

        AIController skeletonAI = Instantiate(m_aiPrefab, spawnPosition, spawnRotation);

        Actor spawnActor = skeletonAI.GetComponent<Actor>();
        if (spawnActor != null)
        {
            spawnActor.PostStimulus(new StimulusSpawn(null));
        }

        Targetable target = skeletonAI.GetComponent<Targetable>();
        if (target != null)
        {
            // The summon takes the caster's current team as both its team and its initial team.
            target.Team = target.InitialTeam = Targetable.Team;
        }

        Destroyable destroyable = skeletonAI.GetComponent<Destroyable>();
        if (destroyable != null)
        {
            // Lets OnAIDestroyed remove the summon from m_ai, which lets Check pass again once the
            // list is empty.
            destroyable.OnDestroyed += OnAIDestroyed;
        }
        m_ai.Add(skeletonAI);

        ++m_spawnCount;
    }

    public int CheckCost
    {
        get
        {
            return 2;
        }
    }

    /// <summary>
    /// For generic check that happens after select, but before execute.
    /// E.g. ability cooldown check.
    /// </summary>
    /// <returns>False if existing skeletons, or on cooldown.</returns>
    public bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }

        if (m_ai.Count > 0)
        {
            return false;
        }

        return true;
    }

    private void OnAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // Unsubscribes so this handler runs once per summon.
        a_destroyable.OnDestroyed -= OnAIDestroyed;
        m_ai.Remove(a_destroyable.GetComponent<AIController>());
    }
}
