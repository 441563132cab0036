using System;
using UnityEngine;

// The sprite of the control an input button is bound to on the device in use; tells its listeners when it
// changes (another device, another binding) so that they can lay themselves out again.
public class UIControlSprite : MonoBehaviour
{
	[SerializeField]
	private InputButton m_button;

	[SerializeField]
	private UISprite m_sprite;

	public event Action OnUpdate;

	private void Update()
	{
		UIInputBinding.BindingData binding = UIManager.Instance != null ? UIManager.Instance.GetInputBinding(m_button) : null;
		// No UIManager or no binding gives an empty sprite name.
		string spriteName = binding != null ? binding.SpriteName : string.Empty;
		// Listeners hear only of a change, not every frame.
		if (m_sprite.spriteName != spriteName)
		{
			m_sprite.spriteName = spriteName;
			if (OnUpdate != null)
			{
				OnUpdate();
			}
		}
	}
}
