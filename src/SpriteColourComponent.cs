/*
 * Colours the attached UISprite from the UI2D colour scheme entry named by m_colourKey, on Awake
 * and from the inspector context menu.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class SpriteColourComponent : MonoBehaviour
{
	[SerializeField]
	private string m_colourKey;

	private UISprite Sprite
	{
		get
		{
			return base.GetComponent<UISprite>();
		}
	}

	private void Awake()
	{
		Populate();
	}

	[ContextMenu("Populate")]
	private void Populate()
	{
		if (UI2D.Instance != null)
		{
			this.Sprite.color = UI2D.Instance.ColourScheme.GetTextColour(this.m_colourKey).Value;
		}
	}
}
