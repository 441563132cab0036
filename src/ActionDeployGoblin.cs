using System;
using System.Collections;
using UnityEngine;

public class ActionDeployGoblin : Fentera.Action, IActionCondition {
    /// Deploy animation tag.
    [SerializeField] private string m_animation = "Deploy";
    /// Timer id.
    [SerializeField] private string m_timerId = "goblin_deploy";
    /// Maximum delay between uses.
    [SerializeField] private float m_maxTimer = 10.0f;
    /// Minimum delay between uses.
    [SerializeField] private float m_minTimer = 2.0f;
    /// Time addition to timer per already deployed spawned.
    [SerializeField] private float m_timerOffset = -2.0f;

    /// Temp model to use for animator.
    private Model m_gnomeProxyModel;
    /// Gnome renderers.
    private Renderer[] m_gnomeRenderers;

    private AIController Controller { get { return Actor.GetComponent<AIController>(); } }
    private AnimatorProxy Animator { get { return Controller.Animator; } }
    private AI AI { get { return Actor.GetComponent<AI>(); } }
    private AISpawnerGoblinLobber Spawner { get { return AI.Spawner as AISpawnerGoblinLobber; } }
    private CagedGnomes CagedGnomes { get { return Controller.Model.GetComponent<CagedGnomes>(); } }

    protected override void Start() {
        base.Start();

        // Set random timer.
        if (!String.IsNullOrEmpty(m_timerId)) {
            // Registers the timer with a random value of 0 to m_maxTimer seconds past now, so
            // separate instances do not start from the same value.
            CombatManager.Instance.AddTimer(m_timerId, Time.time + UnityEngine.Random.Range(0.0f, m_maxTimer));
        }
    }
    #region Implementation

    public override bool Begin() {
        if (!base.Begin())
            return false;

        // Also reset on every Process tick, so the timer stays reset for as long as the deploy
        // runs.
        CombatManager.Instance.ResetTimer(m_timerId);

        // Setup deploy animation.
        var animator = Animator;
        animator.Trigger(m_animation);
        // Leaving the animation state completes the action.
        animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

        var animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        m_gnomeProxyModel = CagedGnomes.TakeGnome();
        m_gnomeProxyModel.AnimatorProxy.Trigger(m_animation);

        return true;
    }
    public override bool Process() {
        if (!base.Process())
            return false;

        CombatManager.Instance.ResetTimer(m_timerId);
        return true;
    }
    public override void Complete() {
        // Restore animator.
        var animator = Animator;
        // Undoes Begin; the trigger is reset so a pending deploy trigger does not replay after
        // completion.
        animator.SetStateExitedDelegate(m_animation, null);
        animator.ResetTrigger(m_animation);
        var animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        // Restore gnome.
        if (m_gnomeProxyModel != null) {
            // Determine if lobber was frozen and delay returning to cage.
            float delay = 0.0f;
            // The proxy is inactive only after DoDeploy has swapped it out. If the lobber is
            // frozen, return to the cage waits out the freeze, e.g. frozen at 10s for 3s, now
            // 11.5s, delay 1.5s.
            if (!m_gnomeProxyModel.gameObject.activeSelf) {
                var controller = Controller;
                if (controller.IsFrozen(0.0f)) {
                    var frozen = controller.Frozen.Value;
                    delay = (frozen.Time + frozen.Duration) - Time.time;
                }
            }

            CagedGnomes.FreeGnome(m_gnomeProxyModel, delay);
            m_gnomeProxyModel = null;
        }

        // Restore visibility.
        if (m_gnomeRenderers != null) {
            foreach (var renderer in m_gnomeRenderers) {
                renderer.enabled = true;
            }
            m_gnomeRenderers = null;
        }

        // Stops DoDeploy so it never touches the proxy after it was freed and cleared.
        StopAllCoroutines();
        base.Complete();
    }
    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo) {
        Complete();
    }
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent) {
        // Ignores events from other states playing on the same animator.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent)) {
            return;
        }

        switch (a_animationEvent.stringParameter) {
        case "deploy": {
            OnDeploy();
        } break;
        }
    }
    private void OnDeploy() {
        // This is taking place in Burrow, which may stop updating this coroutine. Delay change so no visual popping occurs.
        StartCoroutine(DoDeploy());
    }
    /// <summary>
    /// The spawned gnome stays hidden for one frame, then the proxy is disabled and the gnome
    /// shown, so both are never visible at once.
    /// </summary>
    private IEnumerator DoDeploy() {
        // LOBBER DEPLOY: Spawn deployed gnome.
        var gnomeModelTransform = m_gnomeProxyModel.transform;
        var spawner = Spawner;
        var gnome = spawner.SpawnGnome(gnomeModelTransform.position, gnomeModelTransform.rotation);
        var gnomeModel = gnome.GetComponent<Controller>().Model;

        // LOBBER DEPLOY: Hide renderers.
        m_gnomeRenderers = gnomeModel.GetComponentsInChildren<Renderer>();
        foreach (var renderer in m_gnomeRenderers) {
            renderer.enabled = false;
        }

        // Wait a frame for renderers to update.
        yield return null;

        // LOBBER DEPLOY: Disable holder.
        m_gnomeProxyModel.gameObject.SetActive(false);

        // LOBBER DEPLOY: Show renderers.
        foreach (var renderer in m_gnomeRenderers) {
            renderer.enabled = true;
        }
        m_gnomeRenderers = null;
    }

    public int CheckCost {
        get {
            return 2; //< Estimated cost.
        }
    }
    public bool Check() {
        // Is there a free Lobber bot?
        var spawner = Spawner;
        // Also false when AI.Spawner is not an AISpawnerGoblinLobber, since the as cast then
        // yields null.
        if (object.ReferenceEquals(spawner, null))
            return false;
        if (!spawner.CanSpawnGnome)
            return false;

        // How many lobbers live?
        int numLobbers = spawner.SpawnedLobbers.Count;

        // Adjust timer.
        float timer = CombatManager.Instance.GetTimer(m_timerId);
        // With the defaults, 1 lobber needs 10s, 3 need 10 - 4 = 6s, and 6 give 0s, which is
        // clamped up to 2s.
        float offset = m_timerOffset * Mathf.Max(0, numLobbers - 1); // First Goblin has no offset.
        float adjustedTimer = Mathf.Clamp(m_maxTimer + offset, m_minTimer, m_maxTimer);
        if (timer < adjustedTimer)
            return false;

        return true;
    }

    #endregion // Implementation
}
