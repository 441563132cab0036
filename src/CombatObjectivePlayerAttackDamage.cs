/*
 * Completes when a single damage event reported by PlayerController reaches m_damageValue. The
 * handler is attached in OnInit and detached in OnFinished, which Complete runs, so only the first
 * qualifying hit counts.
 */
using ParadoxNotion.Design;


[Name("Player Attack Damage")]
public class CombatObjectivePlayerAttackDamage : CombatObjective {
    #region CombatObjectivePlayerAttackDamage_public_properties

    public override string Summary {
        get { return "Do at least " + m_damageValue + " damage with a single attack"; }
    }

    public override string SuccessVarName {
        get { return "Single Attack Damage Success"; }
    }

    #endregion

    #region CombatObjectivePlayerAttackDamage_variables

    [UnityEngine.SerializeField] public float m_damageValue;

    #endregion

    #region CombatObjectivePlayerAttackDamage_protected_methods

    protected override void OnInit(System.Action a_callback) {
        PlayerController.Instance.OnDamaged += OnDamaged;

        if (a_callback != null) {
            a_callback();
        }
    }

    protected override void OnFinished() {
        PlayerController.Instance.OnDamaged -= OnDamaged;
    }
    #endregion

    #region CombatObjectivePlayerAttackDamage_private_methods
    private void OnDamaged(Destroyable.Damage a_damage, Destroyable a_destroyable) {
        // Inclusive: with m_damageValue at 50, a hit of 50 completes and a hit of 49.5 does not.
        if (a_damage.Amount >= m_damageValue) {
            CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
                Success = true,
            };

            Complete(completeContext);
        }
    }
    #endregion
}
