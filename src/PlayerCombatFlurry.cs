/*
 * Picks which PlayerCombatAttack a flurry uses for each button press and scales input delay and
 * flurry speed by the press count. GetAttack is the entry point: the first attack of a sequence is
 * the in-attack, then the loop array is cycled, either plainly or with a ramp that plays entry 0
 * only once. When the target has armor, the candidate attack's hit effects are tested against the
 * target's armor handlers, and a finisher is returned instead if any handler reports a break. The
 * in-attack flag is shared state: GetAttack clears it after one use, and SetUseInAttack or
 * UseFirstAttack turns it back on.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class PlayerCombatFlurry : MonoBehaviour
{
    [SerializeField]
    private float m_range = 4.0f;
    [SerializeField]
    private float m_angle = 60.0f;
    [SerializeField]
    private PlayerCombatAttack m_inAttack;
    [SerializeField]
    private PlayerCombatAttack[] m_attackLoop;
    [SerializeField]
    private bool m_attackLoopRamp = false;
    [SerializeField]
    private PlayerCombatAttack m_preFinisherAttack;
    [SerializeField]
    private PlayerCombatAttack m_finisherAttack;
    [SerializeField]
    private PlayerCombatAttack m_finisherAttackAlt;
    [SerializeField]
    private AnimationCurve m_moveCurve;
    [SerializeField]
    private float m_idleTimeOut = 1.5f;
    [SerializeField]
    private float m_delayInputValueMax = 1.0f;
    [SerializeField]
    private float m_delayInputValueMin;
    [SerializeField]
    private float m_delayInputPresses = 6;
    [SerializeField]
    private AnimationCurve m_delayInputCurve = AnimationCurve.Linear(1.0f, 1.0f, 0.0f, 0.0f);
    [SerializeField]
    private AnimationCurve m_flurrySpeedCurve;
    [SerializeField]
    private float m_flurrySpeedMax = 1.5f;
    [SerializeField]
    private float m_flurrySpeedMin = 1.0f;

    /// <summary>
    /// True while the next attack chosen should be the in-attack instead of a loop entry.
    /// </summary>
    private bool m_useInAttack = true;

    public float Range                  { get { return m_range; } }
    public float Angle                  { get { return m_angle; } }
    public AnimationCurve MoveCurve     { get { return m_moveCurve; } }
    public float IdleTimeOut            { get { return m_idleTimeOut; } }
    public PlayerCombatAttack FinisherAttack    { get { return m_finisherAttack; } }
    public PlayerCombatAttack FinisherAttackAlt { get { return m_finisherAttackAlt; } }
    
    public bool UseFirstAttack
    {
        set { m_useInAttack = value; }
    }

    /// <summary>
    /// The int press count is divided by a float, so the division is fractional; with 6 presses
    /// configured, 3 presses gives 0.5 before clamping, and 9 presses clamps to 1.
    /// </summary>
    public float GetInputDelay(int numPresses) {
        var ratio = m_delayInputCurve.Evaluate(Mathf.Clamp01(numPresses / m_delayInputPresses));
        // The curve's ratio is mapped linearly onto the min..max range; with max 1 and min 0, a
        // ratio of 0.5 gives a delay of 0.5.
        return ratio * (m_delayInputValueMax - m_delayInputValueMin) + m_delayInputValueMin;
    }
    
    
    public float GetFlurrySpeed(int numPresses) {
        // Press progress is measured against the same m_delayInputPresses count as the input
        // delay, so both curves reach their end at the same press.
        var ratio = m_flurrySpeedCurve.Evaluate(Mathf.Clamp01(numPresses / m_delayInputPresses));
        return ratio * (m_flurrySpeedMax - m_flurrySpeedMin) + m_flurrySpeedMin;
    }

    /// <summary>
    /// Yields in a fixed order: the in-attack, every loop entry, the pre-finisher, the finisher and
    /// the alternate finisher.
    /// </summary>
    public IEnumerable<PlayerCombatAttack> AllAttacks
    {
        get
        {
            yield return m_inAttack;
            foreach (var att in m_attackLoop)
                yield return att;
            yield return m_preFinisherAttack;
            yield return m_finisherAttack;
            yield return m_finisherAttackAlt;
        }
    }
    private PlayerCombatAttack FindAttack(Controller a_controller, int a_attackIndex, Transform a_origin)
    {
        
        int index = 0;
        // The attack index is treated as 1-based, and indices 0 and 1 both map to loop position 0.
        int i = Mathf.Max(a_attackIndex - 1, 0);
        if (m_attackLoopRamp)
        {
            // With ramp on, a loop of 3 gives i = 0, 1, 2 mapped to 0, 1, 2; then i = 3 maps to 1,
            // i = 4 to 2 and i = 5 to 1, so entry 0 is used only once.
            if (i >= m_attackLoop.Length)
                index = ((i - m_attackLoop.Length) % (m_attackLoop.Length - 1)) + 1;
            else
                index = i;
        }
        else
        {
            index = i % m_attackLoop.Length;
        }

        Debug.Log(index + " : " + m_attackLoop[index] + " : " + m_attackLoop[index].Animation);

        // The armor test runs only when the target has at least one armor entry; otherwise the
        // normal attack is returned directly.
        bool willBreakArmor = a_controller.Armor.Count > 0;
        if (willBreakArmor)
        {
            // The test uses the same attack that would be returned, so the finisher replaces
            // exactly that attack.
            var attack = m_useInAttack ? m_inAttack : m_attackLoop[index];
            var hits = new List<Hit>();
            var targetted = new CombatEffect.ApplyContext { Target = new CombatTarget(a_controller.GetComponent<Targetable>()), Origin = a_origin, Blocked = false, BlockBreaker = false };
            foreach (var effect in attack.CombatEffects)
            {
                var hitEffect = effect as CombatEffectHit;
                if (hitEffect != null)
                {
                    // Container is set before GetHit so the hit is built from this attack's source
                    // data.
                    hitEffect.Container = attack;
                    hits.Add(hitEffect.GetHit(targetted));
                }
            }

            bool willHitsBreakArmor = false;
            // Each handler is called separately and the results are ORed, because invoking a
            // multicast delegate directly would return only the last handler's result.
            foreach (Controller.WillHitsBreakArmorDelegate handler in a_controller.WillHitsBreakArmor.GetInvocationList())
                willHitsBreakArmor |= handler(hits);

            if (willHitsBreakArmor)
            {
                // Odd i picks the alternate finisher and even i the main one, so finishers
                // alternate along the sequence.
                return ((i % 2) != 0) ? m_finisherAttackAlt : m_finisherAttack;
            }
        }

        return m_useInAttack ? m_inAttack : m_attackLoop[index];
    }

    public PlayerCombatAttack GetAttack(Controller a_controller, int a_attackIndex, Transform a_origin)
    {
        var attack = FindAttack(a_controller, a_attackIndex, a_origin);
        // Cleared after the attack has been chosen, so only the first attack after the flag is
        // turned on uses the in-attack.
        if (m_useInAttack)
            m_useInAttack = false;
        return attack;
    }

    public void SetUseInAttack()
    {
        m_useInAttack = true;
    }

    public bool IsFinisher(PlayerCombatAttack a_attack)
    {
        // A null attack is never treated as a finisher, even when a finisher slot is left
        // unassigned.
        if (a_attack == null)
            return false;
        return (a_attack == m_finisherAttack || a_attack == m_finisherAttackAlt);
    }
}
