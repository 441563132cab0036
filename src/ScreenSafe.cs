/*
 * Shows a title-safe overlay. While playing, m_show is true only on frames where keypad plus or
 * the active InControl device's right stick button is held. In the editor, Update leaves the
 * serialized m_show alone, so the inspector toggle controls it. OnGUI stretches m_texture over the
 * central 90% of the screen.
 */
using UnityEngine;
using InControl;

[ExecuteInEditMode]
public class ScreenSafe : MonoBehaviour
{
	[SerializeField]
	private Texture2D m_texture;
	[SerializeField]
	private bool	  m_show;
	
	//------------------------------------------------------------------------
	private void Start()
	{
	
	}

	//------------------------------------------------------------------------
	private void Update()
	{
		if( Application.isPlaying )
		{
			// Reset every frame so the overlay only stays up while the button is held.
			m_show = false;
			if( Input.GetKey(KeyCode.KeypadPlus) || InputManager.ActiveDevice.RightStickButton )
			{
				m_show = true;
			}
		}
	}

	//------------------------------------------------------------------------
	private void OnGUI()
	{
		if( m_show )
		{
			float titleSafeScale = 0.9f;
			GUILayout.Label( titleSafeScale.ToString() );
			// With scale 0.9 the offset is 0.05, so on a 1920x1080 screen the region starts at
			// (96, 54) and measures 1728x972.
			float titleSafeOffset = ( 1.0f - titleSafeScale ) / 2.0f;
			float titleSafeHeight = ( Screen.height * titleSafeOffset );
			float titleSafeWidth  = ( Screen.width  * titleSafeOffset );

			titleSafeWidth  = Screen.width  - titleSafeWidth  * 2.0f;
			titleSafeHeight = Screen.height - titleSafeHeight * 2.0f;
			Rect region = new Rect( titleSafeOffset * Screen.width, titleSafeOffset * Screen.height, titleSafeWidth, titleSafeHeight );
			Rect labelRegion = new Rect( titleSafeOffset * Screen.width, titleSafeOffset * Screen.height, 200, 200 );
			GUI.Label( labelRegion, "Title Safe Area" );
			GUI.DrawTexture( region, m_texture, ScaleMode.StretchToFill, true );
		}
		
	}
}
