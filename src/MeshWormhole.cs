/*
 * Runs an animated wormhole transition between scenes. It combines tinted tunnel meshes, drifting
 * lights or orbiting cards, a ring mesh attached to a game camera, screen fades and audio cues.
 * Setup has to come before TransitionUp, which picks lights or cards from the stored values. When
 * there are cards, StartTransitionIn must also come before StartTransitionOut, because it builds
 * the card targets that the exit phase shifts. Update moves cards and lights each frame from
 * per-card CardTarget records, and every audio cue is resolved through the current style's sound
 * overrides. StartTransitionOut ends by running DisplayPostWormholeMesh, which deactivates the
 * whole object once mWormholeAnimating clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentera;
using Fentera.Cameras;
using Fentera.PostProcess;
using Fentera.GC;
using UnityEngine;

public class MeshWormhole : MonoBehaviour
{
	/// <summary>
	/// Chooses where AttachCameraElement parents the ring mesh: Combat uses the combat camera or
	/// the UI camera, and any other value uses the player camera or the UI camera.
	/// </summary>
	public enum WormholeDestination
	{
		Combat,
		Customisation,
	}

	public enum Direction
	{
		In,
		Out,
	}

    /// <summary>
    /// Static, so it affects every wormhole instance: while true, SetStyle swaps Default for
    /// DefaultDark and Brimstone for BrimstoneDark before looking the style up.
    /// </summary>
    public static bool Dark = true;

	public enum WormholeStyle
	{
		Default,
		Dark,
		Brimstone,
		DefaultDark,
		BrimstoneDark,
	}

	public enum AudioEffect
	{
		portal_arrive,
		enter_fade_cardtable,
		wormhole_fade_hide,
		wormhole_fade_show,
		scene_fade_hide,
		scene_fade_show,
		display_showcase,
		forward_loop_start,
		forward_loop_stop,
		backward_loop_start,
		backward_loop_stop,
		final_white_pulse
	}

	/// <summary>
	/// One style's mesh tints, attachment gradients, fade colour, optional extra objects and
	/// sound-name overrides; InitialiseStyles keys these by their Style value.
	/// </summary>
	[System.Serializable]
	public struct WormholeColours
	{
		public WormholeStyle Style;
		public Gradient AttachmentRampUpValues;
		public Gradient AttachmentRampDownCombatValues;
		public Gradient AttachmentRampDownTableValues;
		public Color WormholeColour1;
		public Color WormholeColour2;
		public Color WormholeColour3;
		public Color WormholeColour4;
		public Color FadeColour;
		public GameObject UniqueElements;

		public WormholeSoundOverride[] SoundOverrides;
		/// <summary>
		/// Built lazily from SoundOverrides on the first GetSound call; because WormholeColours is
		/// a struct, the cache lives in whichever copy made that call, such as
		/// mCurrentWormholeColours.
		/// </summary>
		private Dictionary<AudioEffect, string> mOverrides;
		/// <summary>
		/// Returns the override for a_effect if there is one, otherwise the enum member's own name,
		/// e.g. AudioEffect.portal_arrive gives "portal_arrive". Two overrides for the same effect
		/// make Dictionary.Add throw when the cache is built.
		/// </summary>
		public string GetSound(AudioEffect a_effect)
		{
			if (mOverrides == null)
			{
				mOverrides = new Dictionary<MeshWormhole.AudioEffect, string>();
				WormholeSoundOverride[] overrides= SoundOverrides;
				foreach (WormholeSoundOverride over in overrides)
				{
					mOverrides.Add(over.Effect, over.Override);
				}
			}

			string sound = a_effect.ToString();
			if (mOverrides.TryGetValue(a_effect, out sound))
			{
				return sound;
			}
			return a_effect.ToString();
		}
	}

	[System.Serializable]
	public struct WormholeSoundOverride
	{
		public AudioEffect Effect;
		public string Override;
	}

	/// <summary>
	/// Used only to fade the outgoing scene's camera when entering; every other wormhole fade uses
	/// m_wormholeExitFadeSpeed.
	/// </summary>
	[SerializeField]
	private float m_wormholeEnterFadeSpeed = 0.2f;
	[SerializeField]
	private float m_wormholeExitFadeSpeed = 1.5f;

	[Header("Audio")]
	[SerializeField]
	private EffectSet	m_wormholeEffectSet;

	[Header("Style")]
	[SerializeField]
	private WormholeColours m_defaultColours;
	[SerializeField]
	private WormholeColours[] m_wormholeStyles;

	[Header("Components")]
	[SerializeField]
	private Model			m_model;
	[SerializeField]
	private UnityEngine.Camera			m_camera;
	[SerializeField]
	private AudioListener		m_cameraAudioListener;
	[SerializeField]
	private CameraFade			m_cameraFade;
	[SerializeField]
	private CardContainer		m_cardContainer;
	[SerializeField]
	private MeshWormholeSpeed	m_meshWormholeSpeed;
	[SerializeField]
	private AnimatedProp		m_featuredCardProp;
	/// <summary>
	/// While true, DisplayFeatureCard keeps yielding, which holds StartTransitionOut inside the
	/// wormhole.
	/// </summary>
	[SerializeField]
	private bool				m_infiniteWormhole;
	/// <summary>
	/// When set, Update rebuilds the style table and reapplies colours every frame, so edits to the
	/// serialized style structs take effect while running.
	/// </summary>
	[SerializeField]
	private bool				m_applyColourEachFrame;

	[SerializeField]
	private Transform		m_cameraAttach;

	[SerializeField]
	private RendererColorAnimator	m_cameraAttachRampUp;
	[SerializeField]
	private RendererColorAnimator	m_cameraAttachRampDownCombat;
	[SerializeField]
	private RendererColorAnimator	m_cameraAttachRampDownTable;
	[SerializeField]
	private UVOffsetTween			m_finalUVOffsetTween;

	[Header("Meshes")]
	[SerializeField]
	private MeshRenderer	m_innerConeMesh;
	[SerializeField]
	private MeshRenderer	m_outerMesh1;
	[SerializeField]
	private MeshRenderer	m_outerMesh2;
	[SerializeField]
	private MeshRenderer	m_whileScrollMesh;

	[Header("Lights")]
	[SerializeField]
	private Color[]				m_lightColours;
	[SerializeField]
	private Transform			m_lightTransform;
	[SerializeField]
	private float				m_lightRadius;
	[SerializeField]
	private float				m_lightSpeed;
	[SerializeField]
	private float				m_lightDistance;

	[Header("Card Movement")]
	[SerializeField]
	private Transform		m_lookPoint;

	[SerializeField]
	private Vector2			m_radiusRange;//XY Value e.g. "100" = Wormhole will compress to 100

	[SerializeField]
	private Vector2			m_radiusAmountRange;//MIN-Max add additional radius movement
	[SerializeField]
	private Vector2			m_radiusSpeedRange;

	/// <summary>
	/// Random vertical gap that InitTargets subtracts between successive cards.
	/// </summary>
	[SerializeField]
	private Vector2			m_distanceBetweenCardsRange = new Vector2(150f, 350f);
	[SerializeField]
	private Vector2			m_initialHeightRange;

	[SerializeField]
	private Vector2			m_slideAmountRange;
	[SerializeField]
	private Vector2			m_slideSpeedRange;
	[SerializeField]
	private Vector2			m_bobAmountRange;
	[SerializeField]
	private Vector2			m_bobSpeedRange;

	[SerializeField]
	private Vector2			m_radiusMod = new Vector2(2f, 1f);//How much overall should the movement have

	/// <summary>
	/// Added to every card's CurrentY by AdjustValues, so it is an offset from the current height,
	/// not an absolute height.
	/// </summary>
	[SerializeField]
	private float			m_phase1Height;
	[SerializeField]
	private float			m_phase2Height;
	/// <summary>
	/// Min and max seconds AdjustValues waits between successive cards, which staggers their
	/// movement.
	/// </summary>
	[SerializeField]
	private Vector2			m_timeCardArrive;
	[SerializeField]
	private Vector2			m_timeCardLeave;
	
	private List<Card>		mCardList;
	private Card			mFeatureCard;

	/// <summary>
	/// Per-card animation state. It is a value type, so loops copy it out, change it and write it
	/// back into mTargets.
	/// </summary>
	private struct CardTarget
	{
		public Vector3 Target;
		public Transform CardTransform;
		public float Angle;
		public float Radius;
		public float RadiusAmount;
		public float RadiusSpeed;
		public float CurrentY;
		public float CurrentScale;
		public float SlideAmount;
		public float SlideSpeed;
		public float BobAmount;
		public float BobSpeed;
	}

	public CardContainer Container { get { return m_cardContainer; } }

	/// <summary>
	/// One entry per animated card, excluding encounter cards and the featured card; built by
	/// InitTargets.
	/// </summary>
	private List<CardTarget> mTargets;
	
	//Lights
	private List<Light>		m_lights;

	//Animation
	private bool			mAnimateCards;
	private bool			mAnimateLights;

	//Setup
	private Direction		mCurrentDirection;
	private WormholeDestination	mWormholeDestination;

	private WormholeColours	mCurrentWormholeColours;
	private Dictionary<WormholeStyle, WormholeColours>	mWormholeColours;
	/// <summary>
	/// True from the start of TransitionUp until the last frame of StartTransitionOut;
	/// DisplayPostWormholeMesh waits for it to clear before hiding the object.
	/// </summary>
	private bool			mWormholeAnimating;


	/// <summary>
	/// The object starts hidden, and the attach mesh is only switched on by DisplayPreWormholeMesh
	/// or AttachCameraElement. Lights, sounds and the style table are prepared here, so SetStyle
	/// can be used straight after.
	/// </summary>
	private void Awake()
	{
		gameObject.SetActive( false );
		m_cameraAttach.gameObject.SetActive( false );

		SetLights();
		CreateSoundEffects();
		InitialiseStyles();
	}

	private void Update()
	{
		if (m_applyColourEachFrame)
		{
			InitialiseStyles();
			SetStyle(mCurrentWormholeColours.Style);
		}

		// Card and light movement run only while the transition coroutines keep their flags set.
		if( mAnimateCards == true )
		{
			UpdateCards();
		}

		if( mAnimateLights == true )
		{
			UpdateLights();
		}
	}

	/// <summary>
	/// Default maps to m_defaultColours, then each m_wormholeStyles entry is stored under its
	/// Style. A duplicate logs an error and replaces the earlier entry, and this includes an entry
	/// whose Style is Default. The current colours are reset to the defaults without calling
	/// ApplyColours.
	/// </summary>
	private void InitialiseStyles()
	{
		mWormholeColours = new Dictionary<WormholeStyle,WormholeColours>();
		mWormholeColours[WormholeStyle.Default] = m_defaultColours;
		for( int became = 0; became < m_wormholeStyles.Length; became++ )
		{
			WormholeColours styleColours = m_wormholeStyles[became];
			
			if( mWormholeColours.ContainsKey( styleColours.Style ) )
			{
				Debug.LogError( "Wormhole already contains style definition for " + styleColours );
			}
			mWormholeColours[ styleColours.Style ] = styleColours;
		}
		mCurrentWormholeColours = m_defaultColours;
	}

	/// <summary>
	/// Keeps the card list by reference, so the Clear at the end of StartTransitionOut empties the
	/// caller's list too.
	/// </summary>
	public void Setup( List<Card> a_cards, Card a_featureCard, WormholeDestination a_destination, WormholeStyle a_style = WormholeStyle.Default)
	{
		mWormholeDestination = a_destination;
		mCardList = a_cards;
		mFeatureCard = a_featureCard;

		SetStyle( a_style );
	}

	public void SetStyle( WormholeStyle a_style )
	{
		if (Dark)
		{
			if (a_style == WormholeStyle.Default)
			{
				a_style = WormholeStyle.DefaultDark;
			}

			if (a_style == WormholeStyle.Brimstone)
			{
				a_style = WormholeStyle.BrimstoneDark;
			}
		}

		WormholeColours colours = m_defaultColours;
		// A missing style falls back to the default colours rather than failing. For example, with
		// Dark set, asking for Default looks up DefaultDark, and if no entry defines it the
		// default set is applied.
		if( !mWormholeColours.TryGetValue( a_style, out colours ) )
		{
			Debug.Log("Unable to find wormhole style with type " + a_style );
			colours = m_defaultColours;
		}

		ApplyColours( colours );
	}

	/// <summary>
	/// Renderer.material gives each mesh its own material instance, so these tints do not alter the
	/// shared material assets.
	/// </summary>
	private void ApplyColours( WormholeColours a_colours )
	{
		m_innerConeMesh			.material.SetColor( "_TintColor", a_colours.WormholeColour1 );
		m_outerMesh1			.material.SetColor( "_TintColor", a_colours.WormholeColour2 );
		m_outerMesh2			.material.SetColor( "_TintColor", a_colours.WormholeColour3 );
		m_whileScrollMesh		.GetComponent<MaterialInstanceRef>().MaterialInstance.SetColor( "_TintColor", a_colours.WormholeColour4 );

		m_cameraAttachRampUp.SetGradient( "_TintColor", a_colours.AttachmentRampUpValues );
		m_cameraAttachRampDownTable.SetGradient( "_TintColor", a_colours.AttachmentRampDownTableValues );
		m_cameraAttachRampDownCombat.SetGradient( "_TintColor", a_colours.AttachmentRampDownCombatValues );

		// The previous style's extra objects are hidden before the new style's are shown, so only
		// the applied style's UniqueElements stay active.
		if( mCurrentWormholeColours.UniqueElements != null )
		{
			mCurrentWormholeColours.UniqueElements.SetActive( false );
		}

		mCurrentWormholeColours = a_colours;

		if( mCurrentWormholeColours.UniqueElements != null )
		{
			mCurrentWormholeColours.UniqueElements.SetActive( true );
		}

	}

	/// <summary>
	/// Stops a newly created player camera from adding a second enabled AudioListener while the
	/// wormhole's own listener is on.
	/// </summary>
	public void PlayerCameraCreated( PlayerCamera a_camera )
	{
		if( m_cameraAudioListener.enabled == true )
		{
			a_camera.Listener.enabled = false;
		}
	}

	/// <summary>
	/// The current scene camera fades to the style's FadeColour, and the wormhole camera is enabled
	/// behind a solid fade of that colour. The listeners swap, then m_cameraFade.FadeOut runs at
	/// the exit speed, and the coroutine waits for it before returning the attach mesh.
	/// </summary>
	public IEnumerator TransitionUp( Direction a_direction, CameraFade a_currentCameraFade )
	{
		mWormholeAnimating = true;

		if( a_direction == Direction.In )
		{
			TriggerEffect( AudioEffect.portal_arrive );
			TriggerEffect( AudioEffect.enter_fade_cardtable );
			TriggerEffect( AudioEffect.forward_loop_start );
		}
		else
		{
			TriggerEffect( AudioEffect.scene_fade_show );
			TriggerEffect( AudioEffect.backward_loop_start );
		}

		m_finalUVOffsetTween.SnapHide();

		mCurrentDirection = a_direction;

		//If going back (to map or combat), don't display any cards
		//Instead spawn lights
		if( a_direction == Direction.In 
			|| mCardList == null
			|| mCardList.Count == 0
			|| mFeatureCard == null )
		{
			mAnimateLights = true;
			m_lightTransform.gameObject.SetActive( true );
		}
		else
		{
			mAnimateLights = false;
			m_lightTransform.gameObject.SetActive( false );
		}

		m_meshWormholeSpeed.SetDirection( a_direction );

		yield return null;

		float fadeSpeed = mCurrentDirection == Direction.In
								? m_wormholeEnterFadeSpeed
								: m_wormholeExitFadeSpeed;

		if( mCurrentDirection == Direction.In )
		{
			MenuManager.Instance.LoadSpinner.SetAutoShow();
		}

	
		if( a_currentCameraFade != null )
		{
			yield return UI3D.Instance.FadeCamera( a_currentCameraFade, mCurrentWormholeColours.FadeColour, fadeSpeed );
		}

		// Snaps the wormhole camera's fade fully to the colour before that camera is enabled, so
		// its first rendered frame matches the faded-out scene.
		m_cameraFade.FadeToColor( mCurrentWormholeColours.FadeColour, 0f );
		
		m_camera.enabled = true;

		ToggleAudioListener( true, a_currentCameraFade );

		m_cameraFade.FadeOut( m_wormholeExitFadeSpeed );

		TriggerEffect( AudioEffect.wormhole_fade_hide );

		while ( m_cameraFade.IsFading ) 
		{
			yield return null;
		}

		ReturnAttachMesh();
	}

	/// <summary>
	/// Lays the cards out and switches on per-frame card animation. It then starts phase 1 without
	/// waiting for it, so cards rise one after another over the m_timeCardArrive delays.
	/// </summary>
	public IEnumerator StartTransitionIn()
	{
		yield return null;

		InitWormholeCards();

		mAnimateCards = true;

		StartCoroutine( AdjustValues( m_phase1Height, m_timeCardArrive, "wormhole_enter" ) );

		yield return null;
	}

	/// <summary>
	/// Pulses the UV tween, sends cards away, shows the featured card, fades the wormhole to the
	/// style colour, then hands camera and audio to the target scene and resets card state. Setting
	/// a_unloadUnused also waits for Resources.UnloadUnusedAssets before garbage collection.
	/// </summary>
	public IEnumerator StartTransitionOut( CameraFade a_targetSceneCameraFade, bool a_unloadUnused = false )
	{
		MenuManager.Instance.LoadSpinner.SetAutoHide( false );

		yield return null;

		TriggerEffect(AudioEffect.final_white_pulse);

		m_finalUVOffsetTween.Show(0f);

		//Move cards to player's hand
		if( ( mCardList != null && mCardList.Count > 0 ) || mFeatureCard != null )
		{
			//Wait until main cards are almost visible
			yield return new WaitForSeconds(1f);

			// Phase 2 shifts cards by m_phase2Height and passes scale 0, so UpdateCards shrinks
			// each card towards nothing as it leaves. It runs alongside the featured-card display.
			StartCoroutine( AdjustValues( m_phase2Height, m_timeCardLeave, "wormhole_exit", 0f ) );

			yield return StartCoroutine( DisplayFeatureCard() );
		}

		StartCoroutine( DisplayPostWormholeMesh() );
		
		m_cameraFade.FadeToColor( mCurrentWormholeColours.FadeColour, m_wormholeExitFadeSpeed );

		TriggerEffect( AudioEffect.wormhole_fade_show );

		while ( m_cameraFade.IsFading ) 
		{
			yield return null;
		}

		// The target scene's fade is set to the same solid colour and given a frame before the
		// wormhole camera turns off, so the hand-over shows no uncovered frame.
		if( a_targetSceneCameraFade != null )
		{
			a_targetSceneCameraFade.FadeToColor( mCurrentWormholeColours.FadeColour, 0f );
			yield return null;
		}

		m_camera.enabled = false;

		ToggleAudioListener( false, a_targetSceneCameraFade );

		if( mCurrentDirection == Direction.In )
		{
			TriggerEffect( AudioEffect.forward_loop_stop );
		}
		else
		{
			TriggerEffect( AudioEffect.backward_loop_stop );
		}

		if( a_unloadUnused == true )
		{
			yield return Resources.UnloadUnusedAssets();
		}

		GarbageCollectionManager.InvokeGarbageCollector();
		
		if( a_targetSceneCameraFade != null )
		{
			TriggerEffect( AudioEffect.scene_fade_show );

			StartCoroutine( UI3D.Instance.ResetCameraFade( a_targetSceneCameraFade,	m_wormholeExitFadeSpeed ) );
		}

		mAnimateCards = false;
		if( mFeatureCard != null )
		{
			mFeatureCard.transform.localRotation = Quaternion.identity;
			mFeatureCard = null;
		}

		if( mCardList != null )
		{
			mCardList.Clear();
		}
		
		// The flag clears one frame later, which lets the waiting DisplayPostWormholeMesh
		// deactivate the object.
		yield return null;
		mWormholeAnimating = false;
	}
	
	/// <summary>
	/// Shows the ramp-up attach mesh on the destination camera: under the combat camera at scale
	/// 100, otherwise under the player camera at scale 1. Completes after the ramp-up animator's
	/// AnimationTime, so a caller can yield on it.
	/// </summary>
	public IEnumerator DisplayPreWormholeMesh()
	{
		m_cameraAttachRampUp.enabled = true;
		m_cameraAttachRampDownCombat.enabled = false;
		m_cameraAttachRampDownTable.enabled = false;

		m_cameraAttach.gameObject.SetActive(true);

		if( mWormholeDestination == WormholeDestination.Combat )
		{
			m_cameraAttach.transform.SetParent( UI3D.Instance.CombatCamera.transform, false );
			m_cameraAttach.transform.localScale = new Vector3(100f, 100f, 100f);
		}
		else
		{
			
			m_cameraAttach.transform.SetParent( PlayerCamera.Instance.transform, false );
			m_cameraAttach.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		m_cameraAttach.GetComponentInChildren<UVScroller>().Speed = new Vector2( 0.1f, 0.3f );
		m_cameraAttach.transform.localPosition = Vector3.zero;
		m_cameraAttach.transform.localRotation = Quaternion.identity;

		yield return new WaitForSeconds( m_cameraAttachRampUp.AnimationTime );
	}

	/// <summary>
	/// Hides the attach mesh and reparents it to this object while keeping its local values, so it
	/// stops following a game camera.
	/// </summary>
	private void ReturnAttachMesh()
	{
		m_cameraAttach.gameObject.SetActive(false);
		m_cameraAttach.transform.SetParent( transform, false );
	}

	/// <summary>
	/// Counts every state other than level-in and customisation-in as the card table;
	/// DisplayPostWormholeMesh uses this to choose which ramp-down animator plays.
	/// </summary>
	private bool IsCardTable()
	{
		bool isCardTable = !( Game.Instance.ActiveGameState is GameState_Level_In || Game.Instance.ActiveGameState is GameState_Customisation_In );
		return isCardTable;
	}

	/// <summary>
	/// Combat goes under the combat camera when entering and the UI camera when leaving, both at
	/// scale 100. Otherwise it goes under the player camera at scale 1 when entering, or the UI
	/// camera at scale 100 when leaving.
	/// </summary>
	public void AttachCameraElement()
	{
		m_cameraAttach.gameObject.SetActive(true);

		//Combat = on Deck, Customisation = on player
		if (mWormholeDestination == WormholeDestination.Combat)
		{
			m_cameraAttach.transform.SetParent(	mCurrentDirection == Direction.In ? UI3D.Instance.CombatCamera.transform : UI3D.Instance.UICamera.transform, false);
			m_cameraAttach.transform.localScale = new Vector3(100f, 100f, 100f);
		}
		else if (mCurrentDirection == Direction.In)
		{
			m_cameraAttach.transform.SetParent(PlayerCamera.Instance.transform, false);
			m_cameraAttach.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			m_cameraAttach.transform.SetParent( UI3D.Instance.UICamera.transform, false );
			m_cameraAttach.transform.localScale = new Vector3(100f, 100f, 100f);
		}

		// Copies the new parent's layer onto the whole attach hierarchy, so it sits on the same
		// layer as the camera object above it.
		ObjectUtils.SetLayerRecursively( m_cameraAttach.gameObject, m_cameraAttach.transform.parent.gameObject.layer );
		// The V scroll sign follows direction, -0.1 when entering and 0.1 when leaving, so the
		// ring scrolls the opposite way on exit.
		m_cameraAttach.GetComponentInChildren<UVScroller>().Speed = new Vector2( 0.05f, mCurrentDirection == Direction.In ? -0.1f : 0.1f );
		m_cameraAttach.transform.localPosition = Vector3.zero;
		m_cameraAttach.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Plays the matching ramp-down and removes the attach mesh after the combat ramp-down's
	/// AnimationTime plus one second. It then waits for StartTransitionOut to finish before
	/// deactivating the whole wormhole.
	/// </summary>
	public IEnumerator DisplayPostWormholeMesh()
	{
		m_cameraAttachRampUp.enabled 			= false;

		bool isCardTable = IsCardTable();

		m_cameraAttachRampDownCombat.enabled 	= !isCardTable;
		m_cameraAttachRampDownTable.enabled 	= isCardTable;

		AttachCameraElement();
	
		yield return new WaitForSeconds( m_cameraAttachRampDownCombat.AnimationTime + 1f );

		ReturnAttachMesh();

		while( mWormholeAnimating ) 
		{
			yield return null;
		}

		gameObject.SetActive( false );
	}

	/// <summary>
	/// Snaps every card into the container layout with zero duration, then builds motion targets.
	/// Encounter and featured cards are laid out here, but InitTargets leaves them out.
	/// </summary>
	private void InitWormholeCards()
	{
		if( mCardList != null
		&& mCardList.Count > 0 )
		{
			for( int initCards = 0; initCards< mCardList.Count; initCards++ )
			{
				Card card = mCardList[initCards];

				CardContainer.ArrangeData data = new CardContainer.ArrangeData
				{
					Card = card,
					Cards = mCardList,
					Parent = Container.transform,
					Layout = Container.Layout,
					Duration = 0.0f
				};

				CardContainer.ArrangeCard( data );
			}
		}

		InitTargets();
	}

	[ContextMenu("Refresh")]
	private void InitTargets()
	{
		mTargets = new List<CardTarget>();

		float angle = UnityEngine.Random.Range( 0f, 360f ) * Mathf.Deg2Rad;

		float height = m_initialHeightRange.y;

		for( int became = 0; mCardList != null && became < mCardList.Count; became++ )
		{
			Card card = mCardList[ became ];

			if( card is EncounterCard || card == mFeatureCard )
			{
				continue;
			}

			Vector3 target = Vector3.zero;

			float radius = UnityEngine.Random.Range( m_radiusRange.x, m_radiusRange.y );

			float angleOffset = angle + UnityEngine.Random.Range( 90f, 270f ) * Mathf.Deg2Rad;
			target.y = height;
			height -= GetRandom( m_distanceBetweenCardsRange );
			angle = angleOffset;

			target.x = radius * Mathf.Cos( angleOffset );
			target.z = radius * Mathf.Sin( angleOffset );

			mTargets.Add( new CardTarget 
			{
				CardTransform = card.transform,
				Target = target,
				Angle = angleOffset,
				Radius = radius,
				RadiusAmount = GetRandom( m_radiusAmountRange ),
				RadiusSpeed = GetRandom( m_radiusSpeedRange ),
				CurrentY = target.y,
				CurrentScale = 1f,
				SlideSpeed = GetRandom( m_slideSpeedRange ),
				SlideAmount = GetRandom( m_slideAmountRange ),
				BobSpeed = GetRandom( m_bobSpeedRange ),
				BobAmount = GetRandom( m_bobAmountRange )
			} );

			card.transform.localPosition = target;
		}

		// The featured card gets no target here; its prop only starts idling.
		if( mFeatureCard != null )
		{
			m_featuredCardProp.PlayAnimation("FeatureCardIdle");
		}
	}

	/// <summary>
	/// Random float between the vector's x and y.
	/// </summary>
	private float GetRandom( Vector2 a_values ) => UnityEngine.Random.Range( a_values.x, a_values.y );

	[ContextMenu("Phase 1")]
	private void Phase1()
	{
		StartCoroutine( AdjustValues( m_phase1Height, m_timeCardArrive ) );
	}

	[ContextMenu("Phase 2")]
	private void Phase2()
	{
		StartCoroutine( AdjustValues( m_phase2Height, m_timeCardLeave ) );
    }

	/// <summary>
	/// Walks mTargets in order, adding a_target to each CurrentY and, unless a_scale is the -1
	/// sentinel, setting the target scale. It waits a random a_delay time before the next card, so
	/// UpdateCards eases the cards into a staggered wave. An empty a_effect triggers nothing on the
	/// cards.
	/// </summary>
	private IEnumerator AdjustValues( float a_target, Vector2 a_delay, string a_effect = "", float a_scale = -1f )
	{
		for( int became = 0; became < mTargets.Count; became++ )
		{
			CardTarget target = mTargets[ became ];
			target.CurrentY = target.CurrentY + a_target;
			if( a_scale != -1 )
			{
				target.CurrentScale = a_scale;
			}
			// Written back before yielding, because target is a copy of the struct.
			mTargets[ became ] = target;	
			if( !string.IsNullOrEmpty( a_effect ) )
			{
				target.CardTransform.GetComponent<Card>().TriggerEffect( a_effect );
			}
			yield return new WaitForSeconds( GetRandom( a_delay ) );
		}
	}

	/// <summary>
	/// Angle, radius and height oscillate on sines of real time offset by the card index, so cards
	/// drift out of phase. Radius varies by plus or minus RadiusAmount and is stretched per axis by
	/// m_radiusMod. For example, Radius 100, RadiusAmount 20 and the default (2, 1) give x up to
	/// 240 and z up to 120.
	/// </summary>
	private void UpdateCards()
	{
		for( int became = 0; became < mTargets.Count; became++ )
		{
			CardTarget target = mTargets[ became ];

			float wiggle = Mathf.Sin(( Time.realtimeSinceStartup + became ) * target.SlideSpeed );

			float mod = wiggle * target.SlideAmount;

			float angle = target.Angle + mod;

			float radiusMod = target.Radius + Mathf.Sin( ( Time.realtimeSinceStartup + became ) * target.RadiusSpeed ) * target.RadiusAmount;
			target.Target.x = radiusMod * m_radiusMod.x * Mathf.Cos( angle );
			target.Target.z = radiusMod * m_radiusMod.y * Mathf.Sin( angle );

			target.Target.y = target.CurrentY + Mathf.Sin( ( Time.realtimeSinceStartup + became ) * target.BobSpeed ) * target.BobAmount;

			// Lerping by Time.deltaTime each frame covers a fraction of the remaining gap, giving
			// an eased approach rather than a fixed-time move.
			Vector3 value = Vector3.Lerp( target.CardTransform.localPosition, target.Target, Time.deltaTime );

			float scale = target.CurrentScale;

			// Scale is only eased while its x differs from the target, e.g. shrinking towards 0
			// after phase 2.
			if( target.CardTransform.localScale.x != scale )
			{
				target.CardTransform.localScale = Vector3.Lerp( target.CardTransform.localScale, new Vector3( scale, scale, scale ), Time.deltaTime );
			}
			
			target.CardTransform.localPosition = value;

			// Every card turns to face m_lookPoint in world space.
			Quaternion rotation = Quaternion.LookRotation( m_lookPoint.transform.position  - target.CardTransform.position );

			target.CardTransform.rotation = rotation;

			mTargets[ became ] = target;
		}
	}

	[ContextMenu("Do Loop")]
	private void PerformLoop()
	{
		StartCoroutine( DoLoop() );
	}

	/// <summary>
	/// Repeats a test run of the card phases and the featured-card display, then restarts itself
	/// through PerformLoop.
	/// </summary>
	private IEnumerator DoLoop()
	{
		yield return null;
		InitTargets();
		yield return new WaitForSeconds( 2f );
		Phase1();
		yield return new WaitForSeconds( 10f );
		Phase2();
		yield return StartCoroutine( DisplayFeatureCard() );
		yield return new WaitForSeconds( 5f );
		yield return null;
        PerformLoop();
    }

	[ContextMenu("Stop Loop")]
	private void StopLoop()
	{
		StopCoroutine( DoLoop() );
	}

	/// <summary>
	/// Moves the featured card to the prop's origin, plays the FeatureCardIn effect and animation,
	/// and yields until the animation reports completion. With no featured card it returns at once
	/// unless m_infiniteWormhole holds it.
	/// </summary>
	private IEnumerator DisplayFeatureCard()
	{
		if ( mFeatureCard != null )
		{
			TriggerEffect( AudioEffect.display_showcase );

			mFeatureCard.transform.SetParent( m_featuredCardProp.transform, false );

			mFeatureCard.transform.localPosition = Vector3.zero;
			mFeatureCard.transform.localRotation = Quaternion.identity;

			m_featuredCardProp.TriggerEffect("FeatureCardIn");

			AnimatedProp.AnimationMecanimHelper animation = m_featuredCardProp.PlayAnimation( "FeatureCardIn", null );

			while( animation.Completed == false )
			{
				yield return null;
			}
		}
			
		while( m_infiniteWormhole == true )
		{
			yield return null;
		}
	}

	private IEnumerator FadeFeatureCard( float a_time, float a_delay )
	{
		float elapsedTime = 0f;
		while( elapsedTime < a_delay )
		{
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		elapsedTime = 0f;
		float intensity = 1f;
		while( elapsedTime < a_time )
		{
			intensity = Mathf.Lerp( intensity, 1f, elapsedTime/a_time);

			CardTemplate.SetGlobalWormholeFade( intensity );

			elapsedTime += Time.deltaTime;

			yield return null;
		}
	}

	/// <summary>
	/// The wormhole listener is set to a_enable, and the other listener is set to the opposite.
	/// That other listener comes from a_targetCamera's object or, failing that, the player camera.
	/// With neither available, only the wormhole listener changes.
	/// </summary>
	public void ToggleAudioListener( bool a_enable, CameraFade a_targetCamera )
	{
		AudioListener listener = a_targetCamera != null ? a_targetCamera.GetComponent<AudioListener>() : null;

		if( listener == null && PlayerCamera.Instance != null )
		{
			listener = PlayerCamera.Instance.Listener;
		}

		m_cameraAudioListener.enabled = a_enable;
		if (listener != null)
		{
			listener.enabled = !a_enable;
		}
	}

	/// <summary>
	/// Initialises the effect set only when one is assigned.
	/// </summary>
	private void CreateSoundEffects()
	{
		if( m_wormholeEffectSet != null )
		{
			m_wormholeEffectSet.Init();
		}
	}

	/// <summary>
	/// Instantiates a_controllerPrefab under this object only when a prefab is given and a_target
	/// is empty, storing the inactive controller in a_target; otherwise a_target is left as it is.
	/// </summary>
	private void CreateSoundEffect( SoundEffectController a_controllerPrefab, ref SoundEffectController a_target )
	{
		if( a_controllerPrefab && !a_target )
		{
			GameObject go = Instantiate( a_controllerPrefab.gameObject, transform ) as GameObject;
			a_target = go.GetComponent< SoundEffectController >();
			a_target.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Resolves the effect name through the current style's overrides, so changing style changes
	/// which sounds play, then triggers it on the effect set against m_model.
	/// </summary>
	public void TriggerEffect( AudioEffect a_effect )
	{
		string audioEffect = mCurrentWormholeColours.GetSound( a_effect );

		m_wormholeEffectSet.Trigger( audioEffect, m_model );
	}

	/// <summary>
	/// Collects the lights under m_lightTransform once and scatters each one with ResetLight.
	/// </summary>
	private void SetLights()
	{
		m_lights = new List<Light>( m_lightTransform.GetComponentsInChildren< Light >() );
		for( int i = 0; i < m_lights.Count; i++ )
		{
			Light light = m_lights[ i ];

			ResetLight( light );
		}
	}

	/// <summary>
	/// Places a light on a circle of radius m_lightRadius in the local XY plane at a random angle.
	/// Its depth is random between 0 and half of m_lightDistance, and its colour is picked at
	/// random from m_lightColours.
	/// </summary>
	private void ResetLight( Light a_light )
	{
		float angle = UnityEngine.Random.Range( 0f, 360f ) * Mathf.Deg2Rad; 

		Vector3 target = Vector3.zero;
		target.x = m_lightRadius * Mathf.Cos( angle );
		target.y = m_lightRadius * Mathf.Sin( angle );

		target.z = UnityEngine.Random.Range( 0f, m_lightDistance / 2f );

		a_light.color = m_lightColours[ UnityEngine.Random.Range( 0, m_lightColours.Length ) ];

		a_light.transform.localPosition = target;
	}
	

	/// <summary>
	/// Moves every light along -z at m_lightSpeed and respawns it once its depth reaches
	/// m_lightDistance in either direction. Example: with distance 100 and speed 50, a light
	/// starting at z 25 reaches -100 in 2.5 seconds.
	/// </summary>
	private void UpdateLights()
	{
		for( int i = 0; i < m_lights.Count; i++ )
		{
			Light light = m_lights[i];

			if (Mathf.Abs(light.transform.localPosition.z) >= m_lightDistance)
			{
				ResetLight(light);
			}

			Vector3 position = light.transform.localPosition;

			position.z -= Time.deltaTime * m_lightSpeed;
			
			light.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Steps to the next WormholeStyle and wraps to Default after the last one; e.g. BrimstoneDark
	/// + 1 is 5, which equals the value count, so it becomes 0. With Dark set, SetStyle then turns
	/// that Default into DefaultDark.
	/// </summary>
	[ContextMenu("Cycle Style")]
	private void CycleStyle()
	{
		WormholeStyle style = mCurrentWormholeColours.Style + 1;

		System.Array values = Enum.GetValues(typeof(WormholeStyle));
		int next = (int)style;
		if (next >= values.Length)
		{
			next = 0;
		}

		Debug.Log("Switching to " + ((WormholeStyle)next).ToString());
		InitialiseStyles();
		SetStyle((WormholeStyle)next);
    }
}
