/// <summary>
/// The agent that carries the data of a combat about to start (CombatTask.CombatData) through the pre-combat
/// events to the tasks that read it.
/// </summary>
public class CombatDataAgent : ValueTypeAgent<CombatTask.CombatData>
{
}
