/*
 * Counts the player's counters and reflections during an encounter and completes the objective
 * with success once the configured number is reached. OnInit subscribes to the player combat's
 * counter event, reflect event, or both, depending on m_mode. Each handler bumps its own tally and
 * calls Evaluate, which compares the tally that matters for the mode against m_num. OnFinished
 * removes both handlers.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Player Counters or Reflections")]
public class CombatObjectivePlayerCounters : CombatObjective
{
    /// <summary>
    /// Chooses which player actions count toward m_num and which combat events OnInit subscribes
    /// to.
    /// </summary>
    public enum Mode
    {
        CountersOrReflections,
        Counters,
        Reflections,
    }

    #region Inspector
    [SerializeField]
    public Mode m_mode;

    [SerializeField]
    public int m_num;
    #endregion

    /// <summary>
    /// Tallies are only incremented here, never reset, and Evaluate reads only the ones relevant to
    /// m_mode.
    /// </summary>
    private int m_countersUsed;
    private int m_reflectsUsed;

    public override string Summary
    {
        get
        {
            // The enum name is printed as is, e.g. m_num 3 with Counters gives "Player does 3
            // Counters".
            return "Player does " + m_num + " " + m_mode;
        }
    }

    public override string SuccessVarName
    {
        get
        {
            return "Player Counters Success";
        }
    }

    protected override void OnInit(System.Action a_callback)
    {
        PlayerController player = PlayerController.Instance;

        switch (m_mode)
        {
            case Mode.CountersOrReflections:
                {
                    player.Combat.OnCounterUsedEvent += OnCounterUsed;
                    player.Combat.OnReflectUsedEvent += OnReflectUsed;
                    break;
                }
            case Mode.Counters:
                {
                    player.Combat.OnCounterUsedEvent += OnCounterUsed;
                    break;
                }
            case Mode.Reflections:
                {
                    player.Combat.OnReflectUsedEvent += OnReflectUsed;
                    break;
                }
        }

        // The callback may be null and is invoked synchronously once the subscriptions are in
        // place.
        if (null != a_callback)
        {
            a_callback.Invoke();
        }
    }

    protected override void OnFinished()
    {
        PlayerController player = PlayerController.Instance;

        // Both handlers are removed whatever the mode, so this covers each subscription set OnInit
        // can make.
        player.Combat.OnCounterUsedEvent -= OnCounterUsed;
        player.Combat.OnReflectUsedEvent -= OnReflectUsed;
    }

    private void OnCounterUsed(PlayerCombatCounter a_counter)
    {
        ++m_countersUsed;
        Evaluate();
    }

    private void OnReflectUsed(PlayerCombatReflect a_reflect)
    {
        ++m_reflectsUsed;
        Evaluate();
    }

    private void Evaluate()
    {
        bool complete = false;
        switch (m_mode)
        {
            case Mode.CountersOrReflections:
                // Both kinds share one total: with m_num 3, two counters and then one reflect give
                // 2 + 1 = 3, so the third event completes.
                complete = (m_countersUsed + m_reflectsUsed) >= m_num;
                break;
            case Mode.Counters:
                complete = m_countersUsed >= m_num;
                break;
            case Mode.Reflections:
                complete = m_reflectsUsed >= m_num;
                break;
        }

        // Only the success path exists here; while the tally is below m_num, nothing is reported.
        if(complete)
        {
            CombatEncounter.CompleteContext context = new CombatEncounter.CompleteContext
            {
                Success = true,
            };

            Complete(context);
        }
    }
}
