using UnityEngine;




/// <summary>
/// A simple script that toggles game objects on hover triggers
/// </summary>
[RequireComponent(typeof(UISelectable))]
public class SelectionGameObjectToggle : MonoBehaviour
{
	[SerializeField] private GameObject[] m_gameObjects;



	private void Awake()
	{
		UISelectable selectable = GetComponent<UISelectable>();
		selectable.OnHoverEvent += OnHovered;

		// Hides every object at start so they only show while hovered. Every array entry must be
		// assigned.
		OnHovered( null, false );
	}


	private void OnHovered( UISelectable a_selectable, bool a_selected )
	{
		foreach ( GameObject go in m_gameObjects )
		{
			go.SetActive( a_selected );
		}
	}
}
