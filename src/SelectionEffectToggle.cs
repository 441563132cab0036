/*
 * Runs a particle effect while the required UISelectable is hovered and stops it when hover ends,
 * and also on select or cancel if m_clickCancelOff is set. On hover, a coroutine waits for a
 * reference widget's draw call and then moves the effect's particle materials to a render queue
 * set relative to that widget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




/// <summary>
/// A simple script that toggles an effect on hover triggers
/// </summary>
[RequireComponent(typeof(UISelectable))]
public class SelectionEffectToggle : MonoBehaviour
{
	[SerializeField] private EffectController m_effect;
	[SerializeField] private Transform m_parent;
	[SerializeField] private UIWidget m_drawRelativeWidget;
	/// <summary>
	/// Added to the reference widget's draw-call render queue: a queue of 3000 with offset 2 gives
	/// 3002.
	/// </summary>
	[SerializeField] private int m_offset;
	[SerializeField] private bool m_clickCancelOff;

	private EffectController m_effectInstance;



	private void Awake()
	{
		UISelectable selectable = GetComponent<UISelectable>();
		selectable.OnHoverEvent += OnSelected;
		if ( m_clickCancelOff )
		{
			selectable.OnSelectEvent += ClickCancelOff;
			selectable.OnCancelEvent += ClickCancelOff;
		}

		OnSelected( null, false );
	}


	private void OnSelected( UISelectable a_selectable, bool a_selected )
	{
		if ( a_selected )
		{
			if ( m_effect != null )
			{
				Transform parent = m_parent;
				if ( parent == null ) parent = this.transform;
				// The parent is m_parent, or this object's transform when none is set. The
				// instance is kept so that unhover, select, cancel or disable can stop it.
				m_effectInstance = ObjectUtils.Instantiate<EffectController>( m_effect, parent, true );
			}
			if ( m_drawRelativeWidget != null ) StartCoroutine( SetDrawOrder() );
		}
		else if ( m_effectInstance != null )
		{
			EffectUtils.Stop( m_effectInstance );
			// This also stops a SetDrawOrder that is still waiting for its draw call.
			StopAllCoroutines();
		}
	}

	private void ClickCancelOff( UISelectable a_selectable )
	{
		OnSelected( a_selectable, false );
	}


	private IEnumerator SetDrawOrder()
	{
		// Wait for the drawcall to initialize
		while ( m_drawRelativeWidget.drawCall == null ) yield return null;

		if ( m_effectInstance != null )
		{
			// Loop through the effect and apply the draw offset
			foreach ( ParticleSystemRenderer ps in m_effectInstance.transform.GetChildrenRecursive<ParticleSystemRenderer>() )
			{
				if ( ps.material != null )
				{
					ps.material.renderQueue = m_drawRelativeWidget.drawCall.renderQueue + m_offset;
				}
			}
		}
	}

	private void OnDisable()
	{
		if ( m_effectInstance != null ) EffectUtils.Stop( m_effectInstance );
	}
}
