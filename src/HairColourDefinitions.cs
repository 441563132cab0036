/*
 * Asset listing hair colour entries; each entry writes its colours and gloss into a
 * MaterialPropertyBlock, and lookups clamp the index.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "HairDefinition", menuName = "Game/Customisation/Hair Definition" )]
public class HairColourDefinitions : ScriptableObject
{
	public int NumColours { get { return m_hairColours.Length; } }

	public Color BaldStubbleColour;

	[System.Serializable]
	public struct HairColourDefinition
	{
		public Color UIColour;

		public Color Colour;
		public Color SpecColour;
		public Color StubbleColour;
		[Range( 0.0f, 1.0f )]
		public float Smoothness_Specular;
		/// <summary>
		/// Writes colour, specular colour and gloss; stubble colour goes through UpdateStubble, and
		/// UIColour is written to no block.
		/// </summary>
		public void UpdateMaterial( MaterialPropertyBlock a_block )
		{
			a_block.SetColor( "_Color", Colour );
			a_block.SetColor( "_SpecColor", SpecColour );
			a_block.SetFloat( "_GlossAniso", Smoothness_Specular );
		}

		public void UpdateStubble( MaterialPropertyBlock a_block )
		{
			a_block.SetColor( "_StubbleColor", StubbleColour );
		}
	}

	[SerializeField]
	private HairColourDefinition[] m_hairColours;

	public HairColourDefinition GetColourForIndex( int a_index )
	{
		// Out-of-range indices snap to the nearest entry, e.g. 10 with 4 colours returns the entry
		// at index 3.
		a_index = Mathf.Clamp( a_index, 0, m_hairColours.Length - 1 );
		return m_hairColours[ a_index ];
	}
}
