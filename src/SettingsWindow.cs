/*
 * An in-game debug panel for editing settings objects at runtime with Unity's immediate-mode
 * GUILayout. Draw shows a category toolbar and sends the selected category to DrawSettings, or to
 * DrawQualitySettings for graphics. DrawSettings reads the settings object's public fields through
 * reflection and hands each one to a drawer chosen by its type (enum, bool, int, float) or, for
 * ints, by an attribute marking it as a resolution or refresh-rate index. A drawer that detects a
 * change writes the value back with FieldInfo.SetValue and then calls the callback it was given.
 * That callback is SettingsChanged, which applies through SettingsManager, or
 * QualitySettingsChanged, which applies through QualitySettingsManager.
 */
using UnityEngine;
using System;
using System.Reflection;
using Fentera;
using Action = System.Action;
using Fentera.Settings;
using Fentera.Quality;
using Fentera.UI;


[DebugWindow("Settings")]
public class SettingsWindow : IDebugWindow
{
	public bool                     EnableDebugUI;

	/// <summary>
	/// BeginScrollView returns the updated offset, so it is stored here and passed back on the next
	/// frame; otherwise the view would jump back to the top on every repaint.
	/// </summary>
	private Vector2                 m_scrollPosition = Vector2.zero;
	/// <summary>
	/// Kept apart from m_scrollPosition because the quality panel's scroll view is nested inside
	/// the outer one, and each view needs its own offset.
	/// </summary>
	private Vector2                 m_qualityScrollPosition = Vector2.zero;
	/// <summary>
	/// Toolbar selection that picks a case in Draw's switch; it stays between 0 and 4 because the
	/// toolbar has five labels.
	/// </summary>
	private int                     m_settingsToolbarInt;
	/// <summary>
	/// Selection in the graphics sub-toolbar; 0 draws the general quality settings and 1 draws the
	/// camera quality settings.
	/// </summary>
	private int                     m_graphicsToolbarInt;
	/// <summary>
	/// A single instance is reused by Localize, which sets a new key on it for each lookup.
	/// </summary>
	private VariableString          m_localisationString = new VariableString();

	/// <summary>
	/// The order must match the cases in Draw's switch; for example, index 4, "Graphics Settings",
	/// goes to DrawQualitySettings and not to a SettingsManager object.
	/// </summary>
	private readonly string[]       m_settingsToolbarStrings =
	{
		"Gameplay Settings",
		"Control Settings",
		"Audio Settings",
		"Display Settings",
		"Graphics Settings"
	};

	/// <summary>
	/// The order matches the two cases in DrawQualitySettings' switch.
	/// </summary>
	private readonly string[]       m_graphicsToolbarStrings =
	{
		"General Settings",
		"Camera Settings"
	};

	#region Properties
	public static SettingsUI        Instance{ get; private set; }
	#endregion

	/// <summary>
	/// Has no setup work, because every field gets its starting value from its initialiser.
	/// </summary>
	public void                     Initialize()
	{
	}

	/// <summary>
	/// Draws one frame of the panel. a_isSelected is not read. Each Begin call is matched by an End
	/// call in reverse order, which GUILayout needs to keep its layout groups balanced.
	/// </summary>
	public void                     Draw( bool a_isSelected )
	{
		// Toolbar returns the clicked index, or the value passed in when nothing is clicked, so
		// the selection persists across frames.
		m_settingsToolbarInt = GUILayout.Toolbar( m_settingsToolbarInt, m_settingsToolbarStrings );

		m_scrollPosition = GUILayout.BeginScrollView( m_scrollPosition );
		GUILayout.BeginVertical( "box" );

		switch( m_settingsToolbarInt )
		{
			case 0: DrawSettings( SettingsManager.Instance.GeneralSettings, SettingsChanged ); break;
			case 1: DrawSettings( SettingsManager.Instance.ControlSettings, SettingsChanged ); break;
			case 2: DrawSettings( SettingsManager.Instance.AudioSettings, SettingsChanged ); break;
			case 3: DrawSettings( SettingsManager.Instance.DisplaySettings, SettingsChanged ); break;
			// The graphics tab does not go through SettingsManager; edits there are applied by
			// QualitySettingsChanged.
			case 4: DrawQualitySettings(); break;
		}

		GUILayout.EndVertical();
		GUILayout.EndScrollView();
	}

	public void						Update( bool a_isSelected )
	{
	}

	public void						OnSelected()
	{
	}

	/// <summary>
	/// Always returns false, so this window never handles any debug input action itself.
	/// </summary>
	public bool						HandleInput( DebugGUIInputAction a_inputAction )
	{
		return( false );
	}

	/// <summary>
	/// Both singletons are required because Draw and DrawQualitySettings use both Instance
	/// properties without checking them for null.
	/// </summary>
	public bool						IsAvailable()
	{
		return( SettingsManager.Instance != null && QualitySettingsManager.Instance != null );
	}

	/// <summary>
	/// Draws a row with one preset button for each default quality level marked ShowInMenu, with
	/// the applied level tinted green; clicking a button applies that preset's default settings.
	/// Below the row, a sub-toolbar picks which quality settings object to edit inside its own
	/// scroll view.
	/// </summary>
	private void					DrawQualitySettings()
	{
	    GUILayout.BeginHorizontal( "box" );

		int currentLevel    = QualitySettingsManager.Instance.CurrentQualityLevelIndex;
		// The original GUI colour is saved so it can be put back after each button, which keeps
		// the tint from spreading to later controls.
		Color currentColor  = GUI.color;

        for( int i = 0; i < QualitySettingsManager.Instance.DefaultQualityLevels.Length; i++ )
        {
			// Highlight the applied quality
			if( currentLevel == i )
			{
				// The tint is set before the ShowInMenu check, but it is reset at the end of every
				// iteration, so a hidden current level leaves no colour behind.
				GUI.color   = new Color( 0.5f, 1f, 0.5f );
			}

            if( QualitySettingsManager.Instance.DefaultQualityLevels[ i ].ShowInMenu )
            {
                if( GUILayout.Button( QualitySettingsManager.Instance.DefaultQualityLevels[ i ].Name ) )
                {
                    QualitySettingsManager.Instance.SetQualityLevelDefaultSettings( QualitySettingsManager.Instance.DefaultQualityLevels[ i ], true, true );
                }

                GUILayout.Space( 10 );
            }

			// Resetting on every pass means only the button whose index equals
			// CurrentQualityLevelIndex is drawn green.
			GUI.color   = currentColor;
        }

	    GUILayout.EndHorizontal();

		m_graphicsToolbarInt = GUILayout.Toolbar( m_graphicsToolbarInt, m_graphicsToolbarStrings );

		m_qualityScrollPosition = GUILayout.BeginScrollView( m_qualityScrollPosition );
		GUILayout.BeginVertical( "box" );

		switch( m_graphicsToolbarInt )
		{
			case 0: DrawSettings( QualitySettingsManager.Instance.GeneralSettings, QualitySettingsChanged ); break;
			case 1: DrawSettings( QualitySettingsManager.Instance.CameraSettings, QualitySettingsChanged ); break;
		}

		GUILayout.EndVertical();
		GUILayout.EndScrollView();
	}


	/// <summary>
	/// Draws the type name and then one editor row for each public field of a_settings. Fields not
	/// available on this platform are skipped, and unsupported fields get a message label above
	/// their control. The control itself is chosen from the field's type and attributes.
	/// </summary>
	private void					DrawSettings( BaseSettings a_settings, Action a_onSettingsChanged )
	{
		Type settingsType       = a_settings.GetType();

		GUILayout.Label( settingsType.Name );
		GUILayout.Space( 10 );

		FieldInfo[ ] fieldInfos = settingsType.GetFields();

		// Returns before BeginVertical, so no GUILayout group is left open; the type-name label is
		// still drawn.
		if( fieldInfos.Length == 0 ) return;

		GUILayout.BeginVertical( "box" );

		for( int i = 0; i < fieldInfos.Length; ++i )
		{
			bool isSettingAvailable	= SettingsUtils.IsSettingFieldAvailableOnCurrentPlatform( fieldInfos[ i ] );

			if( isSettingAvailable == false )
			{
				continue;
			}

			string supportMessage   = string.Empty;
			bool isSupported        = SettingsUtils.IsSettingFieldSupported( fieldInfos[ i ], out supportMessage );

			// The control is still drawn below the message, so an unsupported field can still be
			// edited.
			if( isSupported == false )
			{
				GUILayout.Label( supportMessage );
			}

			if( fieldInfos[ i ].FieldType.IsEnum == true )
			{
				DrawEnumField( a_settings, fieldInfos[ i ], a_onSettingsChanged );
			}
			else if( fieldInfos[ i ].FieldType == typeof( bool ) )
			{
				DrawBoolField( a_settings, fieldInfos[ i ], a_onSettingsChanged );
			}
			else if( fieldInfos[ i ].FieldType == typeof( int ) )
			{
				// The resolution attribute is checked first, so an int field carrying both
				// attributes is drawn as a resolution picker.
				if( SettingsUtils.GetAttribute< SettingResolutionAttribute >( fieldInfos[ i ] ) != null )
				{
					DrawResolutionField( a_settings, fieldInfos[ i ], a_onSettingsChanged );
				}
				else if( SettingsUtils.GetAttribute< SettingRerfeshRateAttribute >( fieldInfos[ i ] ) != null )
				{
					DrawRefreshRateField( a_settings, fieldInfos[ i ], a_onSettingsChanged );
				}
				else
				{
					DrawIntField( a_settings, fieldInfos[ i ], a_onSettingsChanged );
				}
			}
			else if( fieldInfos[ i ].FieldType == typeof( float ) )
			{
				DrawFloatField( a_settings, fieldInfos[ i ], a_onSettingsChanged );
			}
			else
			{
				// Fields of any other type, such as strings or structs, get a label instead of an
				// editor.
				GUILayout.Label( "Type Not Supported: " + fieldInfos[ i ].Name );
			}
		}

		GUILayout.EndVertical();
		GUILayout.Space( 20 );
	}

	/// <summary>
	/// Shows one button for each member of the enum and stores the clicked member's position as an
	/// int. For enum {Low, Mid, High}, the buttons Low, Mid and High store 0, 1 and 2. This matches
	/// the enum's values only when its members are declared with consecutive values starting at 0.
	/// </summary>
	private void					DrawEnumField( BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged )
	{
		Color color		= GUI.color;
		int currentValue = (int)a_fieldInfo.GetValue(a_settings);

		// For an enum type, GetFields also returns the public instance field that holds the value.
		// The loop starts at 1 to skip the first entry, and idx = i - 1 is the value that gets
		// written.
		FieldInfo[] fieldInfos	= a_fieldInfo.FieldType.GetFields();

		GUILayout.BeginVertical( "box" );
		GUILayout.BeginHorizontal();
		GUILayout.Label( a_fieldInfo.Name );

		GUILayout.Space( 20 );

		for( int i = 1, idx = 0; i < fieldInfos.Length; ++i, ++idx )
		{
			color = GUI.color;

			// Highlight the current setting
			if( currentValue == idx )
			{
				GUI.color = new Color( 0.5f, 1f, 0.5f );
			}

			// Clicking the button that is already selected does nothing, so the callback only runs
			// when the value really changes.
			if( GUILayout.Button( fieldInfos[ i ].Name ) == true && currentValue != idx )
			{
				a_fieldInfo.SetValue( a_settings, idx );

				if( a_onSettingsChanged != null )
				{
					a_onSettingsChanged();
				}
			}

			GUI.color	= color;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the field's name and a checkbox, and writes back and applies the value on the frame it
	/// is toggled.
	/// </summary>
	private void					DrawBoolField( BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged )
	{
		GUILayout.BeginVertical( "box" );

		// Value
		bool currentValue			= (bool)a_fieldInfo.GetValue(a_settings);

		GUILayout.BeginHorizontal();
		GUILayout.Label( a_fieldInfo.Name );

		GUILayout.Space( 20 );

		// The toggle's own label is empty because the field name is already drawn by the Label
		// beside it.
		bool newValue				= GUILayout.Toggle( currentValue, string.Empty );
		GUILayout.FlexibleSpace();

		if( newValue != currentValue )
		{
			a_fieldInfo.SetValue( a_settings, newValue );

			if( a_onSettingsChanged != null )
			{
				a_onSettingsChanged();
			}
		}

		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Edits an int with a horizontal slider whose minimum and maximum come from SettingsUtils for
	/// this field, and shows the value next to it.
	/// </summary>
	private void					DrawIntField( BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged )
	{
		GUILayout.BeginVertical( "box" );

		// Value
		int currentValue			= (int)a_fieldInfo.GetValue(a_settings);

		GUILayout.BeginHorizontal();
		GUILayout.Label(a_fieldInfo.Name);
		GUILayout.Space( 20 );

		Vector2 range				= SettingsUtils.GetIntRangeOfSettingField( a_fieldInfo );

		// The slider returns a float, and the cast truncates it toward zero; a slider at 3.7
		// writes 3, so range.y is only reached when the slider is at its end.
		int newValue				= (int)GUILayout.HorizontalSlider( currentValue, range.x, range.y );

		if( newValue != currentValue )
		{
			a_fieldInfo.SetValue( a_settings, newValue );

			if( a_onSettingsChanged != null )
			{
				a_onSettingsChanged();
			}
		}

		// Shows newValue rather than currentValue, so the label follows the slider on the same
		// frame it is dragged.
		GUILayout.Label(newValue.ToString());

		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// The int stored in this field is an index into ResolutionManager.Resolutions, not a width or
	/// height. Each entry gets a "WidthxHeight" button, and clicking the third one stores 2.
	/// </summary>
	private void					DrawResolutionField( BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged )
	{
		ResolutionManager.Resolution[] resolutions	= ResolutionManager.Resolutions;
		Color color	= GUI.color;

		GUILayout.BeginVertical( "box" );

		// Value
		int currentValue			= (int)a_fieldInfo.GetValue(a_settings);

		GUILayout.BeginHorizontal();
		GUILayout.Label(a_fieldInfo.Name);
		GUILayout.Space( 20 );

		for( int i = 0; i < resolutions.Length; i++ )
		{
			// Highlight the current setting
			if( currentValue == i )
			{
				GUI.color = new Color( 0.5f, 1f, 0.5f );
			}

			if( GUILayout.Button( resolutions[ i ].Width + "x" + resolutions[ i ].Height ) == true && i != currentValue )
			{
				a_fieldInfo.SetValue( a_settings, i );

				if( a_onSettingsChanged != null )
				{
					a_onSettingsChanged();
				}
			}

			GUI.color	= color;
		}

		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	private void					DrawRefreshRateField( BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged )
	{
		// As with resolutions, the stored int is an index, here into SupportedRerfeshRates; with
		// rates {60, 120}, clicking "120hz" stores 1.
		int[] rerfeshRates		= ResolutionManager.SupportedRerfeshRates;
		Color color				= GUI.color;

		GUILayout.BeginVertical( "box" );

		// Value
		int currentValue			= (int)a_fieldInfo.GetValue(a_settings);

		GUILayout.BeginHorizontal();
		GUILayout.Label(a_fieldInfo.Name);
		GUILayout.Space( 20 );

		for( int i = 0; i < rerfeshRates.Length; i++ )
		{
			// Highlight the current setting
			if( currentValue == i )
			{
				GUI.color = new Color( 0.5f, 1f, 0.5f );
			}

			if( GUILayout.Button( rerfeshRates[ i ] + "hz" ) == true && i != currentValue )
			{
				a_fieldInfo.SetValue( a_settings, i );

				if( a_onSettingsChanged != null )
				{
					a_onSettingsChanged();
				}
			}

			GUI.color	= color;
		}

		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Edits a float with a slider whose range comes from SettingsUtils; the value is not rounded,
	/// so any drag movement counts as a change.
	/// </summary>
	private void					DrawFloatField( BaseSettings a_settings, FieldInfo a_fieldInfo, Action a_onSettingsChanged )
	{
		GUILayout.BeginVertical( "box" );

		// Value
		float currentValue			= (float)a_fieldInfo.GetValue(a_settings);

		GUILayout.BeginHorizontal();
		GUILayout.Label(a_fieldInfo.Name);
		GUILayout.Space( 20 );

		Vector2 range				= SettingsUtils.GetFloatRangeOfSettingField( a_fieldInfo );

		float newValue				= GUILayout.HorizontalSlider( currentValue, range.x, range.y );

		// While the slider is being dragged this runs on every frame the value moves, so the apply
		// callback can run many times during one drag.
		if( newValue != currentValue )
		{
			a_fieldInfo.SetValue( a_settings, newValue );

			if( a_onSettingsChanged != null )
			{
				a_onSettingsChanged();
			}
		}

		GUILayout.Label(newValue.ToString());

		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the field's localised description as a grey label, then restores the previous GUI
	/// colour.
	/// </summary>
	private void					DrawDescription( FieldInfo a_fieldInfo )
	{
		Color color		= GUI.color;

		GUI.color = new Color( 0.5f, 0.5f, 0.5f );
		GUILayout.Label( Localize( SettingsUtils.GetDescriptionOfSettingField( a_fieldInfo ) ) );

		GUI.color		= color;
	}

	private void					SettingsChanged()
	{
		SettingsManager.Instance.ApplyCurrentSettings( true );
	}

	/// <summary>
	/// The manager is told the level changed before the settings are applied, and this order is
	/// kept for every quality edit.
	/// </summary>
	private void					QualitySettingsChanged()
	{
		QualitySettingsManager.Instance.QualityLevelChanged();
		QualitySettingsManager.Instance.ApplyCurrentQualitySettings( true );
	}

	/// <summary>
	/// Looks up a_key in the UI string library; when UIStrings.Instance is not available, the key
	/// itself is returned unchanged.
	/// </summary>
	private string					Localize( string a_key )
	{
		if( UIStrings.Instance )
		{
			// The shared VariableString gets the new key and is read within the same call, so one
			// call's result never reflects another call's key.
			m_localisationString.SetKey( a_key, UIStrings.Instance.StringLibrary );
			return m_localisationString.GetValue( UIStrings.Instance.StringLibrary );
		}

		return a_key;
	}


}
