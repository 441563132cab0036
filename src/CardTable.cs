using UnityEngine;

/// <summary>
/// The card table of the loaded scene, with what the encounters use on it: its animated prop (the table's own
/// effects), its pendulum and its dice game.
/// </summary>
public class CardTable : MonoBehaviour
{
	private static CardTable m_instance = null;

	[SerializeField] private AnimatedProp m_prop = null;
	[SerializeField] private Pendulum m_pendulum = null;
	[SerializeField] private DiceGame m_diceGame = null;

	/// <summary>
	/// Null before any table awakes and after it is destroyed, so callers must check it.
	/// </summary>
	public static CardTable Instance { get { return m_instance; } }

	public AnimatedProp Prop { get { return m_prop; } }
	public Pendulum Pendulum { get { return m_pendulum; } }
	public DiceGame DiceGame { get { return m_diceGame; } }

	private void Awake()
	{
		// If a scene holds several tables, the one that awoke last is used.
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}
}
