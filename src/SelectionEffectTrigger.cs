/*
 * Passes the required UISelectable's hover, unhover, select and cancel events to UIManager as
 * named UI effects, with one serialized name for each event. An event whose name is null or empty
 * triggers nothing.
 */
using UnityEngine;
using UnityEngine.Serialization;


/// <summary>
/// A simple script that triggers a UI effect on select triggers
/// </summary>
[RequireComponent(typeof(UISelectable))]
public class SelectionEffectTrigger : MonoBehaviour
{
	/// <summary>
	/// FormerlySerializedAs lets values saved under the listed name load into these fields.
	/// </summary>
	[SerializeField, FormerlySerializedAs( "m_selectEffect" )] private string m_onHoverEffect;
	[SerializeField, FormerlySerializedAs( "m_deselectEffect" )] private string m_onUnhoverEffect;
	[SerializeField, FormerlySerializedAs( "m_clickEffect" )] private string m_onSelectEffect;
	[SerializeField, FormerlySerializedAs( "m_cancelEffect" )] private string m_onCancelEffect;


	/// <summary>
	/// Other code can replace the select effect name at runtime. The name is read on each select,
	/// so a change applies to the next one.
	/// </summary>
	public string SelectEffect { get { return m_onSelectEffect; } set { m_onSelectEffect = value; } }



	private void Awake()
	{
		UISelectable selectable = GetComponent<UISelectable>();
		selectable.OnHoverEvent += OnHovered;
		selectable.OnSelectEvent += OnSelected;
		selectable.OnCancelEvent += OnCancelled;
	}

	private void OnHovered( UISelectable a_selectable, bool a_selected )
	{
		if ( a_selected && !string.IsNullOrEmpty( m_onHoverEffect ) )
		{
			UIManager.Instance.TriggerEffect( m_onHoverEffect );
		}
		else if ( !a_selected && !string.IsNullOrEmpty( m_onUnhoverEffect ) )
		{
			UIManager.Instance.TriggerEffect( m_onUnhoverEffect );
		}
	}

	private void OnSelected( UISelectable a_selectable )
	{
		if ( !string.IsNullOrEmpty( m_onSelectEffect ) )
		{
			UIManager.Instance.TriggerEffect( m_onSelectEffect );
		}
	}

	private void OnCancelled( UISelectable a_selectable )
	{
		if ( !string.IsNullOrEmpty( m_onCancelEffect ) )
		{
			UIManager.Instance.TriggerEffect( m_onCancelEffect );
		}
	}
}
