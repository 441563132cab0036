using UnityEngine;

/// <summary>
/// Class that holds the dice roller
/// and also the background of a dice game
/// </summary>
public class DiceGame : MonoBehaviour
{
	// Reference to the dice roller
	[SerializeField]
	private DiceRoller m_diceRoller;
	public DiceRoller DiceRoller { get { return m_diceRoller; } }

	// Colliders that act as the background of the dice game
	[SerializeField]
	private Collider[] m_sideColliders;

	/// <summary>
	/// The background colliders stay off until EnableSideColliders is called.
	/// </summary>
	private void Start()
	{
		// Disable the side colliders from the start
		this.DisableSideColliders();
	}

	/// <summary>
	/// Enables all the side colliders
	/// </summary>
	public void EnableSideColliders()
	{
		// Find all the side colliders and enabled them
		for ( int i = 0; i < m_sideColliders.Length; ++i )
		{
			// Each array slot must be assigned in the inspector, or this throws.
			m_sideColliders[i].enabled = true;
		}
	}

	/// <summary>
	/// Disables all the side colliders
	/// </summary>
	public void DisableSideColliders()
	{
		// Find all the side colliders and disable them
		for ( int i = 0; i < m_sideColliders.Length; ++i )
		{
			// An empty array leaves nothing to change, which is allowed.
			m_sideColliders[i].enabled = false;
		}
	}
}
