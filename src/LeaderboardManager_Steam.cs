/*
 * Reports a score to a Steam leaderboard in two asynchronous steps: ReportScore maps the
 * leaderboard type to a platform id and starts a find request, OnLeaderboardFound then uploads the
 * stored score, and OnLeaderboardScoresUploaded logs the new global rank. The score and id wait in
 * fields between callbacks, so a later report replaces them. Start must run with Steam initialised
 * first, since it creates the call-result handlers.
 */
using System.IO;
using UnityEngine;
using Steamworks;

/// <summary>
/// Component that allows us to report scores to a Steam leaderboard system.
/// </summary>
public class LeaderboardManager_Steam : LeaderboardManager
{
	private SteamLeaderboard_t m_currentLeaderboard;
	private int m_currentScore;
	private string m_currentLeaderboardId;

	public const string m_endlessLeaderboardURL = "http://steamcommunity.com/stats/456670/leaderboards/516029";

	protected CallResult<LeaderboardFindResult_t> m_leaderboardFindResult;
	protected CallResult<LeaderboardScoreUploaded_t> m_leaderboardScoresUploaded;

	public override void ReportScore( LeaderboardType a_leaderboardType, int a_score )
	{
		m_currentScore = a_score;
		// Find returns null when no mapping matches, and ?. makes the id null, which takes the
		// warning branch.
		m_currentLeaderboardId = m_mappings.Find( a_mapping => a_mapping.type == a_leaderboardType )?.platformId;

		if ( SteamManager.Initialised && m_currentLeaderboardId != null )
		{
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard( m_currentLeaderboardId );
			m_leaderboardFindResult.Set( handle );
		}
		else
		{
			Debug.LogWarning( "Couldn't report score to leaderboard. Please ensure Steam is initialised and that a leaderboard exists to report to.", this );
		}
	}

	private void OnLeaderboardFound( LeaderboardFindResult_t pCallback, bool bIOFailure )
	{
		if ( !SteamManager.Initialised ) { return; }

		if ( pCallback.m_bLeaderboardFound == 0 || bIOFailure )
		{
			Debug.LogWarning( "Requested steam leaderboard cannot be found.", this );
		}
		else
		{
			m_currentLeaderboard = pCallback.m_hSteamLeaderboard;

			// KeepBest keeps the player's best score instead of overwriting it; the empty array
			// and zero count attach no extra details.
			SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore( m_currentLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, m_currentScore, new int[ 0 ], 0 );
			m_leaderboardScoresUploaded.Set( handle );
		}
	}

	private void OnLeaderboardScoresUploaded( LeaderboardScoreUploaded_t pCallback, bool bIOFailure )
	{
		// A failed upload returns silently, unlike a failed find, which logs a warning.
		if ( !SteamManager.Initialised || pCallback.m_bSuccess == 0 || bIOFailure ) { return; }

		Debug.Log( "New leaderboard ranking is: " + pCallback.m_nGlobalRankNew, this );
	}

	protected override void Start()
	{
		base.Start();

		if ( SteamManager.Initialised )
		{
			m_leaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create( OnLeaderboardFound );
			m_leaderboardScoresUploaded = CallResult<LeaderboardScoreUploaded_t>.Create( OnLeaderboardScoresUploaded );
		}
	}
}
