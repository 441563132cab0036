/*
 * Abstract objective that completes when a tracked health falls below a threshold or drops by an
 * amount. Subclasses supply SourceName, subscribe OnDamaged to damage events, set m_startingHealth
 * and may override the health getters. m_amount is read either as an absolute value or, with
 * m_isRatio, as a factor of max health or starting health.
 */
using NodeCanvas.Framework;


public abstract class CombatObjectiveHealth : CombatObjective {
    #region CombatObjectiveHealth_public_properties

    public enum Mode {
        Below,
        By,
    }

    public enum RelativeTo {
        MaxHealth,
        CurrentHealth,
    }

    public abstract string SourceName { get; }

    public override string SuccessVarName {
        get { return SourceName + " Health Success"; }
    }

    public override string Summary {
        get {
            string summary = SourceName + " health falls " + m_mode + " ";

            if (m_isRatio) {
                summary += m_relativeTo + "x " + m_amount;
            }
            else {
                summary += m_amount;
            }

            return summary;
        }
    }

    #endregion

    #region CombatObjectiveHealth_variables

    [UnityEngine.SerializeField] public Mode m_mode;
    [UnityEngine.SerializeField] public BBParameter<float> m_amount;
    [UnityEngine.SerializeField] public bool m_isRatio;
    [UnityEngine.SerializeField] public RelativeTo m_relativeTo;

    /// <summary>
    /// Health at the start of tracking. By mode and the CurrentHealth ratio base are both measured
    /// against it.
    /// </summary>
    protected float m_startingHealth;

    #endregion

    #region CombatObjectiveHealth_protected_methods

    protected virtual float GetCurrentHealth(Destroyable a_destroyable) {
        return a_destroyable.CurrentHealth;
    }

    protected virtual float GetMaxHealth(Destroyable a_destroyable) {
        return a_destroyable.MaxHealth;
    }

    #endregion

    #region CombatObjectiveHealth_private_methods

    protected void OnDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage) {
        float amount = m_amount.value;

        if (m_isRatio) {
            float relativeTo = GetRelativeTo(a_destroyable, m_relativeTo);

            // For example, a ratio of 0.25 of a max health of 200 gives a threshold of 50.
            amount = relativeTo * m_amount.value;
        }

        if (m_mode == Mode.Below) {
            // Strictly below: with a threshold of 50, current health of 50 does not complete but
            // 49 does.
            if (GetCurrentHealth(a_destroyable) < amount) {
                Complete();
            }
        }
        else if (m_mode == Mode.By) {
            // For example, with starting health 100 and amount 30, this completes once current
            // health is 70 or less.
            if (GetCurrentHealth(a_destroyable) <= m_startingHealth - amount) {
                Complete();
            }
        }
    }

    private float GetRelativeTo(Destroyable a_destroyable, RelativeTo a_relativeTo) {
        switch (a_relativeTo) {
            case RelativeTo.MaxHealth: return GetMaxHealth(a_destroyable);
            // CurrentHealth here means the starting health, not the health at the time of the hit.
            case RelativeTo.CurrentHealth: return m_startingHealth;
        }

        return 0f;
    }

    private void Complete () {
        CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
            Success = true,
        };

        Complete(completeContext);
    }
    #endregion
}
