using Fentera.EnvironmentalStates;

/// <summary>
/// The scene picked for a level, and the environment state it is played in (None: the level's own).
/// </summary>
public class SceneResult
{
    /// <summary>
    /// SceneSet.GetRandomScene only fills this with a scene that resolved.
    /// </summary>
    public Scene Scene;
    public EnvironmentStateType Type;
}
