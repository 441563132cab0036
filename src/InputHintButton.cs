/*
 * Shows one input hint for a fixed InputButton, switching between a controller button sprite and
 * keyboard/mouse visuals. Callers pass the device class to show, and OnEnable refreshes from the
 * current one.
 */
using InControl;
using UnityEngine;
using InputManager = Fentera.InputManager;

public class InputHintButton : MonoBehaviour
{
	[SerializeField]
	private UISprite m_buttonSprite;

	[SerializeField]
	private UISprite m_KMButtonSprite;

	[SerializeField]
	private UILabel m_KMButtonText;

	[SerializeField]
	private bool m_followTarget;

	[SerializeField]
	private InputButton m_inputButton = InputButton.Stun;

	public bool FollowTarget
	{
		get
		{
			return this.m_followTarget;
		}
	}

	private void OnEnable()
	{
		this.UpdateDisplay(InputManager.ActiveDeviceClass);
	}

	public void UpdateDisplay(InputDeviceClass a_inputDeviceClass)
	{
		// Without both managers there are no bindings to read, so the visuals are left as they
		// were.
		if (UIManager.Instance == null || InputManager.Instance == null)
		{
			return;
		}
		if (a_inputDeviceClass == InputDeviceClass.Controller)
		{
			this.m_buttonSprite.gameObject.SetActive(true);
			this.m_KMButtonSprite.gameObject.SetActive(false);
			this.m_KMButtonText.gameObject.SetActive(false);
			UIInputBinding.BindingData controllerBinding = UIManager.Instance.GetControllerBinding(this.m_inputButton);
			if (controllerBinding != null)
			{
				this.m_buttonSprite.spriteName = controllerBinding.SpriteName;
			}
		}
		else
		{
			this.m_buttonSprite.gameObject.SetActive(false);
			UIInputBinding.BindingData kmbinding = UIManager.Instance.GetKMBinding(this.m_inputButton);
			// When no keyboard binding exists, the keyboard sprite and text keep their previous
			// state.
			if (kmbinding != null)
			{
				// A key that uses the generic key sprite shows its name as text instead, and the
				// label's child rects are re-anchored to fit the new text.
				if (kmbinding.SpriteName == UIManager.KeySpriteName)
				{
					this.m_KMButtonSprite.gameObject.SetActive(false);
					this.m_KMButtonText.gameObject.SetActive(true);
					this.m_KMButtonText.text = kmbinding.ButtonString;
					foreach (UIRect uirect in this.m_KMButtonText.GetComponentsInChildren<UIRect>(true))
					{
						uirect.ResetAndUpdateAnchors();
					}
				}
				else
				{
					this.m_KMButtonSprite.gameObject.SetActive(true);
					this.m_KMButtonText.gameObject.SetActive(false);
					this.m_KMButtonSprite.spriteName = kmbinding.SpriteName;
					this.m_KMButtonText.text = string.Empty;
				}
			}
		}
	}
}
