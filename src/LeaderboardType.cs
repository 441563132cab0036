// The leaderboards a challenge reports to; LeaderboardManager_Steam finds a board by the value's name.
public enum LeaderboardType
{
    /// <summary>
    /// Renaming a member changes the Steam board name it looks up.
    /// </summary>
    None,
    Endless,
}
