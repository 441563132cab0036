/*
 * Swaps materials on one mesh renderer to match a location's token state and highlight. Set(state)
 * applies every binding for that state at its material slot and remembers them; SetHighlight
 * reapplies the remembered bindings with base or highlight materials when the flag changes, and
 * runs the optional rotator only while highlighted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMapLocationModelSwitcher : MonoBehaviour
{
	[Serializable]
	public class Binding
	{
		public int MaterialIndex;
		public ChallengeMapLocation.StateType State;
		public Material BaseMaterial;
		public Material HighlightMaterial;
	}

	[SerializeField] private MeshRenderer m_renderer;

	[SerializeField] private Binding[] m_bindings;

	[Header("Optional")]
	[SerializeField]
	private Rotator m_rotator;

	private List<Binding> m_currentBindings;
	private bool m_highlight;

	public MeshRenderer Renderer { get { return m_renderer; } }

	private void Awake()
	{
		if (m_rotator != null)
		{
			m_rotator.enabled = false;
		}
	}

	public void Set(ChallengeMapLocation.StateType a_state)
	{
		// Set all bindings of that type
		m_currentBindings = new List<Binding>();
		foreach (Binding binding in m_bindings)
		{
			if (binding.State == a_state)
			{
				Set(binding);
			}
		}
	}

	private void Set(Binding a_binding)
	{
		if (a_binding != null)
		{
			Material material = a_binding.BaseMaterial;
			if (m_highlight)
			{
				material = a_binding.HighlightMaterial;
			}

			// The array from materials is edited and assigned back whole, because changing an
			// element of the returned array does not change the renderer.
			Material[] mats = m_renderer.materials;	// Shared vs Instanced Material
			mats[a_binding.MaterialIndex] = material;
			m_renderer.materials = mats;

			if (!m_currentBindings.Contains(a_binding))
			{
				m_currentBindings.Add(a_binding);
			}
		}
	}

	public void SetHighlight(bool a_highlight)
	{
		bool prevState = m_highlight;
		m_highlight = a_highlight;

		// Before the first Set, m_currentBindings is null, so a highlight change only stores the
		// flag and updates the rotator; the next Set uses it.
		if (m_highlight != prevState && m_currentBindings != null)
		{
			foreach (Binding binding in m_currentBindings)
			{
				Set(binding);
			}
		}

		if (m_rotator != null)
		{
			m_rotator.enabled = m_highlight;
		}
	}
}
