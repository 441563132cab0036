using UnityEngine;

// The Twitch settings panel (user name and token), opened from the options; made from the Twitch manager's
// prefab the first time it is shown.
public class UITwitchConfig : MonoBehaviour
{
	/// <summary>
	/// Created on the first successful Show and reactivated by later calls.
	/// </summary>
	private static UITwitchConfig s_instance;

	public static void Show()
	{
		if (s_instance == null)
		{
			TwitchManager twitchManager = TwitchManager.Instance;
			// Without a manager or prefab, Show does nothing.
			if (twitchManager == null || twitchManager.ConfigUIPrefab == null)
			{
				return;
			}
			s_instance = Instantiate(twitchManager.ConfigUIPrefab);
		}
		s_instance.gameObject.SetActive(true);
	}
}
