using UnityEngine;

// The combat HUD's timer of the fight; hidden in boss fights and between combats.
public class UICombatTimer : MonoBehaviour
{
	public bool Hidden
	{
		// Reads activeSelf, so an inactive parent alone does not count as hidden.
		get { return !gameObject.activeSelf; }
		set { gameObject.SetActive(!value); }
	}
}
