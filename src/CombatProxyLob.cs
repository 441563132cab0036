using System.Collections.Generic;
using UnityEngine;

public class CombatProxyLob : CombatProxy
{
	/// <summary>
	/// A default Hit has a null Collider, which means no hit.
	/// </summary>
	private struct Hit
	{
		public Collider Collider;
		public float Distance;
	}

	[SerializeField] private float m_speed = 10.0f;
	[SerializeField] private float m_idealAngle = 45.0f;
	[SerializeField] private float m_radius;
	[SerializeField] private bool m_prioritizeAngle;
	[SerializeField] private bool m_disengageOnHit = true;
	[SerializeField] private GameObject[] m_deactivateOnExpire;

	private Vector3 m_velocity;
	private int m_collisionMask;
	private int m_actorLayer;
	private bool m_isExpiring;
	private readonly HashSet<Collider> m_hitColliders = new HashSet<Collider>();


	protected override void Awake()
	{
		base.Awake();

		m_collisionMask = global::Targetable.TeamMaskToLayerMask(TeamType.All);
		m_collisionMask |= 1 << LayerMask.NameToLayer("Default");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Ground");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Actor");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Obstacle");

		// Colliders on this layer that have no Targetable are ignored by the casts.
		m_actorLayer = LayerMask.NameToLayer("Actor");
	}

	private void Update()
	{
		if (m_isExpiring)
		{
			// Disengaging waits until the effects and audio have finished playing.
			if (!this.IsAlive() && !this.IsAudioAlive() )
			{
				Disengage();
			}
			return;
		}

		// Gravity is added before the step, so the step uses this frame's velocity.
		m_velocity += Physics.gravity * Time.deltaTime;

		Vector3 d = m_velocity * Time.deltaTime;
		float distance = d.magnitude;
		if (distance > 0.0f)
		{
			Vector3 directionNormal = d.normalized;
			Hit hit;
			if (FindHitAlongPath(transform.position, directionNormal, out hit, distance))
			{
				// Each collider is remembered, so without m_disengageOnHit the lob passes through
				// and hits each one only once.
				m_hitColliders.Add(hit.Collider);
				Targetable hitTarget = TargetUtils.GetTargetable(hit.Collider);
				if (hitTarget != null && IsTarget(hitTarget))
				{
					ApplyEffects(new CombatTarget(hitTarget), transform);
				}
				else
				{
					// A non-target hit applies the effects at the lob's own position.
					ApplyEffects(new CombatTarget(Targetable, transform.position), transform);
				}

				if (m_disengageOnHit)
				{
					CombatProxy proxy = hit.Collider.GetComponent<CombatProxy>();
					if (proxy != null)
					{
						proxy.TriggerImpactEffect(Model);
					}

					transform.position += directionNormal * hit.Distance;
					Expire();
					return;
				}
			}

			transform.position += d;

			transform.rotation = Quaternion.LookRotation(directionNormal);
		}
	}

	protected override void OnEngage()
	{
		m_hitColliders.Clear();
		if (m_prioritizeAngle)
			DoAngleEngage();
		else
			DoSpeedEngage();
	}


	/// <summary>
	/// Keeps m_speed fixed and solves tan(angle) = (v^2 ± sqrt(v^4 - g(g x^2 + 2 y v^2))) / (g x).
	/// With v 10, g 9.81, x 8 and y 0, this gives 64.2 or 25.9 degrees, and an ideal angle of 30
	/// picks 25.9.
	/// </summary>
	private void DoSpeedEngage()
	{
		Vector3 startPosition = transform.position;

		Vector3 endPosition = Target.Position;
		if (Target.Targetable != null)
			endPosition = Target.Targetable.transform.position;

		Vector3 d = endPosition - startPosition;

		Vector3 d2 = d;
		d2.y = 0.0f;

		float delta2 = d2.magnitude;
		float delta1 = d.y;

		float v2 = m_speed * m_speed;
		float g = Physics.gravity.magnitude;
		// A target out of reach makes the root NaN; if neither angle is valid, 45 degrees is used.
		float det = Mathf.Sqrt(v2 * v2 - g * (g * delta2 * delta2 + 2.0f * delta1 * v2));
		float tmp = g * delta2;

		float angle1 = Mathf.Atan((v2 + det) / (tmp));
		float angle2 = Mathf.Atan((v2 - det) / (tmp));

		float angleDeg1 = angle1 * Mathf.Rad2Deg;
		float angleDeg2 = angle2 * Mathf.Rad2Deg;

		float chosenAngle = angleDeg1;
		if (float.IsNaN(angleDeg1) || Mathf.Abs(m_idealAngle - angleDeg2) < Mathf.Abs(m_idealAngle - angleDeg1))
			chosenAngle = angleDeg2;

		if (float.IsNaN(chosenAngle))
			chosenAngle = 45.0f;

		// The yaw comes from the flat direction, and the negative Euler x pitches the launch
		// upward.
		Quaternion rotation = Quaternion.LookRotation(d2.normalized) * Quaternion.Euler(-chosenAngle, 0, 0);
		Vector3 vDir = rotation * Vector3.forward;
		m_velocity = vDir * m_speed;

		transform.rotation = Quaternion.LookRotation(vDir);
	}

	/// <summary>
	/// Keeps m_idealAngle fixed and solves the speed as sec(angle) * sqrt(g x^2 / (2 (x tan(angle)
	/// + h))). With 45 degrees, x 10, h 0 and g 9.81, the speed is about 9.9.
	/// </summary>
	private void DoAngleEngage()
	{
		// We want to get the x,y,z of our start point and endpoint (start and end)
		Vector3 startPosition = transform.position;

		Vector3 endPosition = Target.Position;
		if (Target.Targetable != null)
			endPosition = Target.Targetable.transform.position;

		Vector3 d = endPosition - startPosition;

		Vector3 d2 = d;
		d2.y = 0.0f;

		// square root of a2 + b2 = c2 let's get c by getting the magnitude (technically any vector (x,z) may be used as we are ignoring  Y axis to find  distance)
		float delta2 = d2.magnitude;

		// Height of the start point above the end point.
		float delta1 = startPosition.y - endPosition.y;

		// Keep in mind that the 45 degree angle arc creates the maximum horizontal distance (on 0-90 degrees), which would result in there being NO firing solution beyond the max distance for low velocity values. 
		// Also, this equation is found by combining vx = v0cos(theta) with vy=v0sin(theta) with d=vx*t and 0=vy*t-1/2 G t^2, where d is the distance traveled in the x direction, h is the height difference from the landing spot to the start location, vx is the velocity in the x direction, vy is the velocity in the y direction, theta is the angle at which the projectile is launched, and g is the acceleration of gravity (aka 9.8 meters per second).
		float g = Physics.gravity.magnitude;
		float angle = m_idealAngle;
		float secant = 1.0f / (Mathf.Cos(angle * Mathf.Deg2Rad));
		float temp = delta2 * Mathf.Tan(angle * Mathf.Deg2Rad) + delta1;
		float numerator = g * delta2 * delta2;
		// This needs temp > 0, meaning the target must lie below the launch line at this angle.
		float l = secant * Mathf.Sqrt(0.5f * numerator / temp);
		Quaternion rotation = Quaternion.LookRotation(d2.normalized) * Quaternion.Euler(-angle, 0, 0);
		Vector3 vDir = rotation * Vector3.forward;
		m_velocity = vDir * l;

		transform.rotation = Quaternion.LookRotation(vDir);
	}

	private bool FindHitAlongPath(Vector3 a_position, Vector3 a_direction, out Hit a_hit, float a_distance)
	{
		a_hit = default(Hit);

		RaycastHit[] raycastHits;
		if (m_radius > 0.0f)
			raycastHits = Physics.SphereCastAll(a_position, m_radius, a_direction, a_distance, m_collisionMask);
		else
			raycastHits = Physics.RaycastAll(a_position, a_direction, a_distance, m_collisionMask);

		for (int i = 0; i < raycastHits.Length; ++i)
		{
			RaycastHit raycastHit = raycastHits[i];
			Targetable raycastTarget = raycastHit.collider.GetTargetable();
			if (((raycastTarget == null) && (raycastHit.collider.gameObject.layer == m_actorLayer)) || m_hitColliders.Contains(raycastHit.collider))
			{
				continue;
			}

			if (raycastTarget == null || IsTarget(raycastTarget))
			{
				if (a_hit.Collider == null || raycastHit.distance < a_hit.Distance)
				{
					a_hit = new Hit
					{
						Collider = raycastHit.collider,
						Distance = raycastHit.distance
					};
				}
			}
		}

		// Catches colliders already touching the start point. It uses at least 0.1 when m_radius
		// is zero, and the last match found overrides any cast hit at distance 0.
		foreach (var collider in Physics.OverlapSphere(transform.position, Mathf.Max(0.1f, m_radius), m_collisionMask))
		{
			Targetable overlapTarget = collider.GetTargetable();
			if (((overlapTarget == null) && (collider.gameObject.layer == m_actorLayer)) || m_hitColliders.Contains(collider))
			{
				continue;
			}

			if (overlapTarget == null || IsTarget(overlapTarget))
			{
				a_hit = new Hit
				{
					Collider = collider,
					Distance = 0.0f
				};
			}
		}

		return a_hit.Collider != null;
	}

	private void Expire()
	{
		foreach(var obj in m_deactivateOnExpire)
			obj.SetActive(false);
		// The flag is set before the effects are stopped, so Update only waits from now on.
		m_isExpiring = true;

		EffectUtils.Stop(this);

		TriggerStopEffect();
	}
}
