/*
 * Asset listing warpaint entries, each with UI colours, HDR paint colours, thickness and wetness;
 * lookups clamp the index.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "WarpaintColourDefinitions", menuName = "Game/Customisation/Warpaint Colour Definition" )]
public class WarpaintColourDefinitions : ScriptableObject
{
	public int NumColours { get { return m_warpaintColourDefinitions.Length; } }

	[System.Serializable]
	public struct WarpaintColourDefinition
	{
		[Header( "UI Colours" )]
		public Color PrimaryUIColour;
		public Color SecondaryUIColour;

		[Header( "Warpaint Colours" )]
		[ColorUsage( true, true, 0.0f, 8.0f, 0.125f, 3.0f )]
		public Color Colour;
		[ColorUsage( true, true, 0.0f, 8.0f, 0.125f, 3.0f )]
		public Color AccentColor;

		[Header( "Application" ) ]
		[Range( 0.0f, 1.0f )]
		public float Thickness;
		[Range( 0.0f, 1.0f )]
		public float Wetness;

		/// <summary>
		/// Only the paint colours and application values go into the block; the two UI colours are
		/// left out.
		/// </summary>
		public void UpdateMaterial( MaterialPropertyBlock a_block )
		{
			a_block.SetColor( "_FacePaintMainColor", Colour );
			a_block.SetColor( "_FacePaintAccentColor", AccentColor );
			a_block.SetFloat( "_FacePaintThickness", Thickness );
			a_block.SetFloat( "_FacePaintWetness", Wetness );
		}
	}

	[SerializeField]
	private WarpaintColourDefinition[] m_warpaintColourDefinitions;

	public WarpaintColourDefinition GetColourForIndex( int a_index )
	{
		// E.g. index -2 returns the first entry, and 99 with five entries returns the fifth.
		a_index = Mathf.Clamp( a_index, 0, m_warpaintColourDefinitions.Length - 1 );
		return m_warpaintColourDefinitions[ a_index ];
	}
}
