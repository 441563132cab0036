using UnityEngine;

/// <summary>
/// Component that allows us to report scores to an XboxOne leaderboard system.
/// </summary>
public class LeaderboardManager_XboxOne : LeaderboardManager
{
}
