/// <summary>
/// A game state that holds back spawning until it is ready (StartSpawn), or, in a showcase, StartShowCaseSpawn.
/// </summary>
public interface ISpawnDelay
{
    bool StartSpawn { get; }

    /// <summary>
    /// Asked instead of StartSpawn when the state runs in a showcase.
    /// </summary>
    bool StartShowCaseSpawn { get; }
}
