/// <summary>
/// Trial outcome that receives a string input from a string trial.
/// </summary>
public class TrialOutcomeString : TrialOutcome<string>
{
}
