using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LeaderboardMapping
{
	public LeaderboardType type;
	public string platformId;
}

/// <summary>
/// Component that allows us to report scores to a leaderboard system, implemented per platform by subclasses.
/// </summary>
public class LeaderboardManager : MonoBehaviour, IGlobalSingleton
{
	////serialize me////////////////////////////////////////
	[SerializeField] protected List<LeaderboardMapping> m_mappings;


	// Singleton
	private static LeaderboardManager m_instance;
	/// <summary>
	/// Null until a manager's Awake has run, and null again once it is destroyed.
	/// </summary>
	public static LeaderboardManager Instance { get { return m_instance; } }

	/// <summary>
	/// Gets whether or not our singleton currently exists in the scene.
	/// </summary>
	public bool HasInstance { get { return m_instance; } }


	/// <summary>
	/// Reports the given score to the leaderboard given.
	/// </summary>
	public virtual void ReportScore( LeaderboardType a_leaderboardType, int a_score ) { }

	private void Awake()
	{
		m_instance = this;
	}

	/// <summary>
	/// Clears the instance unconditionally, whichever manager currently holds it.
	/// </summary>
	private void OnDestroy()
	{
		m_instance = null;
	}

	// Start is called before the first frame update
	protected virtual void Start() { }
}
