using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIScoringHUDElement : MonoBehaviour, ILanguageObserver
{
	[SerializeField] private UILabel m_scoreLabel;
	[SerializeField] private UILabel m_depthLabel;
	[SerializeField] private GameObject m_highscoreObject;
	
	[SerializeField] private Fentera.SimpleEventListener m_eventListener;
	
	private int m_currentScore;
	private CultureInfo m_currentCultureInfo;
	
	private int m_highScore;
	private bool m_hasHighScore;
	
	private Animator HighScoreAnimator
	{
		get
		{
			if( m_highScoreAnimator == null )
			{ 
				// The Animator is fetched on first use and cached, so m_highscoreObject must carry
				// one.
				m_highScoreAnimator = m_highscoreObject.GetComponent<Animator>(); 
			}
			return m_highScoreAnimator;
		}
	}
	
	private Animator m_highScoreAnimator;
	
	void Awake()
	{
		SetValues();
		
		m_eventListener.Init();
		m_eventListener.OnHandleTrigger = OnEventTrigger;
		Fentera.EventManager.Instance.Subscribe( m_eventListener );
		
		// Register for adventure end event for updating depth label using end of Adventure 
		// so the depth updates after the depth has saved
		Adventure.OnAdventureComplete += HandleOnAdventureEnd;
		
		// Register for player score initialization so HUD can keep track of reset
		Player.OnPlayerScoreInit += HandleOnPlayerReset;

		LanguageManager.Add( this );
		// This sets the number culture and reformats the score that SetValues already wrote.
		OnLanguageChanged( LanguageManager.Instance.CurrentLanguage );
	}

	void OnDestroy()
	{
		LanguageManager.Remove( this );

		Adventure.OnAdventureComplete -= HandleOnAdventureEnd;
		Player.OnPlayerScoreInit -= HandleOnPlayerReset;
		
		Fentera.EventManager.Unsubscribe( m_eventListener );
	}
	
	void OnEnable()
	{
		if( m_hasHighScore == true )
		{ 
			// The Show flag is set again when the HUD is re-enabled so the high-score icon returns
			// to its shown state.
			HighScoreAnimator.SetBool( "Show", true );
		}
	}
	
	/************************************************************************/
	// Clear values (Set's 0s) and hide the high score icon.
	public void Clear()
	{
		m_depthLabel.text = "0";
		m_scoreLabel.text = "0";		
		
		m_currentScore = 0;
		m_highScore = 0;
		m_hasHighScore = false;
		
		HighScoreAnimator.SetBool( "Show", false );
		m_highscoreObject.SetActive( false );
	}
	
	/************************************************************************/
	// Load the current depth, score and high score and show the high score icon if beaten.
	private void SetValues()
	{
		m_depthLabel.text = Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count.ToString();
		m_currentScore = Player.Instance.CurrentScore;
		m_highScore = ScoreUtils.GetHighScoreTotal( ProfileManager.Instance.Profile, Player.Instance.RunScore );
		// Only a strictly greater score counts. Matching the high score does not show the icon.
		m_hasHighScore = m_currentScore > m_highScore;
		
		// The object is activated directly so that RefreshScore below sees it as active. That
		// keeps the "score_high" effect and Win trigger from replaying when values are loaded.
		m_highscoreObject.SetActive( m_hasHighScore ); 
		
		if( m_hasHighScore == true )
		{ 
			HighScoreAnimator.SetBool( "Show", true );
		}
		
		RefreshScore();
	}

	/************************************
	* This event is for when the Player score resets
	************************************/
	private void HandleOnPlayerReset()
	{
		SetValues();
	}
	
	/************************************
	* Have to use the OnAdventureComplete because the logic for incrementing depth is done at the end
	* of the security to setup for the next layer of dungeon
	*
	* If we increment depth and save during a secutiry exit, the Run will end.
	************************************/
	private void HandleOnAdventureEnd( Adventure a_adventure )
	{
		m_depthLabel.text = Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count.ToString();
		
		// Trigger changes from adventure end
		EffectContext adventureContext = new EffectContext() { Position = m_depthLabel.transform.position };
		UIManager.Instance.TriggerEffect("score_adventure_complete", adventureContext);
	}
	
	/************************************************************************/
	// Callback when an event is triggered that should update the Score label and animate the high indicator
	//	pass a callback to the event system.
	void OnEventTrigger( Fentera.EventListener a_eventListener, NodeCanvas.Framework.Agent a_agent, System.Action<bool> a_callback )
	{
		// The score is read from Player, not from the event. The callback always reports success.
		SetScore( Player.Instance.CurrentScore );
		
		if( a_callback != null )
		{  
			a_callback( true );
		}
	}
	
	/************************************************************************/
	// Set the Players score. Will show or hide high score and animate it if it was achieved.
	//	Also triggers the score effect with updated position.
	public void SetScore( int a_newScore )
	{
		int diff = a_newScore - m_currentScore;
		
		// An unchanged score skips the label refresh and the "score_increase" effect, so repeated
		// events with the same score do nothing visible.
		if( diff != 0 )
		{
			m_currentScore = a_newScore;
			RefreshScore();
			// Trigger changes from score change
			// NOTE: setting of the score also changes the effect.
			//	Until we know this to be imposing, we'll keep it.
			EffectContext context = new EffectContext() { Position = transform.position };
			UIManager.Instance.TriggerEffect( "score_increase", context );
		}		
	}
	
	/************************************************************************/
	// Update the label and handle if the high score has been achieved.
	private void RefreshScore()
	{
		m_scoreLabel.text = StringUtils.FormatNumberToCulture( m_currentCultureInfo, m_currentScore );
		
		// The inactive check makes the celebration fire once, when the score first passes the high
		// score. If the score falls back to the high score or below, the icon is hidden, and
		// passing it again fires the celebration again.
		if( m_currentScore > m_highScore && m_highscoreObject.activeSelf == false )
		{
			EffectContext context = new EffectContext() { Position = m_highscoreObject.transform.position };
			UIManager.Instance.TriggerEffect( "score_high", context );
			
			// Show the high score icon !!!
			m_highscoreObject.SetActive( true );
			HighScoreAnimator.SetTrigger( "Win" );
			HighScoreAnimator.SetBool( "Show", true );
			m_hasHighScore = true;
		}
		else if( m_currentScore <= m_highScore )
		{
			m_hasHighScore = false;
			if( m_highscoreObject.activeSelf == true )
			{
				HighScoreAnimator.SetBool( "Show", false );	
				m_highscoreObject.SetActive( false );
			}
		}
	}
	
	#region implemented interfaces
	
	/************************************
	* ILanguageObserver
	************************************/
	public void OnLanguageChanged( string a_language )
	{
		m_currentCultureInfo = LanguageManager.LanguageCodeToCultureInfo( a_language );
		RefreshScore();
	}
	
	#endregion
}
