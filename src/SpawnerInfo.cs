/// <summary>
/// Holds a spawner card with its team, index and location index, which defaults to -1.
/// </summary>
public class SpawnerInfo
{
    public SpawnerCard Card;
    public TeamType Team;
    public int Index;
    public int LocationIndex = -1;
}
