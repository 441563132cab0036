/*
 * Holds scene anchor transforms for the challenge gold and silver token spots and their hover
 * spots, a set of bowl positions and a token floater. It registers with the token manager in Awake
 * and deregisters on destroy, so the manager can reach the table's positions while this object
 * exists.
 */
using UnityEngine;

public class TokenPositions : MonoBehaviour
{
	[SerializeField] Transform	m_challengeGoldPosition = null;
	[SerializeField] Transform	m_challengeGoldHoverPosition = null;
	[SerializeField] Transform	m_challengeSilverPosition = null;
	[SerializeField] Transform	m_challengeSilverHoverPosition = null;
	[SerializeField] Transform[] m_bowlPositions = null;
	[SerializeField] TokenFloater m_tokenFloater = null;
	
	//----------------------------------------------
	public Transform ChallengeGoldPosition { get { return m_challengeGoldPosition; } }
	public Transform ChallengeGoldHoverPosition { get { return m_challengeGoldHoverPosition; } }
	public Transform ChallengeSilverPosition { get { return m_challengeSilverPosition; } }
	public Transform ChallengeSilverHoverPosition { get { return m_challengeSilverHoverPosition; } }
	public Transform[] BowlPositions { get { return m_bowlPositions; } }
	public TokenFloater TokenFloater { get { return m_tokenFloater; } }

	//----------------------------------------------
	void Awake()
	{
		RegisterWithManager();
	}
	
	void OnDestroy()
	{
		DeregisterWithManager();
	}

	void RegisterWithManager()
	{
		// If no manager exists when Awake runs, this object is never registered and is not retried
		// later.
		if (TokenManager.Instance != null)
		{
			TokenManager.Instance.RegisterCardTablePositions(this);
		}
	}

	void DeregisterWithManager()
	{
		if (TokenManager.Instance != null)
		{
			TokenManager.Instance.DeRegisterCardTablePositions(this);
		}
	}

	public Transform GetBowlPosition(int a_index)
	{
		// Out-of-range indices clamp to the nearest bowl. With 3 bowls, index 5 gives the last one
		// and -1 gives the first.
		return BowlPositions[Mathf.Clamp(a_index, 0, BowlPositions.Length - 1)];
	}
}
