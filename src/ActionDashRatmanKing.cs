/*
 * Runs a three-phase AI attack: the actor plays an antic animation, hides while proxy copies wait
 * around the target, and then the proxies dash at it. Begin triggers the antic, and leaving that
 * animation state calls SetWait. SetWait spawns proxies at nav points near the target and hides
 * the actor by disabling its model and targetable and raising its invulnerability and forced-block
 * counters. Process then advances the proxies' scrub over m_waitTime and their dash over
 * m_dashTime, and proxies report hits through OnHit. Complete unhides the actor at the first
 * proxy's spot facing the target, destroys the proxies and returns the animator to idle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ActionDashRatmanKing : Fentera.Action, IActionTarget, ICombatEffectContainer
{
	/// <summary>
	/// Antic does no per-frame work; the change to Wait comes from the animation exit callback, not
	/// from Process.
	/// </summary>
	private enum State
	{
		Antic,
		Wait,
		Dash
	}

    [SerializeField] private Transform m_effects;
	[SerializeField] private string m_animation = "KingMirror";
	[SerializeField] private string m_animationScrub = "KingMirrorScrub";
	[SerializeField] private string m_animationDash = "KingMirrorAttack";
	[SerializeField] private Transform m_dashProxyPrefab;
	[SerializeField] private int m_dashProxyCount = 3;
	[SerializeField] private float m_dashProxyRadius = 1.0f;
	[SerializeField] private float m_dashProxyHeight = 2.0f;
	/// <summary>
	/// Distance band around the target for nav point search; its midpoint is the ideal proxy
	/// distance, e.g. (3, 9) gives 6.
	/// </summary>
	[SerializeField] private Vector2 m_range = new Vector2(3, 9);
	[SerializeField] private float m_waitTime = 6.0f;
	[SerializeField] private float m_dashTime = 1.0f;

	public string AnimationScrub
    {
        get
        {
            return m_animationScrub;
        }
    }

    public string AnimationDash
    {
        get
        {
            return m_animationDash;
        }
    }

    public float DashProxyRadius
    {
        get
        {
            return m_dashProxyRadius;
        }
    }

    public float DashProxyHeight
    {
        get
        {
            return m_dashProxyHeight;
        }
    }

    private AIController Controller { get { return Actor.GetComponent<AIController>(); } }
    private AnimatorProxy Animator { get { return Controller.Animator; } }
    private UnityEngine.AI.NavMeshAgent NavMeshAgent { get { return Actor.GetComponent<UnityEngine.AI.NavMeshAgent>(); } }
	private Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }
	private Destroyable Destroyable { get { return Actor.GetComponent<Destroyable>(); } }

	private Targetable m_target;
	private State m_state;
	private float m_stateTime;
	/// <summary>
	/// True between OnHideStart and OnHideStop, so Complete undoes the hide counters exactly once.
	/// </summary>
	private bool m_hiding;
    private CombatEffect[] m_cachedCombatEffects;

    /// <summary>
    /// Proxy instances spawned and owned by this action; destroyed and cleared in Complete.
    /// </summary>
    private List<Transform> m_dashProxies = new List<Transform>();

	public override bool Begin()
	{
		if (base.Begin() == false)
		{
			return false;
		}

		m_target = this.Controller.Target;

		// Exiting the antic animation moves the action to Wait.
		this.Animator.SetStateExitedDelegate(m_animation, this.OnAnimationExit);

		this.SetAntic();

		return true;
	}

	public override bool Process()
	{
		if (base.Process() == false)
		{
			return false;
		}

		switch (m_state)
		{
			case State.Antic: this.ProcessAntic(); break;
			case State.Wait: this.ProcessWait(); break;
			case State.Dash: this.ProcessDash(); break;
			default: throw new System.NotSupportedException();
		}

		return true;
	}

	public override void Complete()
	{
		// Unhiding comes before the proxies are destroyed, since OnHideStop places the actor at
		// the first proxy.
		if (m_hiding)
		{
			this.OnHideStop();
		}

		for (int i = 0; i < m_dashProxies.Count; i++)
		{
			Transform dashProxy = m_dashProxies[i];
			ObjectUtils.Destroy(dashProxy.gameObject);
		}
		m_dashProxies.Clear();

		this.Animator.SetStateExitedDelegate(m_animation, null);
		this.Animator.ResetTrigger(m_animation);
		this.Animator.Trigger("Idle");

		base.Complete();
	}

	/// <summary>
	/// Called by proxies once for each target they newly touch during the dash.
	/// </summary>
	public void OnHit(Targetable a_target)
	{
        CombatEffect.Apply(this, new CombatTarget(a_target), this.Actor.transform);
	}

	private void SetAntic()
	{
		m_state = State.Antic;
		m_stateTime = Time.time;

		this.Animator.Trigger(m_animation);
	}

	private void SetWait()
	{
		m_state = State.Wait;
		m_stateTime = Time.time;

		this.CreateDashProxies();

		for (int i = 0; i < m_dashProxies.Count; i++)
		{
			Transform dashProxy = m_dashProxies[i];
			ActionDashRatmanKingProxy proxy = dashProxy.GetComponent<ActionDashRatmanKingProxy>();
			proxy.SetWait();
		}

		this.OnHideStart();
	}

	private void SetDash()
	{
		m_state = State.Dash;
		m_stateTime = Time.time;

		for (int i = 0; i < m_dashProxies.Count; i++)
		{
			Transform dashProxy = m_dashProxies[i];
			ActionDashRatmanKingProxy proxy = dashProxy.GetComponent<ActionDashRatmanKingProxy>();
			proxy.SetDash();
		}
	}

	private void ProcessAntic()
	{

	}

	private void ProcessWait()
	{
		float progress = Mathf.Clamp01((Time.time - m_stateTime) / m_waitTime);

		for (int i = 0; i < m_dashProxies.Count; i++)
		{
			Transform dashProxy = m_dashProxies[i];
			ActionDashRatmanKingProxy proxy = dashProxy.GetComponent<ActionDashRatmanKingProxy>();
			proxy.ProcessWait(progress);
		}

		// Progress is clamped, so exactly 1.0 is reached once m_waitTime has passed, and Dash
		// begins.
		if (progress == 1.0f)
		{
			this.SetDash();
		}
	}

	private void ProcessDash()
	{
		float progress = Mathf.Clamp01((Time.time - m_stateTime) / m_dashTime);

		for (int i = 0; i < m_dashProxies.Count; i++)
		{
			Transform dashProxy = m_dashProxies[i];
			ActionDashRatmanKingProxy proxy = dashProxy.GetComponent<ActionDashRatmanKingProxy>();
			proxy.ProcessDash(progress);
		}

		if (progress == 1.0f)
		{
			// The action ends itself from inside Process once the dash time has elapsed.
			this.Complete();
		}
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		this.SetWait();
	}

	private void OnHideStart()
	{
		m_hiding = true;

		this.Model.gameObject.SetActive(false);
		this.Targetable.enabled = false;
		// Counters rather than flags; each increment here is matched by the decrement in
		// OnHideStop.
		this.Destroyable.Invulnerable++;
		this.Controller.ForceBlock += 1;
	}

	private void OnHideStop()
	{
		m_hiding = false;

		this.Model.gameObject.SetActive(true);
		this.Targetable.enabled = true;
		this.Destroyable.Invulnerable--;
		this.Controller.ForceBlock -= 1;

		Transform proxy = m_dashProxies.FirstOrDefault();
		if (proxy != null)
		{
			Transform transform = this.Actor.transform;
			Vector3 direction = (m_target.transform.position - proxy.position).normalized;
			// A proxy standing on the target normalizes to zero, so the actor keeps its current
			// forward.
			if (direction.magnitude < 0.1f)
			{
				direction = transform.forward;
			}
			transform.position = proxy.position;
			transform.rotation = Quaternion.LookRotation(direction);
		}
	}

	private void CreateDashProxies()
	{
		// With no nav point in range the actor's own position is used, so only one proxy is
		// created, since each pick removes its point.
		List<Vector3> navPoints = Level.Instance.GetNavPointsInRange(m_target.transform.position, m_range);
		if (navPoints.Count == 0)
		{
			navPoints.Add(this.Actor.transform.position);
		}

		for (int i = 0; i < m_dashProxyCount && navPoints.Count > 0; i++)
		{
			Vector3 position = this.SelectProxyPosition(i, navPoints);
			
			Quaternion rotation;
			{
				Vector3 direction = m_target.transform.position - position;
				rotation = Quaternion.LookRotation(direction.normalized);
			}

			Transform dashProxy = Object.Instantiate(m_dashProxyPrefab, position, rotation);
			ActionDashRatmanKingProxy proxy = dashProxy.gameObject.AddComponent<ActionDashRatmanKingProxy>();
			proxy.Owner = this;
			m_dashProxies.Add(dashProxy);
		}
	}

	/// <summary>
	/// Computes an ideal spot at the mid-range distance, rotated evenly around the target starting
	/// behind the actor's facing; with 3 proxies the angles are 0, 120 and 240 degrees. The nearest
	/// nav point is returned and removed from the list so no two proxies share a point.
	/// </summary>
	private Vector3 SelectProxyPosition(int a_index, List<Vector3> a_navPoints)
	{
		Vector3 targetPosition = m_target.transform.position;

		float angle = a_index * 360.0f / m_dashProxyCount;
		Vector3 proxyPosition = targetPosition + (Quaternion.Euler(0.0f, angle, 0.0f) * -this.Actor.transform.forward * Mathf.Lerp(m_range.x, m_range.y, 0.5f));

		float closestSqrDistance = float.MaxValue;
		int closestIndex = -1;
		for (int i = 0; i < a_navPoints.Count; i++)
		{
			float sqrDistance = Vector3.Distance(proxyPosition, a_navPoints[i]);
			if (sqrDistance < closestSqrDistance)
			{
				closestSqrDistance = sqrDistance;
				closestIndex = i;
			}
		}
		if (closestIndex != -1)
		{
			Vector3 result = a_navPoints[closestIndex];
			a_navPoints.RemoveAt(closestIndex);
			return result;
		}
		else
		{
			// Reached only with an empty list, which CreateDashProxies' loop condition prevents.
			throw new System.NotSupportedException();
		}
	}

#region IActionTarget implementation

	public Targetable Target
	{
		get
		{
			return m_target;
		}
	}

#endregion

#region ICombatEffectContainer implementation

	public Targetable Source
    {
        get
        {
            return this.Targetable;
        }
    }

	public Model Model
    {
        get
        {
            return this.Controller.Model;
        }
    }
	
	public EffectSet EffectSet
    {
        get
        {
            return this.Controller.EffectSet;
        }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            return null;
        }
    }

    CombatCategory ICombatEffectContainer.Category
    {
        get
        {
            return CombatCategory.Ability;
        }
    }

    CombatStage ICombatEffectContainer.Stage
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
	
	public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : this.transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

#endregion
}
