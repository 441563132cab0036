/*
 * Ties a UI slider to one sound channel's volume, or to two channels when a second, different type
 * is set. It also turns left and right navigation into arrow-key presses so the slider can be
 * moved without a mouse.
 */
using UnityEngine;

public class VolumeSlider : MonoBehaviour
{
	[SerializeField]
	private SoundChannel.Type m_channelType;
	[SerializeField]
	private SoundChannel.Type m_secondChannelType;
	[SerializeField]
	private UISlider m_slider;

	private SoundChannel m_channel;
	private SoundChannel m_secondChannel;

	public UISelectable Selectable
	{
		get { return GetComponent<UISelectable>(); }
	}

	private void Start()
	{
		Selectable.OnNavigateEvent += Navigate;
		m_channel = SoundManager.Instance.GetChannelByType(m_channelType);
		// The slider starts at the channel's current volume, and the change handler is added only
		// afterwards, so this first assignment writes nothing back.
		m_slider.value = m_channel.Volume;
		// If both channel types are the same, there is a single channel, so it is not written
		// twice.
		if (m_secondChannelType != m_channelType)
		{
			m_secondChannel = SoundManager.Instance.GetChannelByType(m_secondChannelType);
		}
		else
		{
			m_secondChannel = null;
		}
		EventDelegate.Add(m_slider.onChange, OnChange);
	}

	private void OnChange()
	{
		m_channel.Volume = m_slider.value;
		if (m_secondChannel != null)
		{
			m_secondChannel.Volume = m_slider.value;
		}
	}

	private void Navigate(InputButton a_inputButton)
	{
		switch (a_inputButton)
		{
			case InputButton.Left:
				// NGUI sliders react to an OnKey message, so the arrow keys step the value just as
				// a keyboard would. Other buttons are ignored.
				m_slider.SendMessage("OnKey", KeyCode.LeftArrow);
				break;
			case InputButton.Right:
				m_slider.SendMessage("OnKey", KeyCode.RightArrow);
				break;
		}
	}
}
