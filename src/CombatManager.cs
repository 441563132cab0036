/*
 * Scene singleton for shared combat settings and bookkeeping. It returns tuning values such as hit
 * pauses and the durations of knockdown, stun, freeze and similar states, picked by whether the
 * caller's controller is an AIController or a PlayerController, plus weapon properties by
 * handedness. It keeps named counters and timers keyed by string, and registries of companions,
 * targets, projectiles and projectile owners. New targets wait in a pending list and join Targets,
 * raising OnTargetAdded, only on the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatManager : MonoBehaviour
{
    public class Counter
    {
        public string Id;
        public int Count;
    }

    /// <summary>
    /// Stores the Time.time value a named timer counts from; GetTimer reports the seconds since
    /// then.
    /// </summary>
    public class Timer
    {
        public string Id;
        public float Time;
    }

	private static CombatManager m_instance;
	private TargetDelegate m_onTargetAdded;
	private TargetDelegate m_onTargetRemoved;

    [SerializeField]
    private int m_smallHitPause = 2;

    [SerializeField]
    private int m_largeHitPause = 6;

    [SerializeField]
    private float m_deadActorTint = 0.5f;

    [SerializeField]
    private float m_aiKnockdownDuration = 6f;

    [SerializeField]
    private float m_aiStunDuration = 3f;

    [SerializeField]
    private float m_aiFreezeDuration = 3f;

    [SerializeField]
    private float m_aiExhaustDuration = 3f;

    [SerializeField]
    private float m_aiSnareDuration = 3f;

    [SerializeField]
    private float m_aiFlurryDuration = 3f;

    [SerializeField]
    private int m_aiFlurryThreshold = 10;

    [SerializeField]
    private int m_aiUnArmoredFlurryThreshold = 10;
    
    [SerializeField]
    private float m_aiStaggerDuration = 1.5f;

    [SerializeField]
    private float m_playerKnockdownDuration = 2f;

    [SerializeField]
    private WeaponProperties m_oneHandedWeapon;

    [SerializeField]
    private WeaponProperties m_twoHandedWeapon;

    [SerializeField]
    private WeaponProperties m_dualWieldedWeapon;

    [SerializeField]
    private float m_playerStunDuration;

    [SerializeField]
    private float m_playerFreezeDuration;

    [SerializeField]
    private float m_playerExhaustDuration = 3f;

    [SerializeField]
    private float m_artifactCancelCooldownPenalty = 10;
    
    [SerializeField]
    private float m_weaponCancelCooldownPenalty = 1;
    
    [SerializeField]
    private float m_weaponCancelCounterReset = 0.5f;

    /// <summary>
    /// Entries are created on first use and never removed; resetting only changes the stored value.
    /// </summary>
    private Dictionary<string, Counter> m_countersById = new Dictionary<string, Counter>();
    private Dictionary<string, Timer> m_timersById = new Dictionary<string, Timer>();

    // Properties > Instance

    public static CombatManager Instance
    {
        get { return m_instance; }
    }

    // Properties > Public

    public List<Companion> Companions
    {
        get { return m_companions; }
    }

    public List<Targetable> Targets
    {
        get { return m_targets; }
    }

    public List<CombatProxyProjectile> Projectiles
    {
	    get {return m_projectiles;}
    }
    
    public List<ICombatProjectileOwner> ProjectileOwners
    {
	    get {return m_projectileOwners;}
    }
    
    public TargetDelegate OnTargetAdded
    {
        get { return m_onTargetAdded; }
        set { m_onTargetAdded = value; }
    }

    public TargetDelegate OnTargetRemoved
    {
        get { return m_onTargetRemoved; }
        set { m_onTargetRemoved = value; }
    }

    public int SmallHitPause
    {
        get { return m_smallHitPause; }
    }

    public int LargeHitPause
    {
        get { return m_largeHitPause; }
    }

    public float DeadActorTint
    {
        get { return m_deadActorTint; }
    }

    public float ArtifactCancelCooldownPenalty
    {
        get { return m_artifactCancelCooldownPenalty;}
    }
    
    public float WeaponCancelCooldownPenalty
    {
        get { return m_weaponCancelCooldownPenalty;}
    }
    
    public float WeaponCancelCounterReset
    {
        get {return m_weaponCancelCounterReset;}
    }

    // MonoBehaviour Functions

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    void OnEnable()
    {
	    // Every Targetable already in the scene is queued each time this component is enabled, and
	    // becomes a Target on the next Update.
	    Targetable[] targetables = FindObjectsOfType<Targetable>();
	    foreach (Targetable targetable in targetables)
	    {
		    AddTarget(targetable);
	    }
    }

    void Update()
    {
        // Pending targets are promoted in one batch. All of them are appended to Targets before
        // any OnTargetAdded handler runs, and then the pending list is emptied.
        if (m_newTargets.Count > 0)
        {
            m_targets.AddRange(m_newTargets);
            for (int i = 0; i < m_newTargets.Count; i++)
            {
                Targetable newTarget = m_newTargets[i];
                CombatHUD combatHUD = CombatHUD.Instance;
                if (combatHUD != null)
                {
                    combatHUD.AddFloatingHealthBar(newTarget);
                }

                if (m_onTargetAdded != null)
                {
                    m_onTargetAdded(newTarget);
                }
            }

            m_newTargets.Clear();
        }
    }

    // Public

    public WeaponProperties GetWeaponProperties(Handedness a_weaponHandedness)
    {
        // Handedness values other than the three listed throw NotSupportedException.
        switch (a_weaponHandedness)
        {
            case Handedness.OneHanded:
                return m_oneHandedWeapon;

            case Handedness.TwoHanded:
                return m_twoHandedWeapon;

            case Handedness.DualWielding:
                return m_dualWieldedWeapon;

            default:
                throw new NotSupportedException();
        }
    }

    // Knockdown Duration

    public float GetKnockdownDuration(Controller a_controller)
    {
        // AI is tested before player, and any other controller type gets zero. The other duration
        // getters below follow the same pattern.
        if (a_controller is AIController)
        {
            return m_aiKnockdownDuration;
        }

        if (a_controller is PlayerController)
        {
            return m_playerKnockdownDuration;
        }

        return 0f;
    }

    // Stun Duration

    public float GetStunDuration(Controller a_controller)
    {
	    if (a_controller is AIController)
	    {
		    return m_aiStunDuration;
	    }

		if (a_controller is PlayerController)
		{
			return m_playerStunDuration;
		}

		return 0f;
    }
    
    // Freeze Duration

    public float GetFreezeDuration(Controller a_controller)
    {
	    if (a_controller is AIController)
	    {
		    return m_aiFreezeDuration;
	    }

		if (a_controller is PlayerController)
		{
			return m_playerFreezeDuration;
		}

		return 0f;
    }

    public float GetProneModifier(float a_time)
    {
	    return 1f;
    }

    // Exhaust Duration

    public float GetExhaustDuration(Controller a_controller)
    {
        if (a_controller is AIController)
        {
            return m_aiExhaustDuration;
        }

		if (a_controller is PlayerController)
		{
			return m_playerExhaustDuration;
		}

		return 0f;
    }

    // Snare Duration

    public float GetSnareDuration(Controller a_controller)
    {
	    if (a_controller is AIController)
	    {
		    return m_aiSnareDuration;
	    }

		if (a_controller is PlayerController)
		{
			return 10;
		}

		return 0f;
    }

    // Flurry Duration

    public float GetFlurryDuration(Controller a_controller)
    {
        // Only AI controllers have a flurry duration; players and other controllers get zero.
        if (a_controller is AIController)
        {
            return m_aiFlurryDuration;
        }

        return 0f;
    }

    // Flurry Threshold

    public int GetFlurryThreshold(Controller a_controller)
    {
        // Non-AI controllers start from zero. The controller's ModifyFlurryThreshold delegate can
        // still change the value through the ref parameter before the result is floored; for
        // example, a base of 10 scaled by 0.75 gives 7.5 and returns 7.
        float flurryThreshold = 0;
        if (a_controller is AIController)
        {
            flurryThreshold = m_aiFlurryThreshold;
        }

        if (a_controller.ModifyFlurryThreshold != null)
        {
	        a_controller.ModifyFlurryThreshold(a_controller, a_controller.Targetable, ref flurryThreshold);
        }

        return Mathf.FloorToInt(flurryThreshold);
    }

    public int GetUnArmoredFlurryThreshold(Controller a_controller)
    {
        float flurryThreshold = 0;
        if (a_controller is AIController)
        {
            flurryThreshold = m_aiUnArmoredFlurryThreshold;
        }

        if (a_controller.ModifyUnArmoredFlurryThreshold != null)
        {
	        // Unlike GetFlurryThreshold, the targetable handed to the modifier is looked up with
	        // GetComponent rather than read from the controller's Targetable property.
	        a_controller.ModifyUnArmoredFlurryThreshold(a_controller, a_controller.GetComponent<Targetable>(), ref flurryThreshold);
        }

        return Mathf.FloorToInt(flurryThreshold);
    }

    // Stagger Duration

    public float GetStaggerDuration(Controller a_controller)
    {
        // Only AI controllers stagger for a set time; all others get zero.
        if (a_controller is AIController)
        {
            return m_aiStaggerDuration;
        }

        return 0f;
    }

    // Counters

    public int GetCounter(string a_id)
    {
        Counter counter;
        // An id that was never added reads as zero.
        if (m_countersById.TryGetValue(a_id, out counter))
        {
            return counter.Count;
        }

        return 0;
    }

    public void AddCounter(string a_id)
    {
        AddCounter(a_id, 1);
    }

    public void AddCounter(string a_id, int a_delta)
    {
        Counter counter;
        // The counter is created at zero on first use, so AddCounter("hits", 3) on a new id leaves
        // it at 3. Negative deltas can take it below zero.
        if (!m_countersById.TryGetValue(a_id, out counter))
        {
            counter = new Counter {Id = a_id, Count = 0};
            m_countersById.Add(a_id, counter);
        }

        counter.Count += a_delta;
    }

    public void ResetCounter(string a_id)
    {
        Counter counter;
        // Unknown ids are ignored rather than created.
        if (m_countersById.TryGetValue(a_id, out counter))
        {
            counter.Count = 0;
        }
    }

    // Timers

    public float GetTimer(string a_id)
    {
        Timer timer;
        if (m_timersById.TryGetValue(a_id, out timer))
        {
            // Returns the seconds since the stored time. For example, a timer added with initial
            // time 5 reads 7 when Time.time is 12.
            return Time.time - timer.Time;
        }

        // With no timer for the id, the result is Time.time, as if the timer had started at time
        // zero.
        return Time.time;
    }

    public void AddTimer(string a_id, float a_initialTime)
    {
        Timer timer;
        // Only the first call for an id sets its start time; later calls with the same id keep the
        // existing value.
        if (!m_timersById.TryGetValue(a_id, out timer))
        {
            timer = new Timer {Id = a_id, Time = a_initialTime};
            m_timersById.Add(a_id, timer);
        }
    }

    public void ResetTimer(string a_id)
    {
        Timer timer;
        if (m_timersById.TryGetValue(a_id, out timer))
        {
            // Restarts the timer from now, so GetTimer returns about zero right after. Unknown ids
            // are ignored.
            timer.Time = Time.time;
        }
    }

    // Public

    public void AddCompanion(Companion a_companion)
    {
        m_companions.Add(a_companion);
    }

    public void RemoveCompanion(Companion a_companion)
    {
        m_companions.Remove(a_companion);
    }

    public void AddTarget(Targetable a_target)
    {
        // The target joins Targets only on the next Update; until then it is held only in the
        // pending list.
        m_newTargets.Add(a_target);

        CombatHUD combatHUD = CombatHUD.Instance;
        if (combatHUD != null)
        {
            combatHUD.AddFloatingHealthBar(a_target);
        }
    }

    // Remove Target
    // Public

    public void RemoveTarget(Targetable a_target)
    {
        // OnTargetRemoved fires only for targets already promoted to Targets. A target added and
        // removed before the next Update raises neither event.
        bool removedFromTargets = m_targets.Remove(a_target);
        m_newTargets.Remove(a_target);

        if (removedFromTargets && m_onTargetRemoved != null)
        {
            m_onTargetRemoved(a_target);
        }
    }

    public void AddProjectile(CombatProxyProjectile a_projectile)
    {
	    m_projectiles.Add(a_projectile);
    }

    public void RemoveProjectile(CombatProxyProjectile a_projectile)
    {
	    m_projectiles.Remove(a_projectile);
    }

    public void AddProjectileOwner(ICombatProjectileOwner a_projectileOwner)
    {
	    m_projectileOwners.Add(a_projectileOwner);
    }

    public void RemoveProjectileOwner(ICombatProjectileOwner a_projectileOwner)
    {
	    m_projectileOwners.Remove(a_projectileOwner);
    }

    // Private

    private List<Companion> m_companions = new List<Companion>();
	private List<Targetable> m_targets = new List<Targetable>();
	private List<Targetable> m_newTargets = new List<Targetable>();
	private List<CombatProxyProjectile> m_projectiles = new List<CombatProxyProjectile>();
	private List<ICombatProjectileOwner> m_projectileOwners = new List<ICombatProjectileOwner>();
	
	// Delegates

	public delegate void TargetDelegate(Targetable a_target);
}
