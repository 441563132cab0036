using UnityEngine;




/// <summary>
/// A simple script that toggles sprites on hover triggers
/// </summary>
[RequireComponent(typeof(UISelectable))]
public class SelectionSpriteToggle : MonoBehaviour
{
	[SerializeField] private UISprite[] m_sprites;



	private void Awake()
	{
		UISelectable selectable = GetComponent<UISelectable>();
		selectable.OnHoverEvent += OnHovered;

		// Disables every sprite at start so they only show while hovered. Every array entry must
		// be assigned.
		OnHovered( null, false );
	}


	private void OnHovered( UISelectable a_selectable, bool a_selected )
	{
		foreach ( UISprite sprite in m_sprites )
		{
			sprite.enabled = a_selected;
		}
	}
}
