/*
 * Moves a projectile forward each frame, optionally homing, and sweeps the travelled path for the
 * nearest valid hit. It applies combat effects to a struck target, or at its own position when it
 * hits scenery or reaches its range. Engaging sets its speed, registers it with CombatManager and
 * checks for an immediate overlap. Expire stops visuals, plays an impact effect named after the
 * struck material and unregisters it; Update then disengages once particles and audio finish. A
 * running reflect action on the struck actor can redirect it, after which IsTarget narrows what it
 * may hit. TestForFutureHit predicts when it would reach a given target.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class CombatProxyProjectile : CombatProxy
{
  //==================================================================================================================//
  //  Member Data                                                                                                     //
  //==================================================================================================================//

  [SerializeField]
  private float m_range = 20f;

  [SerializeField]
  private float m_speed = 50f;

  /// <summary>
  /// Speed spread across a multi-spawn volley; see OnEngage.
  /// </summary>
  [SerializeField]
  private Vector2 m_speedDistribution = Vector2.zero;
  
  [SerializeField]
  private GameObject[] m_deactivateOnExpire;

  [SerializeField]
  private float m_trackingSpeed = 0f;

  [SerializeField]
  private float m_radius = 0f;

  [SerializeField]
  private bool m_useTargetRange = false;  
  
  [SerializeField]
  private bool m_disengageOnHit = true;   

  [SerializeField]
  private bool m_mirrorOnReflect = false;  

  [SerializeField]
  private bool m_canReflect = true; 

  /// <summary>
  /// Seconds after Awake during which the Default and Ground layers stay out of the collision mask;
  /// zero or less includes them from the start.
  /// </summary>
  [SerializeField]
  private float m_ignoreDefaultAndGround = 0f;

  [SerializeField]
  private bool m_canTargetProne = false;

  [SerializeField]
  private bool m_onlyHitTarget = false;

  [SerializeField]
  private bool m_activateOnMiss = true;

  [SerializeField]
  private bool m_sampleNavMesh = false;

  /// <summary>
  /// Serves both as the look-ahead time for NavMesh sampling and as the SmoothDamp smoothing time.
  /// </summary>
  [SerializeField]
  private float m_sampleNavMeshLookAhead = 0.25f;

  /// <summary>
  /// Targetables already hit; IsTarget rejects them, so a projectile that does not disengage on hit
  /// damages each target once.
  /// </summary>
  private List<Targetable> m_targets = new System.Collections.Generic.List<Targetable>();

  /// <summary>
  /// Hold target set by Reflect. While it is non-null it skips range expiry, forces homing at full
  /// turn, and is the only thing that can be hit, since scenery and other targets fail the checks.
  /// </summary>
  private Targetable m_reflectTarget = null;
  /// <summary>
  /// After a reflection, whether only the new Target may be hit, or also anything else that passes
  /// the normal checks.
  /// </summary>
  private bool m_reflectOnlyTargetsSource = true;

  private int m_collisionMask;
  private int m_actorLayer;
  private float m_distance = 0f;
  private bool m_isReflected = false;
  private bool m_isExpiring = false;
  private bool m_permanent = false;
  /// <summary>
  /// Time at which FindHitAlongPath restores Default and Ground to the mask; it is null once they
  /// are restored or if they were never removed.
  /// </summary>
  private float? m_ignoreDefaultAndGroundStopTime;
  private float m_projectileSpeed;

  /// <summary>
  /// Height offset to the NavMesh at launch; the smoothing in Update pulls the tracked offset back
  /// toward this to keep the starting clearance.
  /// </summary>
  private float m_heightAboveNavMesh;
  private float m_lastHeightAboveNavMesh;
  private float m_heightVelocity;

  /// <summary>
  /// Material name of the last non-terrain collider hit, passed to the effect set on Expire.
  /// </summary>
  private string m_impactEffect = string.Empty;

  //==================================================================================================================//
  //  Properties                                                                                                      //
  //==================================================================================================================//

  public bool CanReflect
  {
    get { return m_canReflect; }
  }

  public bool IsReflected
  {
    get { return m_isReflected; }
  }

  public bool ReflectOnlyTargetsSource
  {
    get { return m_reflectOnlyTargetsSource; }
    set { m_reflectOnlyTargetsSource = value; }
  }

  public bool IsExpiring
  {
    get { return m_isExpiring; }
  }

  public bool Permanent
  {
    set { m_permanent = value; }
  }

  //==================================================================================================================//
  //  Methods                                                                                                         //
  //==================================================================================================================//

  protected override void Awake()
  {
    base.Awake();

    m_projectileSpeed = m_speed;

    m_collisionMask = Targetable.TeamMaskToLayerMask(TeamType.All);

    if (m_ignoreDefaultAndGround <= 0f)
    {
      m_collisionMask |= 1 << LayerMask.NameToLayer("Default");
      m_collisionMask |= 1 << LayerMask.NameToLayer("Ground");
    }
    else
    {
      m_ignoreDefaultAndGroundStopTime = Time.time + m_ignoreDefaultAndGround;
    }

    // Actor colliders are in the mask, but CanHitCollider rejects the Actor layer, so they count
    // only when they carry a Targetable.
    m_collisionMask |= 1 << LayerMask.NameToLayer("Actor");
    m_collisionMask |= 1 << LayerMask.NameToLayer("Obstacle");
    m_actorLayer = LayerMask.NameToLayer("Actor");
  }

  private void Update()
  {
    // Permanent projectiles neither move nor expire; Expire also ignores them.
    if (m_permanent)
      return;

    // An expiring projectile no longer moves; it waits for its particles and audio to stop before
    // disengaging.
    if (m_isExpiring)
    {
      if (!EffectUtils.IsAlive<CombatProxyProjectile>(this) && !EffectUtils.IsAudioAlive<CombatProxyProjectile>(this))
      {
        Disengage();
      }
    }
    else
    {
      // standard projectile expire
      if (m_reflectTarget == null && m_range > 0f && m_distance >= m_range)
      {
        // A range of zero or less never expires by distance. With m_activateOnMiss, effects land
        // at the current position with no target actor.
        if (m_activateOnMiss)
        {
          ApplyEffects(new CombatTarget(Targetable, transform.position), transform);
        }

        Expire();
        return;
      }

      // Scaled by the source's Controller like projectile speed; zero disables homing unless a
      // hold target is set.
      float trackingSpeed = GetTrackingSpeed();

      if (m_reflectTarget != null || trackingSpeed > 0f)
      {
        // standard homing projectile code
        Vector3 targetPosition = Target.Position;

        if (m_reflectTarget != null || Target.Targetable != null)
        {
          targetPosition = m_reflectTarget != null ? m_reflectTarget.AimTransform.position : Target.Targetable.AimTransform.position;
        }

        Vector3 toTarget = targetPosition - this.transform.position;
        Vector3 normalized = toTarget.normalized;
        Quaternion targetRotation = Quaternion.LookRotation(normalized);

        // A hold target snaps rotation at once; normal homing turns at most trackingSpeed degrees
        // per second, e.g. 90 at 60 fps is 1.5 degrees a frame.
        if (m_reflectTarget != null)
        {
          this.transform.rotation = targetRotation;
        }
        else
        {
          this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, targetRotation, trackingSpeed * Time.deltaTime);
        }
      }

      float speed = GetSpeed();
      // Only this frame's travel is swept, so hits between frames are not skipped.
      float distance = speed * Time.deltaTime;

      if (distance > 0f)
      {
        CombatProxyProjectile.Hit hit = new CombatProxyProjectile.Hit();

        if (this.FindHitAlongPath(this.transform.position, this.transform.forward, out hit, distance))
        {
          Targetable targetable = hit.Collider.GetTargetable();

          if (targetable != null && IsTarget(targetable))
          {
            if (TestReflect(targetable))
            {
              // On reflection the projectile moves to the contact point and keeps flying;
              // TestReflect has already turned it.
              this.transform.position += this.transform.forward * hit.Distance;
              return;
            }
            else if (!TestDefend(targetable))
            {
              // A defended hit applies nothing and records nothing, but still reaches the
              // disengage check below.
              ApplyEffects(new CombatTarget(targetable), transform);

              m_targets.Add(targetable);
            }
          }
          else
          {
            // No actor has been hit, so apply effects at target point
            ApplyEffects(new CombatTarget(Targetable, transform.position), transform);
          }

          // Without m_disengageOnHit the projectile carries on and moves its full distance below,
          // with m_targets preventing a repeat hit on the same target.
          if (m_disengageOnHit)
          {
            CombatProxy proxy = hit.Collider.GetComponent<CombatProxy>();

            if (proxy != null)
            {
              proxy.TriggerImpactEffect(Model);
            }

            // Moved to the contact point so the impact effect plays where it struck.
            this.transform.position += this.transform.forward * hit.Distance;

            // Kind of hacky. Playing vfx based off ground impacts if possible.
            if (hit.Collider != null && (hit.Collider as TerrainCollider) == null)
            {
              m_impactEffect = hit.Collider.material.name.Replace( " (Instance)", string.Empty );
            }

            this.Expire();

            return;
          }
        }

        transform.position += transform.forward * distance;
        // Only actual movement counts toward m_range, and TestReflect resets it.
        m_distance += distance;

        // Have to sample for NavMesh instead of terrain height because travel across ground sloped polygons, such as bridges, must also be accounted for.
        if ( m_sampleNavMesh )
        {
          Vector3 lookAheadPos = transform.position + ( transform.forward * speed * m_sampleNavMeshLookAhead );

          float? sampleHeight = SampleHeightAboveNavMesh( lookAheadPos );

          if ( sampleHeight != null )
          {
            m_lastHeightAboveNavMesh = sampleHeight.Value;

          }

          // SmoothDamp pulls the sampled offset toward the launch offset, and the difference moves
          // the projectile. For example, launch offset -1 (one unit above the mesh) with ground
          // rising to give -0.5, smoothed to -0.8, yields offset 0.3, so the projectile rises 0.3.
          float smoothLastHeight = Mathf.SmoothDamp( m_lastHeightAboveNavMesh, m_heightAboveNavMesh, ref m_heightVelocity, m_sampleNavMeshLookAhead );
          float offset = m_lastHeightAboveNavMesh - smoothLastHeight;
          m_lastHeightAboveNavMesh = smoothLastHeight;

          transform.position += transform.up * offset;
        }
      }
    }
  }

  public float? TestForFutureHit(Targetable a_target, bool a_reflectOnly, bool a_ignoreDodge = false)
  {
    return TestForFutureHit(a_target, transform.position, transform.forward, a_reflectOnly, a_ignoreDodge);
  }

  public float? TestForFutureHit(Targetable a_target, CombatEffectProxy a_effect, Vector3 a_position, Vector3 a_forward, bool a_reflectOnly, bool a_ignoreDodge = false)
  {
    // Effect is swapped in so IsTarget and GetSpeed use the supplied effect, then set back to
    // null.
    this.Effect = a_effect;

    float? time = TestForFutureHit(a_target, a_position, a_forward, a_reflectOnly, a_ignoreDodge);

    this.Effect = null;

    return time;
  }

  private float? TestForFutureHit(Targetable a_target, Vector3 a_position, Vector3 a_forward, bool a_reflectOnly, bool a_ignoreDodge)
  {
    // Expiring projectiles report no hit; with a_reflectOnly, a projectile that cannot be
    // reflected also reports none.
    if (!m_isExpiring && (m_canReflect || !a_reflectOnly) && IsTarget(a_target, a_ignoreDodge))
    {
      Vector3 start = a_position;
      Vector3 end = a_target.AimTransform.position;
      Vector3 direction = end - start;
      float distance = direction.magnitude;
      float angle = MathUtils.QuickAngle(direction.normalized, a_forward);

      if (angle < 90f)
      {
        // The perpendicular miss distance is sin(angle) times the range to the target, and the
        // time is the forward projection over speed. E.g. a target 10 units away at 30 degrees is
        // 5 units off the path; at speed 50 it is hit after 8.66 / 50, about 0.17 s, if the radii
        // sum to at least 5.
        float finalDistance = Mathf.Sin(angle * Mathf.Deg2Rad) * distance;

        if (finalDistance <= a_target.Radius + m_radius)
        {
          float dot = Vector3.Dot(direction, a_forward);
          float timeUntilHit = dot / GetSpeed();

          return timeUntilHit;
        }
      }
    }

    return null;
  }

  public void Reflect(Targetable a_target)
  {
    m_reflectTarget = a_target;
  }

  public void CancelReflect(Targetable a_target)
  {
    m_reflectTarget = null;
  }

  protected override void OnEngage()
  {
    m_projectileSpeed = m_speed;

    if (Effect.SpawnedQuantity > 1)
    {
      // Spreads a volley's speeds: quantity 3 with distribution (0, 10) adds about 3.3, 6.7 and 10
      // for spawn indices 0, 1 and 2.
      m_projectileSpeed += Mathf.Lerp(m_speedDistribution.x, m_speedDistribution.y, (Effect.SpawnIndex + 1f) / Effect.SpawnedQuantity);
    }

    if ( m_sampleNavMesh )
    {
      float? height = SampleHeightAboveNavMesh( transform.position );
      // The launch height becomes the reference that Update's smoothing holds to.
      m_heightAboveNavMesh = m_lastHeightAboveNavMesh = height.Value;
    }

    // Registration is undone in Expire.
    CombatManager.Instance.AddProjectile( this );

    if (m_useTargetRange)
    {
      Vector3 position = transform.position;
      Vector3 targetPosition = Target.Position;

      if (Target.Targetable != null)
      {
        targetPosition = Target.Targetable.AimTransform.position;
      }

      // Range becomes the launch distance to the target, so the projectile expires there,
      // detonating if m_activateOnMiss.
      m_range = (targetPosition - position).magnitude;
    }

    Collider col = null;

    // Looks for something already overlapping the spawn point; a minimum radius of 0.1 lets a
    // zero-radius projectile detect contact.
    foreach (Collider collider in Physics.OverlapSphere(transform.position, Mathf.Max(0.1f, m_radius), m_collisionMask))
    {
      Targetable targetable = collider.GetTargetable();

      if (targetable != null || CanHitCollider(collider))
      {
        // target could be the reflect target
        if (targetable == m_reflectTarget || (m_reflectTarget == null && IsTarget(targetable)))
        {
          // Scenery is taken only when nothing is chosen yet, a Targetable replaces any earlier
          // pick, and candidates behind the projectile are skipped.
          if (col == null || targetable != null)
          {
            Vector3 vec = (collider.transform.position - transform.position).normalized;
            float dot = Vector3.Dot(vec, transform.forward);

            if (dot >= 0f)
            {
              col = collider;
            }
          }
        }
      }
    }

    if (col != null)
    {
      Targetable targetable = col.GetTargetable();

      if (targetable != null && IsTarget(targetable))
      {
        if (TestReflect(targetable))
        {
          // Reflected at launch: returns before the disengage check so the projectile keeps
          // flying.
          return;
        }

        ApplyEffects(new CombatTarget(targetable), transform);

        m_targets.Add(targetable);
      }
      else
      {
        // No actor has been hit, so apply effects at target point
        ApplyEffects(new CombatTarget(Targetable, transform.position), transform);
      }

      if (m_disengageOnHit)
      {
        CombatProxy proxy = col.GetComponent<CombatProxy>();

        if (proxy != null)
        {
          proxy.TriggerImpactEffect(Model);
        }

        if (col != null)
        {
          m_impactEffect = col.material.name.Replace( " (Instance)", string.Empty );
        }
        
        this.Expire();
      }
    }
  }

  protected override void OnDisengage()
  {
    // Clearing the hit list lets the projectile hit the same targets again on a later engage.
    m_targets.Clear();
  }

  private bool TestReflect(Targetable a_target)
  {
    if (m_canReflect)
    {
      Actor actor = a_target.GetComponent<Actor>();

      if (actor != null)
      {
        IActionReflect reflect = actor.GetRunningAction<IActionReflect>();

        if (reflect != null && reflect.CanReflect(this))
        {
          reflect.OnReflect(this);

          m_reflectTarget = null;
          m_isReflected = true;
          // Takes the reflector's chosen target, and restarts the range count by zeroing
          // m_distance.
          Target = new CombatTarget(reflect.GetReflectTarget(this));
          m_distance = 0f;

          if (m_mirrorOnReflect)
          {
            // Mirroring reverses the flight path; otherwise it aims straight at the new target.
            this.transform.forward = -this.transform.forward;
          }
          else
          {
            this.transform.LookAt(Target.Targetable.AimTransform);
          }

          return true;
        }
      }
    }

    return false;
  }  
  
  private bool TestDefend(Targetable a_target)
  {
    if (m_canReflect)
    {
      Actor actor = a_target.GetComponent<Actor>();

      if (actor != null)
      {
        IActionReflect reflect = actor.GetRunningAction<IActionReflect>();

        if (reflect != null && reflect.CanDefend(this))
        {
          // Unlike a reflection, a defence keeps Target and heading, and the caller applies no
          // effects.
          reflect.OnDefend(this);

          m_reflectTarget = null;
          
          return true;
        }
      }
    }

    return false;
  }

  private bool IsTarget(Targetable a_target, bool a_ignoreDodge  = false)
  {
    // The hold target passes before every other check, including the already-hit list.
    if (a_target == m_reflectTarget)
    {
      return true;
    }

    if (m_isReflected)
    {
      // A reflected projectile may hit its new Target even if that target was hit before.
      if (a_target == Target.Targetable)
        return true;
      if (m_reflectOnlyTargetsSource)
        return false;
    }

    if (m_targets.Contains(a_target))
      return false;

    Actor actor = a_target.GetComponent<Actor>();

    if (actor != null)
    {
      ActionDodge dodge = actor.GetRunningAction<ActionDodge>();

      // A running dodge excludes the target only while ducking; the prone check runs when there is
      // no dodge or a_ignoreDodge is set.
      if (dodge != null && !a_ignoreDodge)
      {
        if (dodge.IsDucking)
          return false;
      }
      else
      {
        Controller controller = a_target.GetComponent<Controller>();

        if (!m_canTargetProne && controller != null && controller.IsProne())
          return false;
      }
    }

    if (m_onlyHitTarget)
    {
      if (Target.Targetable != a_target)
        return false;
    }

    return base.IsTarget(a_target);
  }

  private bool FindHitAlongPath(Vector3 a_position, Vector3 a_direction, out CombatProxyProjectile.Hit a_hit, float a_distance)
  {
    // Restores Default and Ground once the delay from Awake has passed.
    if (m_ignoreDefaultAndGroundStopTime != null && Time.time > m_ignoreDefaultAndGroundStopTime.Value)
    {
      m_ignoreDefaultAndGroundStopTime = null;

      m_collisionMask |= 1 << LayerMask.NameToLayer("Default");
      m_collisionMask |= 1 << LayerMask.NameToLayer("Ground");
    }

    a_hit = new CombatProxyProjectile.Hit();
    RaycastHit[] hits;

    // A sphere cast with a radius, otherwise a thin ray.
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
      RaycastHit rch = hits[i];
      Targetable targetable = rch.collider.GetTargetable();

      if (targetable != null || CanHitCollider(rch.collider))
      {
        // A null Targetable equals a null hold target, so scenery qualifies only while no hold
        // target is set; the nearest qualifying cast hit wins.
        if (targetable == m_reflectTarget || (m_reflectTarget == null && IsTarget(targetable)))
        {
          if (a_hit.Collider == null || rch.distance < a_hit.Distance)
            a_hit = new CombatProxyProjectile.Hit() { Collider = rch.collider, Distance = rch.distance };
        }
      }
    }

    foreach (Collider col in Physics.OverlapSphere(this.transform.position, Mathf.Max(0.1f, m_radius), m_collisionMask))
    {
      Targetable targetable = col.GetTargetable();

      if (targetable != null || CanHitCollider(col))
      {
        // target could be the reflect target
        if (targetable == m_reflectTarget || (m_reflectTarget == null && IsTarget(targetable)))
        {
          // An overlap at the current position overrides the cast result with distance zero, so
          // the projectile never passes something it already touches; the last qualifying overlap
          // wins.
          a_hit = new CombatProxyProjectile.Hit() { Collider = col, Distance = 0f };
        }
      }
    }

    return a_hit.Collider != null;
  }

  public void Expire()
  {
    if (m_permanent)
      return;

    for (int i = 0; i < m_deactivateOnExpire.Length; i++)
    {
      m_deactivateOnExpire[i].SetActive(false);
    }

    // Setting this switches Update to waiting for particles and audio to finish.
    m_isExpiring = true;
    EffectUtils.Stop<CombatProxyProjectile>(this);
    TriggerStopEffect();

    if (m_effectSet)
    {
      m_effectSet.Trigger(m_impactEffect, m_model, null, EffectController.EffectChannel.None);
    }

    CombatManager.Instance.RemoveProjectile( this );
  }

  private float GetSpeed()
  {
    // Reads Effect.Source on every call, so Effect must be set while moving or predicting hits.
    Controller controller = Effect.Source.GetComponent<Controller>();

    if (controller != null)
    {
      return controller.CalculateProjectileSpeed(m_projectileSpeed);
    }
    
    return m_projectileSpeed;
  }

  private float GetTrackingSpeed()
  {
    Controller controller = Effect.Source.GetComponent<Controller>();

    if ( controller != null )
    {
      return controller.CalculateProjectileSpeed( m_trackingSpeed );
    }

    return m_trackingSpeed;
  }

  public void UpdateProjectileSpeed()
  {
    // Resets to base speed, dropping any volley spread added in OnEngage.
    m_projectileSpeed = m_speed;
  }

  private float? SampleHeightAboveNavMesh( Vector3 a_position )
  {
    NavMeshHit hit;

    if ( NavMesh.SamplePosition( a_position, out hit, float.MaxValue, NavMesh.AllAreas ) )
    {
      // Negative when the position is above the mesh; e.g. a position at y 5 over mesh y 3 gives
      // -2.
      return ( hit.position.y - a_position.y );
    }

    return null;
  }

  private bool CanHitCollider(Collider a_collider)
  {
    // Actor-layer colliders count only through their Targetable, and ragdoll bodies never block.
    if (a_collider.gameObject.layer == m_actorLayer)
      return false;

    Rigidbody body = a_collider.attachedRigidbody;

    if (body != null && body.GetComponent<RagdollBody>() != null)
      return false;

    return true;
  }

  private struct Hit
  {
    /// <summary>
    /// Null Collider means no hit was found.
    /// </summary>
    public Collider Collider;
    public float Distance;
  }
}
