/*
 * Moves a throw-targeting marker from stick input. Each OnProcess reads the move axis and adds a
 * sensitivity bonus that grows while the stick stays pinned near full deflection. It then passes
 * the frame's delta to Move. Move pushes the child locator, keeps it within m_locatorTolerance of
 * this object and within Range of InitialPosition, and hands its position to MoveTo. MoveTo snaps
 * that point to ground found by a downward raycast and clamps its height around InitialPosition.
 * It moves this object only onto a navmesh point reachable by a complete path. OnInit must run
 * first because it creates the path object that MoveTo reuses.
 */
using System;
using UnityEngine;
using Fentera;

public class PlayerCombatThrowHelper : PlayerCombatHelper
{
  [SerializeField]
  private Transform m_locator;

  [SerializeField]
  private float m_heightTolerance = 3f,
                m_locatorTolerance = 2f;

  [SerializeField]
  private float m_inputSensitivity = 1f;

  /// <summary>
  /// Threshold is a stick magnitude from 0 to 1; input below it restarts the bonus timer.
  /// </summary>
  [SerializeField]
  private InputPinBonus m_inputPinBonus = new InputPinBonus
  {
    Threshold = 0.975f
  };

  [SerializeField]
  private Transform m_targetIndicator;

  private UnityEngine.AI.NavMeshPath m_navMeshPath;
  /// <summary>
  /// Last ground hit from MoveTo, read only by OnDrawGizmos; it is null when the raycast missed.
  /// </summary>
  private Vector3? m_rayHitPoint;
  private float m_inputPinTimer;
  private bool m_singleTargetMode;

  public override Vector3 TargetPosition
  {
    get
    {
      // Single-target modes aim at the chosen enemy, so Target must already be set, as OnProcess
      // does each frame.
      if (m_singleTargetMode)
      {
        return Target.transform.position;
      }

      return base.TargetPosition;
    }
  }

  private void OnDrawGizmos()
  {
    Gizmos.matrix = Matrix4x4.identity;

    Vector3 _position = m_locator.position;

    // Draws the vertical span the ground raycast in MoveTo covers, using the same offsets from
    // InitialPosition's height.
    float _localPlayerHeight = _position.y - InitialPosition.y;
    float _minHeight = m_heightTolerance - _localPlayerHeight;
    float _maxHeight = m_heightTolerance + _localPlayerHeight;

    Vector3 _minHeightPoint = _position + Vector3.up * _minHeight;
    Vector3 _maxHeightPoint = _position + Vector3.down * _maxHeight;

    Gizmos.color = Color.green;
    Gizmos.DrawSphere(_minHeightPoint, 0.1f);
    Gizmos.DrawSphere(_maxHeightPoint, 0.1f);
    Gizmos.color = Color.yellow;
    Gizmos.DrawLine(_minHeightPoint, _maxHeightPoint);

    if (m_rayHitPoint != null)
    {
      Gizmos.color = Color.red;
      Gizmos.DrawSphere((Vector3)m_rayHitPoint, 0.1f);
    }
  }

  public override void MoveTo(Vector3 a_position, float a_tolerance = 0.5F)
  {
    float _maxHeight = a_position.y - InitialPosition.y;
    // The ray starts m_heightTolerance above InitialPosition whatever the candidate's height.
    // Example: with InitialPosition.y 0, tolerance 3 and a_position.y 1, it starts at 1 + (3 - 1)
    // = 3 and, being 6 long, reaches y -3.
    float _minHeight = m_heightTolerance - _maxHeight;

    RaycastHit _hit;

    if (Physics.Raycast(a_position + Vector3.up * _minHeight,
                        Vector3.down,
                        out _hit,
                        m_heightTolerance * 2f,
                        1))
    {
      a_position = _hit.point;
      m_rayHitPoint = _hit.point;
    }
    else
    {
      m_rayHitPoint = null;
    }

    // _heightAboveInitial is the lower bound and _heightBelowInitial the upper one, so the clamp
    // keeps y within m_heightTolerance of InitialPosition.
    float _heightAboveInitial = InitialPosition.y - m_heightTolerance;
    float _heightBelowInitial = InitialPosition.y + m_heightTolerance;

    a_position.y = Mathf.Clamp(a_position.y, _heightAboveInitial, _heightBelowInitial);

    UnityEngine.AI.NavMeshHit _navMeshHit;
    if (UnityEngine.AI.NavMesh.SamplePosition(a_position, out _navMeshHit, a_tolerance, NavAreaMask))
    {
      // Sampling can land outside the clamped band, so the sampled height is checked again.
      if (_navMeshHit.position.y >= _heightAboveInitial &&
          _navMeshHit.position.y <= _heightBelowInitial)
      {
        // This object moves only to points with a complete path from InitialPosition. On any
        // failure it stays put, while the locator keeps the position Move gave it.
        if ((UnityEngine.AI.NavMesh.CalculatePath(InitialPosition,
                                                 _navMeshHit.position,
                                                 NavAreaMask,
                                                 m_navMeshPath) &&
             m_navMeshPath.status == UnityEngine.AI.NavMeshPathStatus.PathComplete))
        {
          Vector3 _currentMove = a_position - transform.position;
          _currentMove.y = 0f;
          _currentMove.Normalize();
          Vector3 _navMove = _navMeshHit.position - transform.position;
          _navMove.y = 0f;
          _navMove.Normalize();

          // 0.707 is about cos 45°. If the snapped point lies within 45° of the requested
          // direction on the ground plane, the locator is pulled back onto this object.
          if (Vector3.Dot(_currentMove, _navMove) > 0.707f)
          {
            m_locator.localPosition = Vector3.zero;
          }

          transform.position = _navMeshHit.position;
        }
      }
    }
  }

  protected override void OnInit()
  {
    m_singleTargetMode = Mode == AbilityThrown.TargetMode.Single || Mode == AbilityThrown.TargetMode.SingleProjectile;

    m_locator.localPosition = Vector3.zero;
    // This single path object is reused by every CalculatePath call in MoveTo.
    m_navMeshPath = new UnityEngine.AI.NavMeshPath();
  }

  protected override bool OnProcess(float a_dt)
  {
    Vector2 _axis = InputManager.Instance.GetRelativeAxis(InputAxis.Move);

    // The timer keeps growing only while the stick stays at or above Threshold; any dip below it
    // resets the timer to zero.
    m_inputPinTimer += a_dt;

    if (_axis.magnitude < m_inputPinBonus.Threshold)
    {
      m_inputPinTimer = 0f;
    }

    // Example: after 0.5 s pinned with Time 1, _t is 0.5. The curve maps that to the blend factor
    // between Bonus.x and Bonus.y. Past Time, _t exceeds 1 and the curve decides the result.
    float _t = m_inputPinTimer / m_inputPinBonus.Time;
    float _mt = m_inputPinBonus.Curve.Evaluate(_t);
    float _bonus = Mathf.Lerp(m_inputPinBonus.Bonus.x, m_inputPinBonus.Bonus.y, _mt);

    float _sensitivity = m_inputSensitivity + _bonus;
    Vector3 _direction = new Vector3(_axis.x, 0, _axis.y);

    // Multiplying by a_dt makes the speed per second rather than per frame.
    Move(_direction * _sensitivity * a_dt);

    if (m_singleTargetMode)
    {
      // Searches within 1.4 units of this object; the last argument is true only in
      // SingleProjectile mode.
      Target = TargetUtils.GetClosestAliveTarget(transform.position,
                                                 1.4f,
                                                 TeamType.Enemy,
                                                 Mode == AbilityThrown.TargetMode.SingleProjectile);
      if (Target != null)
      {
        m_targetIndicator.transform.position = Target.transform.position;
      }
      else
      {
        // With no target, the indicator returns onto this object.
        m_targetIndicator.transform.localPosition = Vector3.zero;
      }
    }

    return true;
  }

  private void Move(Vector3 a_delta)
  {
    Vector3 _dirToLocator = m_locator.position - transform.position;
    // Turning more than about 45° away from the locator's offset drops its lead. Zero input or a
    // zero offset also gives a dot of 0 and resets it.
    if(Vector3.Dot(a_delta.normalized, _dirToLocator.normalized) < 0.707f)
    {
      m_locator.localPosition = Vector3.zero;
    }

    Vector3 _distToAttackRadius = InitialPosition - m_locator.position;
    _distToAttackRadius.y= 0f;

    // The part of this frame's delta that points back toward InitialPosition, never negative.
    float _distScaler = Mathf.Max(0, Vector3.Dot(_distToAttackRadius.normalized, a_delta));

    // If the inward step would bring the locator inside TargetingRadius, that component is
    // removed, so the marker slides around the radius instead of crossing it. Example: 3 units
    // out, radius 2.5 and a 0.6 inward step gives 2.4 < 2.5, so the step is dropped.
    if (_distToAttackRadius.magnitude - _distScaler < TargetingRadius)
    {
      a_delta -= _distToAttackRadius.normalized * _distScaler;
    }

    Vector3 _position = m_locator.position + a_delta;
    Vector3 _moveDelta = _position - transform.position;
    _moveDelta.y = 0f;

    // The locator's lead over this object is capped on the ground plane, with its height offset
    // zeroed.
    _moveDelta = Vector3.ClampMagnitude(_moveDelta, m_locatorTolerance);
    m_locator.localPosition = _moveDelta;

    _distToAttackRadius = m_locator.position - InitialPosition;
    _distToAttackRadius.y = 0f;

    // The locator is then kept within Range of InitialPosition horizontally, while its own height
    // is preserved.
    _distToAttackRadius = Vector3.ClampMagnitude(_distToAttackRadius, Range);

    m_locator.position = new Vector3(InitialPosition.x + _distToAttackRadius.x,
                                     m_locator.position.y,
                                     InitialPosition.z + _distToAttackRadius.z);

    // MoveTo then drags this object after the locator, subject to the ground and navmesh checks.
    MoveTo(m_locator.position, 0.5f);
  }

  [Serializable]
  public class InputPinBonus
  {
    public float Threshold;
    public float Time;
    public Vector2 Bonus;
    public AnimationCurve Curve;
  }
}
