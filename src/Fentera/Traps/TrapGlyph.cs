/*
 * Tags a child object with a glyph type that TrapGlyphSelector matches against.
 */
using UnityEngine;

namespace Fentera.Traps
{
	public class TrapGlyph : MonoBehaviour
	{
		[SerializeField]
		private TrapGlyphType m_glyphType;

		public TrapGlyphType GlyphType
		{
			get
			{
				return m_glyphType;
			}
		}
	}
}
