/*
 * Shows and hides a Twitch chat message banner in response to TwitchManager events, subscribing
 * while enabled and unsubscribing when disabled so a disabled banner gets no callbacks.
 */
using UnityEngine;

public class UITwitchMessage : MonoBehaviour
{
	[SerializeField]
	private Transition m_transition;
	[SerializeField]
	private UILabel m_label;

	private void OnEnable()
	{
		m_transition.SetMenuShow();
		var twitchManager = TwitchManager.Instance;
		// TwitchManager.Instance may be missing, and in that case the banner only plays its show
		// and hide transitions.
		if (twitchManager)
		{
			twitchManager.OnShowMessage += OnShowMessage;
			twitchManager.OnHideMessage += OnHideMessage;
		}
	}

	private void OnDisable()
	{
		m_transition.SetMenuHide();
		var twitchManager = TwitchManager.Instance;
		if (twitchManager)
		{
			twitchManager.OnShowMessage -= OnShowMessage;
			twitchManager.OnHideMessage -= OnHideMessage;
		}
	}

	private void OnShowMessage(TwitchManager.Message a_message)
	{
		// The text is set before the transition starts so the banner never animates in with the
		// previous message.
		m_label.text = a_message.Text;
		m_transition.SetAutoShow();
	}

	private void OnHideMessage(TwitchManager.Message a_message)
	{
		m_transition.SetAutoHide(false);
	}
}
