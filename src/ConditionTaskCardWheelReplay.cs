using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// checks whether wheel has been prompted to replay
/// </summary>
[Name("WheelReplayPrompt")]
[Category("Component")]
public class ConditionTaskCardWheelReplay : ConditionTask
{
    /// <summary>
    /// info
    /// </summary>
    protected override string info { get { return "wheel can be prompted for replay"; } }

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        CardContainer container = DeckManager.Instance.WheelSpinContainer;
        WheelOfFortune wheel = container.GetComponent<WheelOfFortune>();
        // The deck's wheel container must carry a WheelOfFortune. The check passes only while
        // replay may be prompted and this agent is not already among the replay trackers.
        return wheel.CanPromptReplay && !wheel.ReplayTrackers.Contains(agent);
    }
}
