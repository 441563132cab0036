//------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// Not a card condition: it derives from ConditionTask directly and reads the pendulum from the
/// CardTable singleton.
/// </summary>
[Name("PendulumReplayPrompt")]
[Category("Component")]
public class ConditionTaskCardPendulumReplay : ConditionTask
{
    protected override string info
    {
        get
        {
            return "pendulum can be prompted for replay";
        }
    }

    /// <summary>
    /// True while the pendulum can prompt a replay and this agent is not in its replay trackers.
    /// </summary>
    protected override bool OnCheck()
    {
        Pendulum pendulum = CardTable.Instance.Pendulum;
        return pendulum.CanPromptReplay && !pendulum.ReplayTrackers.Contains(agent);
    }
}

//------------------------------------------------------------------------
