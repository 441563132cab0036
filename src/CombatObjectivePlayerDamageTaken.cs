/*
 * Completes the objective with success once the damage the player has taken since init adds up to
 * m_damage. OnInit hooks the player's Destroyable damage event, each hit adds its amount to a
 * running total, and OnFinished unhooks the handler.
 */
using ParadoxNotion.Design;
using UnityEngine;

[Name("Player Damage Taken")]
public class CombatObjectivePlayerDamageTaken : CombatObjective
{
    #region Inspector
    [SerializeField]
    public float m_damage;
    #endregion

    private float m_damageTaken;

    public override string Summary
    {
        get
        {
            return "Player takes " + m_damage + " damage";
        }
    }

    public override string SuccessVarName
    {
        get
        {
            return "Player Damage Taken Success";
        }
    }

    protected override void OnInit(System.Action a_callback)
    {
        Destroyable destroyable = PlayerController.Instance.GetComponent<Destroyable>();
        destroyable.OnDamaged += OnPlayerDamaged;

        if (null != a_callback)
        {
            a_callback.Invoke();
        }
    }

    protected override void OnFinished()
    {
        Destroyable destroyable = PlayerController.Instance.GetComponent<Destroyable>();
        destroyable.OnDamaged -= OnPlayerDamaged;
    }

    private void OnPlayerDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage)
    {
        // Damage accumulates across hits: with m_damage 10, hits of 4 and 6 reach 10, and the >=
        // test completes on the second hit.
        m_damageTaken += a_damage.Amount;

        if(m_damageTaken >= m_damage)
        {
            CombatEncounter.CompleteContext context = new CombatEncounter.CompleteContext
            {
                Success = true
            };

            Complete(context);
        }
    }
}
