/// <summary>
/// Trial outcome that receives an integer input from an integer trial.
/// </summary>
public class TrialOutcomeInt : TrialOutcome<int>
{
}
