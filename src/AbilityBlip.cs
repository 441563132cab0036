/*
 * Toggles the full sprite's visibility, doing nothing when unassigned.
 */
using UnityEngine;

public class AbilityBlip : MonoBehaviour
{
	[SerializeField]
	private UISprite m_fullSprite = null;

	public void Show(bool a_tf)
	{
		if (m_fullSprite != null)
		{
			m_fullSprite.enabled = a_tf;
		}
	}
}
