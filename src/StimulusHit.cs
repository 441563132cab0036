/*
 * Describes one hit: its id, the CombatEffectHit, the incoming direction, whether it was blocked
 * or breaks blocks, and the game time it was made. CalculateAngle turns the direction into a
 * signed horizontal angle relative to a receiving transform, and CalculateVerticalDirection maps
 * the effect's vertical direction to a number.
 */
using UnityEngine;

public class StimulusHit : Stimulus {
  private string m_id = "";
  private CombatEffectHit m_effect = null;
  private Vector3 m_direction = Vector3.zero;
  private float m_time = -1;
  private bool m_blocked = false;
  private bool m_blockBreaker = false;

  public StimulusHit(string a_id, CombatEffectHit a_effect, Vector3 a_direction, bool a_blocked, bool a_blockBreaker) {
    m_id = a_id;
    m_effect = a_effect;
    m_direction = a_direction;
    // Stamped with game time at construction, so Time tells when the stimulus was created.
    m_time = UnityEngine.Time.time;
    m_blocked = a_blocked;
    m_blockBreaker = a_blockBreaker;
  }

  /// <summary>
  /// Takes the id from the effect's HitId, so a_effect must not be null here.
  /// </summary>
  public StimulusHit(CombatEffectHit a_effect, Vector3 a_direction, bool a_blocked = false, bool a_blockBreaker = false) {
    m_id = a_effect.HitId;
    m_effect = a_effect;
    m_direction = a_direction;
    m_time = UnityEngine.Time.time;
    m_blocked = a_blocked;
    m_blockBreaker = a_blockBreaker;
  }

  public string Id {
    get { return m_id; }
  }

  public CombatEffectHit Effect {
    get { return m_effect; }
  }

  public Vector3 Direction {
    get { return m_direction; }
  }

  public float Time {
    get { return m_time; }
  }

  public bool Blocked {
    get { return m_blocked; }
  }

  public bool BlockBreaker {
    get { return m_blockBreaker; }
  }

  /// <summary>
  /// Measures the flattened hit direction against the transform's backward vector, so a hit from
  /// the front is compared with -forward. Left and Right effects first turn the direction a quarter
  /// turn about Y unless a_ignoreDirection is set. A negative component along the transform's right
  /// makes the angle negative.
  /// </summary>
  public float CalculateAngle(Transform a_transform, bool a_ignoreDirection = false) {
    // directions are inverted: forward of transform corresponds to backwards of hit
    Vector3 direction = m_direction;
    // Zeroing y keeps only the horizontal part; a purely vertical direction normalizes to the zero
    // vector.
    direction.y = 0.0f;
    direction.Normalize();

    if (!a_ignoreDirection) {
      // Left turns by +90 degrees and Right by -90 about Y; other directions keep the identity.
      Quaternion rotation = Quaternion.identity;
      switch (m_effect.Direction) {
      case HitDirection.Left:
        rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        break;
      case HitDirection.Right:
        rotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
        break;
      }
      direction = rotation * direction;
    }

    float angle = MathUtils.QuickAngle(-a_transform.forward, direction);
    // direction is inverted: right of transform corresponds to left of hit
    if (Vector3.Dot(a_transform.right, direction) < 0.0f) {
      angle = -angle;
    }
    return angle;
  }

  /// <summary>
  /// Any value outside the four cases falls back to 1, the same as Normal.
  /// </summary>
  public float CalculateVerticalDirection() {
    switch (m_effect.VerticalDirection) {
    case HitDirectionVertical.Upward:
      return 2.0f;
    case HitDirectionVertical.Normal:
      return 1.0f;
    case HitDirectionVertical.Gut:
      return 0.0f;
    case HitDirectionVertical.Downward:
      return -1.0f;
    }
    return 1.0f;
  }
}
