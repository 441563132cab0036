/*
 * Shows only the child TrapGlyph objects whose type matches the selected one, in edit mode as well
 * as in play mode.
 */
using UnityEngine;

namespace Fentera.Traps
{
	[ExecuteInEditMode]
	public class TrapGlyphSelector : MonoBehaviour
	{
		[SerializeField]
		private TrapGlyphType m_glyphType;

		private void Start()
		{
			ToggleGlyphs(m_glyphType);
		}

		private void OnValidate()
		{
			ToggleGlyphs(m_glyphType);
		}

		private void ToggleGlyphs(TrapGlyphType a_type)
		{
			// Passing true includes inactive children, so glyphs hidden earlier can be shown
			// again.
			TrapGlyph[] componentsInChildren = base.transform.GetComponentsInChildren<TrapGlyph>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].gameObject.SetActive(componentsInChildren[i].GlyphType == a_type);
			}
		}
	}
}
