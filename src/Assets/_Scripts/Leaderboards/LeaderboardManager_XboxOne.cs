using BeauRoutine;
using DefiantDataSerializer;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using VectorGraphics;

/// <summary>
/// Component that allows us to report scores to an XboxOne leaderboard system.
/// </summary>
public class LeaderboardManager_XboxOne : LeaderboardManager
{
}
