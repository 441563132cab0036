/*
 * Reads the chosen multiplier from Challenge.Instance, passes it through Apply for the chosen
 * mode, writes the result back and ends the action in the same frame.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

// Changes one of the challenge's score multipliers (Challenge.ApplyScoreMultiplier applies them).
[Name("Add Score Multiplier")]
[Category("Scoring")]
public class AddScoreMultiplier : ActionTask
{
    /// <summary>
    /// Add and Multiply build on the current value, so running the task twice compounds; Set
    /// overwrites it, so repeated runs give the same result.
    /// </summary>
    public enum Mode
    {
        Add,
        Multiply,
        Set,
    }

    public enum ScoreMultiplierType
    {
        Global,
        Trials,
        Equipment,
        Blessings,
        Curses,
        Adventures,
    }

    [SerializeField, HideInInspector]
    public Mode m_mode;

    [SerializeField, HideInInspector]
    public ScoreMultiplierType m_multiplierType;

    /// <summary>
    /// Read afresh on every execute, so a blackboard value changed between runs takes effect.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<float> m_multiplier = new BBParameter<float>();

    protected override string info
    {
        get { return m_mode + " " + m_multiplier + " to " + m_multiplierType + " score multiplier"; }
    }

    protected override void OnExecute()
    {
        Challenge challenge = Challenge.Instance;
        switch (m_multiplierType)
        {
            case ScoreMultiplierType.Global:
                // Each case writes back through the same property it read, so only the selected
                // multiplier changes.
                challenge.ScoreMultiplierGlobal = Apply(challenge.ScoreMultiplierGlobal);
                break;
            case ScoreMultiplierType.Trials:
                challenge.ScoreMultiplierTrials = Apply(challenge.ScoreMultiplierTrials);
                break;
            case ScoreMultiplierType.Equipment:
                challenge.ScoreMultiplierEquipment = Apply(challenge.ScoreMultiplierEquipment);
                break;
            case ScoreMultiplierType.Blessings:
                challenge.ScoreMultiplierBlessings = Apply(challenge.ScoreMultiplierBlessings);
                break;
            case ScoreMultiplierType.Curses:
                challenge.ScoreMultiplierCurses = Apply(challenge.ScoreMultiplierCurses);
                break;
            case ScoreMultiplierType.Adventures:
                challenge.ScoreMultiplierAdventures = Apply(challenge.ScoreMultiplierAdventures);
                break;
            // An enum value outside the listed ones throws NotSupportedException before EndAction
            // is reached, so the action does not end.
            default:
                throw new NotSupportedException();
        }

        EndAction();
    }

    /// <summary>
    /// Example: with a current value of 1.5 and m_multiplier 2, Add gives 3.5, Multiply gives 3 and
    /// Set gives 2.
    /// </summary>
    private float Apply(float a_value)
    {
        switch (m_mode)
        {
            case Mode.Add:
                return a_value + m_multiplier.value;
            case Mode.Multiply:
                return a_value * m_multiplier.value;
            case Mode.Set:
                return m_multiplier.value;
            default:
                throw new NotSupportedException();
        }
    }
}
