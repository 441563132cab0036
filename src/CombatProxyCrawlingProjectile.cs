/*
 * Moves a projectile along its forward axis each frame, turning toward the target when tracking
 * speed is positive. A ray or sphere cast ahead, plus an overlap at its position, finds hits. A
 * valid target hit gets effects; any other hit applies effects at the position. Either hit expires
 * it when m_disengageOnHit is set. Reaching m_range also applies effects at the position and
 * expires. Expiring hides chosen objects, stops effects and triggers an impact effect named after
 * the hit material; the proxy disengages once effects and audio end. OnEngage runs one hit test
 * against the starting overlap. Permanent freezes Update and blocks Expire.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class CombatProxyCrawlingProjectile : CombatProxy
{
	/// <summary>
	/// Collider and distance along the cast. Overlap hits leave the distance at 0.
	/// </summary>
	private struct Hit
	{
		public Collider Collider;

		public float Distance;
	}

	[SerializeField]
	private GameObject[] m_deactivateOnExpire;

	[SerializeField]
	private float m_trackingSpeed;

	[SerializeField]
	private float m_radius;

	[SerializeField]
	private float m_range = 20f;

	[SerializeField]
	private float m_speed = 50f;

	[SerializeField]
	private bool m_disengageOnHit = true;

	/// <summary>
	/// Layers the hit tests consider: every team layer plus Actor and Obstacle.
	/// </summary>
	private int m_collisionMask;

	private int m_actorLayer;

	/// <summary>
	/// Distance travelled so far, compared against m_range.
	/// </summary>
	private float m_distance;

	private bool m_isExpiring;

	private bool m_permanent;

	/// <summary>
	/// Targets already hit. IsTarget rejects them, so each is hit once per flight.
	/// </summary>
	private System.Collections.Generic.List<Targetable> m_targets = new System.Collections.Generic.List<Targetable>();

	private NavMeshAgent m_navMeshAgent;

	private string m_impactEffect = string.Empty;

	public bool IsExpiring => m_isExpiring;

	public bool Permanent
	{
		set
		{
			m_permanent = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_collisionMask = global::Targetable.TeamMaskToLayerMask(TeamType.All);
		m_collisionMask |= 1 << LayerMask.NameToLayer("Actor");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Obstacle");
		m_actorLayer = LayerMask.NameToLayer("Actor");
	}

	private void Start()
	{
		m_navMeshAgent = GetComponent<NavMeshAgent>();
		m_navMeshAgent.enabled = false;
		m_navMeshAgent.enabled = true;
		// The agent stays enabled but stopped; Update moves the transform directly.
		m_navMeshAgent.isStopped = true;
	}

	private void Update()
	{
		if (m_permanent)
		{
			return;
		}
		if (m_isExpiring)
		{
			if (!EffectUtils.IsAlive<CombatProxyCrawlingProjectile>(this) && !EffectUtils.IsAudioAlive<CombatProxyCrawlingProjectile>(this))
			{
				Disengage();
			}
			return;
		}
		if (m_distance >= m_range)
		{
			// Out of range: effects are applied at the current position, as on a non-target hit.
			ApplyEffects(new CombatTarget(Targetable, base.transform.position), base.transform);
			Expire();
			return;
		}
		float trackingSpeed = GetTrackingSpeed();
		if (trackingSpeed > 0f)
		{
			Vector3 position = Target.Position;
			if (Target.Targetable != null)
			{
				position = Target.Targetable.AimTransform.position;
			}
			Vector3 a_origin = position - base.transform.position;
			Vector3 normalized = a_origin.normalized;
			Quaternion quaternion = Quaternion.LookRotation(normalized);
			// Turns at most trackingSpeed * deltaTime degrees per frame. Example: 180 at 60 fps is
			// 3 degrees.
			base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, quaternion, trackingSpeed * Time.deltaTime);
		}
		float step = GetSpeed() * Time.deltaTime;
		// At zero speed there is no movement and no hit test this frame.
		if (step <= 0f)
		{
			return;
		}
		if (FindHitAlongPath(base.transform.position, base.transform.forward, out Hit a_hit, step))
		{
			Targetable targetable = TargetUtils.GetTargetable(a_hit.Collider);
			if (targetable != null && IsTarget(targetable))
			{
				ApplyEffects(new CombatTarget(targetable), base.transform);
				m_targets.Add(targetable);
			}
			else
			{
				ApplyEffects(new CombatTarget(Targetable, base.transform.position), base.transform);
			}
			if (m_disengageOnHit)
			{
				CombatProxy componentInChildren = a_hit.Collider.GetComponent<CombatProxy>();
				if (componentInChildren != null)
				{
					componentInChildren.TriggerImpactEffect(Model);
				}
				// Advances only to the hit distance instead of a full step. An overlap hit has
				// distance 0, so the projectile stays where it is.
				base.transform.position += base.transform.forward * a_hit.Distance;
				// Terrain hits keep the previous impact effect name.
				if (a_hit.Collider != null && a_hit.Collider as TerrainCollider == null)
				{
					// The material name, minus its " (Instance)" suffix, becomes the trigger name
					// used by Expire.
					m_impactEffect = a_hit.Collider.material.name.Replace(" (Instance)", string.Empty);
				}
				Expire();
				return;
			}
		}
		// Also reached after a hit when m_disengageOnHit is false, so the projectile keeps moving.
		// A non-target hit then applies effects at its position on every frame it persists.
		base.transform.position += base.transform.forward * step;
		m_distance += step;
	}

	protected override void OnEngage()
	{
		Collider collider = null;
		// Among colliders in front (non-negative dot with forward), the last with a valid target
		// wins. An obstacle is kept only until such a target is found.
		Collider[] overlaps = Physics.OverlapSphere(base.transform.position, Mathf.Max(0.1f, m_radius), m_collisionMask);
		foreach (Collider collider2 in overlaps)
		{
			Targetable targetable = TargetUtils.GetTargetable(collider2);
			if (targetable == null && collider2.gameObject.layer == m_actorLayer)
			{
				continue;
			}
			if (IsTarget(targetable) && (collider == null || targetable != null))
			{
				Vector3 vector = (collider2.transform.position - base.transform.position).normalized;
				if (Vector3.Dot(vector, base.transform.forward) >= 0f)
				{
					collider = collider2;
				}
			}
		}
		if (collider != null)
		{
			Targetable targetable2 = TargetUtils.GetTargetable(collider);
			if (targetable2 != null && IsTarget(targetable2))
			{
				ApplyEffects(new CombatTarget(targetable2), base.transform);
				m_targets.Add(targetable2);
			}
			else
			{
				ApplyEffects(new CombatTarget(Targetable, base.transform.position), base.transform);
			}
			if (m_disengageOnHit)
			{
				CombatProxy componentInChildren = collider.GetComponent<CombatProxy>();
				if (componentInChildren != null)
				{
					componentInChildren.TriggerImpactEffect(Model);
				}
				if (collider != null)
				{
					m_impactEffect = collider.material.name.Replace(" (Instance)", string.Empty);
				}
				Expire();
			}
		}
	}

	protected override void OnDisengage()
	{
		m_targets.Clear();
	}

	private bool IsTarget(Targetable a_target)
	{
		// A null Targetable counts as a hit, so obstacles stop the projectile.
		if (a_target == null)
		{
			return true;
		}
		if (m_targets.Contains(a_target))
		{
			return false;
		}
		Actor actor = a_target.GetComponent<Actor>();
		if (actor != null)
		{
			// Actors ducking during a dodge are passed over.
			ActionDodge runningAction = actor.GetRunningAction<ActionDodge>();
			if (runningAction != null && runningAction.IsDucking)
			{
				return false;
			}
		}
		return base.IsTarget(a_target);
	}

	private bool FindHitAlongPath(Vector3 a_position, Vector3 a_direction, out Hit a_hit, float a_distance)
	{
		a_hit = default(Hit);
		RaycastHit[] hits;
		if (m_radius > 0f)
		{
			hits = Physics.SphereCastAll(a_position, m_radius, a_direction, a_distance, m_collisionMask);
		}
		else
		{
			hits = Physics.RaycastAll(a_position, a_direction, a_distance, m_collisionMask);
		}
		for (int i = 0; i < hits.Length; i++)
		{
			RaycastHit raycastHit = hits[i];
			Targetable targetable = TargetUtils.GetTargetable(raycastHit.collider);
			if (targetable == null && raycastHit.collider.gameObject.layer == m_actorLayer)
			{
				continue;
			}
			bool isTarget = IsTarget(targetable);
			// Keeps the nearest valid cast hit.
			if (isTarget && (a_hit.Collider == null || raycastHit.distance < a_hit.Distance))
			{
				a_hit = new Hit
				{
					Collider = raycastHit.collider,
					Distance = raycastHit.distance
				};
			}
		}
		// Any valid overlap at the current position overrides the cast hit, with distance 0. The
		// last one found wins.
		Collider[] overlaps = Physics.OverlapSphere(base.transform.position, Mathf.Max(0.1f, m_radius), m_collisionMask);
		foreach (Collider collider in overlaps)
		{
			Targetable targetable2 = TargetUtils.GetTargetable(collider);
			if (targetable2 == null && collider.gameObject.layer == m_actorLayer)
			{
				continue;
			}
			bool isTarget = IsTarget(targetable2);
			if (isTarget)
			{
				a_hit = new Hit
				{
					Collider = collider
				};
			}
		}
		return a_hit.Collider != null;
	}

	public void Expire()
	{
		// Permanent projectiles ignore Expire entirely.
		if (!m_permanent)
		{
			foreach (GameObject gameObject in m_deactivateOnExpire)
			{
				gameObject.SetActive(value: false);
			}
			m_isExpiring = true;
			EffectUtils.Stop<CombatProxyCrawlingProjectile>(this);
			TriggerStopEffect();
			if ((bool)m_effectSet)
			{
				m_effectSet.Trigger(m_impactEffect, m_model, null);
			}
		}
	}

	private float GetSpeed()
	{
		// If the effect's source has a Controller, the base value goes through it; otherwise the
		// serialized value is used as is.
		Controller controller = Effect.Source.GetComponent<Controller>();
		if (controller != null)
		{
			return controller.CalculateProjectileSpeed(m_speed);
		}
		return m_speed;
	}

	private float GetTrackingSpeed()
	{
		Controller controller = Effect.Source.GetComponent<Controller>();
		if (controller != null)
		{
			return controller.CalculateProjectileSpeed(m_trackingSpeed);
		}
		return m_trackingSpeed;
	}
}
