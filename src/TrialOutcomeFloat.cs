/// <summary>
/// Trial outcome that receives a float input from a float trial.
/// </summary>
public class TrialOutcomeFloat : TrialOutcome<float>
{
}
