/*
 * Fires an instant ray after engaging. It applies effects to the first targetable hit, or at the
 * hit point for anything else, and optionally shows a short-lived line tracer sweeping along the
 * ray. OnEngage creates the tracer on every m_tracerInterval-th Index, OnPostEngage casts and
 * shortens m_length to the hit distance, and Update animates the tracer until its life runs out,
 * then destroys it and disengages.
 */
using UnityEngine;

public class CombatProxyRay : CombatProxy
{
  //==================================================================================================================//
  //  Member Data                                                                                                     //
  //==================================================================================================================//

  [SerializeField]
  private float m_length = 20f;

  [SerializeField]
  private int m_tracerInterval = 5;

  [SerializeField]
  private LineRenderer m_tracerPrefab;

  [SerializeField]
  private float m_tracerLength;

  [SerializeField]
  private float m_tracerLife = 0.1f;

  [SerializeField]
  private Color m_tracerStartColor = Color.white;

  [SerializeField]
  private Color m_tracerEndColor = Color.white;

  private LineRenderer m_tracer;
  /// <summary>
  /// Counts down to zero; its ratio to m_tracerLife drives both position and fade.
  /// </summary>
  private float m_tracerLifeRemaining;

  private int m_collisionMask;

  //==================================================================================================================//
  //  Methods                                                                                                         //
  //==================================================================================================================//

  protected override void Awake()
  {
    base.Awake();

    m_collisionMask = Targetable.TeamMaskToLayerMask(TeamType.All);    
    m_collisionMask |= 1 << LayerMask.NameToLayer("Default");
    m_collisionMask |= 1 << LayerMask.NameToLayer("Ground");
    m_collisionMask |= 1 << LayerMask.NameToLayer("Actor");
    m_collisionMask |= 1 << LayerMask.NameToLayer("Obstacle");
  }

  private void Update()
  {
    if (m_tracer != null)
    {
      if (m_tracerLifeRemaining > 0f)
      {
        m_tracerLifeRemaining = Mathf.Max(0f, m_tracerLifeRemaining - Time.deltaTime);
        this.UpdateTracer();
        return;
      }

      GameObject.Destroy(m_tracer.gameObject);
      m_tracer = null;
    }

    // Without a tracer the proxy disengages on the first Update after engaging.
    this.Disengage();
  }

  protected override void OnEngage()
  {
    // With interval 5, indices 0, 5 and 10 get a tracer; zero or less disables tracers.
    if (m_tracerInterval > 0 && (Index % m_tracerInterval) == 0)
    {
      m_tracer = (LineRenderer)Object.Instantiate(m_tracerPrefab, transform.position, transform.rotation);
      // Positions are relative to the tracer, which sits at the muzzle with its rotation, so
      // Vector3.forward runs along the ray.
      m_tracer.useWorldSpace = false;
      m_tracerLifeRemaining = m_tracerLife;
      this.UpdateTracer();
    }
  }

  protected override void OnPostEngage()
  {
    RaycastHit raycastHit;

    // With no hit, nothing is applied and m_length keeps its full value.
    if (Physics.Raycast(transform.position, transform.forward, out raycastHit, m_length, m_collisionMask))
    {
      Targetable targetable = raycastHit.collider.GetTargetable();

      if (targetable != null && IsTarget(targetable))
      {
        ApplyEffects(new CombatTarget(targetable), transform);
      }
      else
      {
        // No actor has been hit, so apply effects at target point
        ApplyEffects( new CombatTarget( Targetable, raycastHit.point ), transform );
      }

      // Shortening m_length makes the tracer end at the impact point.
      m_length = raycastHit.distance;
    }
  }

  private void UpdateTracer()
  {
    // The ratio falls from 1 to 0 over the tracer's life, so the start point slides from 0 to
    // m_length. E.g. length 20 halfway through gives start 10, and with m_tracerLength 2 the end
    // is 12.
    float normalized = m_tracerLifeRemaining / m_tracerLife;

    float startScale = (1f - normalized) * m_length;
    float endScale = startScale + m_tracerLength;

    if (m_tracerLength == 0f)
    {
      // With no tracer length the end is m_length minus start; e.g. length 20 a quarter through
      // gives start 5 and end 15.
      endScale = m_length - startScale;
    }

    m_tracer.SetPosition(0, Vector3.forward * startScale);
    m_tracer.SetPosition(1, Vector3.forward * endScale);

    // Both colours fade out together with the remaining life.
    m_tracerStartColor.a = m_tracerEndColor.a = normalized;
    m_tracer.startColor = m_tracerStartColor;
    m_tracer.endColor = m_tracerEndColor;
  }
}
