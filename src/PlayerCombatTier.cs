/*
 * Chooses the next attack within one combo tier. The list of attacks is filled in Start from child
 * PlayerCombatAttack components, so GetNextAttack returns null before that. Among valid attacks it
 * prefers the smallest LastTime. The previous attack's transitions filter that choice. When the
 * previous tier's stage shifted right by one equals this tier's stage, its tier transition filters
 * it too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerCombatTier : MonoBehaviour
{
  [SerializeField]
  private CombatStage m_combatStage = CombatStage.Start;

  [SerializeField]
  private int m_hitCount;

  [SerializeField]
  private float
    m_range = 5.0f,
    m_angle = 60.0f,
    m_slideTime = 0.5f;

  [SerializeField]
  private AnimationCurve m_slideCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

  private List<PlayerCombatAttack> m_attacks = new List<PlayerCombatAttack>();

  public CombatStage CombatStage { get { return m_combatStage; } }
  public int HitCount { get { return m_hitCount; } set { m_hitCount = value; } }
  public float Range { get { return m_range; } }
  public float Angle { get { return m_angle; } }
  public float SlideTime { get { return m_slideTime; } }
  public AnimationCurve SlideCurve { get { return m_slideCurve; } }

  private void Start()
  {
    m_attacks = ObjectUtils.GetChildren<PlayerCombatAttack>(transform).ToList();
  }

  /// <summary>
  /// Gets the next available attack given the previous attack used.
  /// </summary>
  public PlayerCombatAttack GetNextAttack(PlayerCombatAttack a_attack)
  {
    PlayerCombatAttack _bestAttack = null;
    float _time = float.MaxValue;

    for (int i = 0; i < m_attacks.Count; i++)
    {
      PlayerCombatAttack _attack = m_attacks[i];

      // first pass cannot exist if we are the first attack being used in the combo
      bool _firstPass = a_attack != null && a_attack.HasTransitions;

      bool _secondPass = a_attack == null || a_attack.Tier != this;

      // With no previous attack, or one without transitions, every attack passes this check.
      if (_firstPass)
      {
        // we dont need to check the second pass if we have already passed the first
        _secondPass = a_attack.CanTransitionTo(_attack);
      }
      else
      {
        _secondPass = true;
      }

      // The comparison is strict, so among equal LastTime values the earliest child wins. Starting
      // from float.MaxValue means any smaller LastTime qualifies.
      if (_attack.LastTime < _time && _attack.IsValid)
      {
        if (_secondPass)
        {
          bool _thirdPass = false;
          // Example: if the previous tier's stage is 4 as an int, 4 >> 1 is 2. The tier rule
          // applies only when this tier's stage is 2 and is not End.
          if (a_attack != null &&
              a_attack.Tier != null &&
              CombatStage != CombatStage.End && (int)a_attack.Tier.CombatStage >> 1 == (int)CombatStage)
          {
            _thirdPass = a_attack.CanTierTransitionTo(_attack);
          }
          else
          {
            _thirdPass = true;
          }

          if (_thirdPass)
          {
            _bestAttack = _attack;
            _time = _attack.LastTime;
          }
        }
      }
    }

    return _bestAttack;
  }
}
