/*
 * Runs a wheel-of-fortune minigame as a task. Setup deals cards onto the wheel and waits for them
 * to spread and for two setup events, then the dealer flicks the wheel and a spin starts whose
 * length comes from the dungeon difficulty plus offsets. Player input stops the spin, and
 * EvaluateSpin records the landed card. Respins and nudges, each gated by an event and a counter
 * on the wheel, can then change that result. Exit writes the chosen and remaining cards into
 * blackboard lists, runs per-card and exit action tasks one after another, discards the leftovers,
 * posts a voice line and fires completion events before ending the action.
 */
using Fentera;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[System.Serializable, Name("Wheel Spin"), Category("Wheel")]
public class WheelSpinTask : ObservableTask, IMinigameTask, ITaskHolder, IKeywordOwner
{
    /// <summary>
    /// When true, Exit empties every segment's source card list, and m_removeChosenFromSource is
    /// only consulted when this is false.
    /// </summary>
    [SerializeField, HideInInspector]
	public bool                         m_clearLists = true;
	/// <summary>
	/// Removes from the segment sources only the cards whose AssetGuid matches the chosen card, and
	/// only when m_clearLists is false and a card was chosen.
	/// </summary>
	[SerializeField, HideInInspector]
	public bool                         m_removeChosenFromSource;
	[SerializeField, HideInInspector]
	public ActionTaskCard               m_chosenActionTask = null;
	[SerializeField, HideInInspector]
	public ActionTaskCard               m_remainingActionTask = null;
	[SerializeField, HideInInspector]
	public ActionTask                   m_exitActionTask = null;
	/// <summary>
	/// Receives the Id of the segment the wheel lands on, and is written again after every nudge.
	/// </summary>
	[SerializeField, HideInInspector]
	public BBParameter<string>          m_resultSegmentIdVar = new BBParameter<string>();
	[SerializeField, HideInInspector]
	public BBParameter<SHUFFLE_TYPE>    m_shuffleType = new BBParameter<SHUFFLE_TYPE>(SHUFFLE_TYPE.RoundRobin);
	[SerializeField, HideInInspector, IncludeParseVariables]
	public WheelOfFortune.WheelData     m_wheelData = new WheelOfFortune.WheelData();
	[SerializeField, HideInInspector]
	public BBParameter<List<CardLink>>  m_bbCardsChosen = new BBParameter<List<CardLink>>();
	[SerializeField, HideInInspector]
	public BBParameter<List<CardLink>>  m_bbCardsRemaining = new BBParameter<List<CardLink>>();
	/// <summary>
	/// When true, the non-chosen segment cards join the single discard batch in CompleteExit,
	/// alongside unchosen chance cards and wheel duplicates.
	/// </summary>
	[SerializeField, HideInInspector]
    public bool                         m_discardRemaining = true;
    [SerializeField, HideInInspector]
    public WheelDifficulty              m_difficulty;
    [SerializeField, HideInInspector]
    public BBParameter<float>           m_difficultyTurnDurationOffset = 0.0f;
    [SerializeField, HideInInspector]
    public BBParameter<float>           m_difficultyOutDurationOffset = 0.0f;
    [SerializeField, HideInInspector]
    public BBParameter<float>           m_difficultyOutVarianceOffset = 0.0f;
    /// <summary>
    /// Swaps the win and lose voice lines; m_suppressVoice is applied afterwards and silences both.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<bool>            m_invertVoice;
    [SerializeField, HideInInspector]
    public BBParameter<bool>            m_suppressVoice;

	public delegate void WheelDelegate( WheelSpinTask a_task );
	/// <summary>
	/// Invoked only when a card was chosen, after both completion events and before EndAction.
	/// </summary>
	public static WheelDelegate         OnCompleted = null;

	/// <summary>
	/// Set in Setup and cleared in OnStop or by the static reset hook, so RunningTask is null
	/// outside those points.
	/// </summary>
	private static WheelSpinTask        m_runningTask = null;

	private Card                        m_chosenCard = null;
	private List<Card>                  remainingCards;
	private List<Card>                  remainingChanceCards;
	private WheelOfFortune              m_wheel = null;
	/// <summary>
	/// Queue of action and agent pairs run front to back by DoNextTaskAction; the head entry is the
	/// one currently executing.
	/// </summary>
	private List<ActionTaskHolder>      m_exitActions;
    private string                      m_wheelSpinStopEffect;
    /// <summary>
    /// Cleared either by the dealer's wheel_spin animation event or by the two second timeout in
    /// WaitForDealerSpin.
    /// </summary>
    private bool                        m_waitingForDealer;


	public class ActionTaskHolder
	{
		public ActionTask action;
		public Agent agent;
		public ActionTaskHolder( ActionTask a_action, Agent a_agent )
		{
			action = a_action;
			agent = a_agent;
		}
	}

	public enum SHUFFLE_TYPE
	{
		RoundRobin = 1,
		Random = 2,
		ListByList = 3,
	}

	public override ICameraProperties Camera { get { return CardCamera.Instance.WheelCamera; } }

	public WheelOfFortune.WheelData WheelData { get { return m_wheelData; } }
	public static WheelSpinTask RunningTask { get{ return m_runningTask; } }

    public WheelDifficulty Difficulty { get { return m_difficulty; } }
    public Card Result { get { return m_chosenCard; } }

	protected override Menu Menu { get { return MenuManager.Instance.WheelMenu; } }

	/// <summary>
	/// Yields each configured action task followed by its nested tasks, in chosen, remaining, exit
	/// order, and skips any slot that is null.
	/// </summary>
	public IEnumerable<Task> Tasks
	{
		get
		{
			if( m_chosenActionTask != null )
			{
				yield return m_chosenActionTask;

				foreach( Task child_task in Task.GetTasks( m_chosenActionTask ) )
				{
					yield return child_task;
				}
			}

			if( m_remainingActionTask != null )
			{
				yield return m_remainingActionTask;

				foreach( Task child_task in Task.GetTasks( m_remainingActionTask ) )
				{
					yield return child_task;
				}
			}

			if( m_exitActionTask != null )
			{
				yield return m_exitActionTask;

				foreach( Task child_task in Task.GetTasks( m_exitActionTask ) )
				{
					yield return child_task;
				}
			}
		}
	}

	protected override string info
	{
		get
		{
			string text = "Wheel Spin Task";

			if( m_bbCardsChosen != null && m_bbCardsChosen.value != null )
			{
				text = text + "\ninto <" + m_bbCardsChosen + ">";
			}

			if( m_bbCardsRemaining != null && m_bbCardsRemaining.value != null )
			{
				text = text + "\nremaining into <" + m_bbCardsRemaining + ">";
			}

			text += "\n" + ActionTaskInfo( m_chosenActionTask, "chosen cards" );
			text += "\n" + ActionTaskInfo( m_remainingActionTask, "remaining cards" );
			text += "\n" + ActionTaskInfo( m_exitActionTask, "exit" );

			return text;
		}
	}

	/// <summary>
	/// For an inactive task the action text is empty. A running task gets a play mark and a paused
	/// one a bold pause mark, with paused taking precedence.
	/// </summary>
	private string ActionTaskInfo( ActionTask a_task, string a_cardsLabel )
	{
		string cardsText = string.Empty;
        if( !string.IsNullOrEmpty( a_cardsLabel ) )
		{
			cardsText = "\non " + a_cardsLabel;
		}

		if( a_task == null )
		{
			return "Do 'No Action'" + cardsText;
		}

		string actionInfo = string.Empty;
		if( a_task.isActive )
		{
			string actionTaskState = ( !a_task.isPaused ) ? ( ( !a_task.isRunning ) ? string.Empty : "► " ) : "<b>||</b> ";
			actionInfo = actionInfo + actionTaskState + a_task.summaryInfo;
		}

        return "Do '" + actionInfo + cardsText;
	}

    private static void StaticReset()
    {
        m_runningTask = null;
    }

    protected override void OnStop()
	{
		m_runningTask = null;
        GameResetHelper.OnStaticReset -= StaticReset;
        base.OnStop();
	}

	/// <summary>
	/// The spread animation runs alongside base.Setup, so the wait loop afterwards only blocks if
	/// spreading outlasts the base setup. StaticReset is registered here and unregistered in
	/// OnStop.
	/// </summary>
	protected override IEnumerator Setup()
    {
		m_runningTask = this;
        GameResetHelper.OnStaticReset += StaticReset;

		var wheelContainer = DeckManager.Instance.WheelSpinContainer;
		m_wheel = wheelContainer.GetComponent<WheelOfFortune>();

        Dealer.Instance.PlayAnimation( Dealer.Animation.WheelDrawCards );

        m_wheel.DrawCards( m_wheelData, (SHUFFLE_TYPE)m_shuffleType );
        TriggerEffect( "wheel_show" );
		bool waitingForSpread = true;
		StartCoroutine( m_wheel.SpreadCards( ()=>
		{
			waitingForSpread = false;
		} ) );
		yield return StartCoroutine( base.Setup() );

        Voice.Instance.PostTrigger( Voice.Trigger.WheelStart );

        while( waitingForSpread )
		{
			yield return null;
		}

		Setup1();
	}

	void Setup1()
	{
		// Setup continues through chained event callbacks: the wheel setup card event, then the
		// simple event, then SetupComplete, each step running only when the previous event calls
		// back.
		EventManager.Trigger<CardEventWheelSetup>( (a)=>{ Setup2(); } );
	}

	void Setup2()
	{
		EventManager.Trigger<SimpleEventWheelSetup>( (a)=>{ SetupComplete(); } );
	}

	void SetupComplete()
    {
        m_waitingForDealer = true;
        Dealer.Instance.PlayAnimation( Dealer.Animation.WheelFlick, OnDealerSpinWheel );
        
        StartCoroutine( WaitForDealerSpin() );
    }

    IEnumerator WaitForDealerSpin()
    {
        // Real time is used, so the two second fallback still expires when Time.timeScale is zero;
        // if the dealer event never arrives, the spin starts anyway.
        float timeOut = Time.realtimeSinceStartup + 2f;
        while( m_waitingForDealer )
        {
            if( Time.realtimeSinceStartup > timeOut )
            {
                m_waitingForDealer = false;
            }

            yield return null;
        }
        
        Spin();
    }

    void OnDealerSpinWheel( AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent )
    {
        string eventName = a_animationEvent.stringParameter;
        switch( eventName )
        {
            case "wheel_spin":
            {
                m_waitingForDealer = false;
                break;
            }
        }
    }

    void Spin()
	{
		// On a respin the previous result's highlight is popped and the result is cleared before
		// spinning again.
		if( m_chosenCard != null )
		{
			m_chosenCard.PopHighlight( false );
			m_chosenCard = null;
		}

		// Both handlers unsubscribe themselves when they fire, so each spin adds one of each.
		m_wheel.OnSpinComplete += EvaluateSpin;
		m_wheel.OnSpinFullSpeed += EnableWheelInput;

        // Difficulty stuff
        WheelSpinDifficulty difficulty = Challenge.Instance.Dungeon.GetWheelSpin( m_difficulty );
        // A difficulty TurnDuration of 3 with an offset of 0.5 gives a 3.5 turn.
        float turnDuration = difficulty.TurnDuration + m_difficultyTurnDurationOffset.value;

		m_wheel.StartSpin( turnDuration );

        // Trigger effect after spin starts so we can react accurately on the fxgraph
        string wheelSpinEffect = TriggerWheelSpinEffect( turnDuration );
        TriggerEffect( wheelSpinEffect );
        // OnWheelSelect triggers this companion effect when the player stops the wheel.
        m_wheelSpinStopEffect = wheelSpinEffect + "_stop";
    }

    /// <summary>
    /// Scans the configured sounds from last to first and returns the first whose duration exceeds
    /// the turn. With durations 5, 3, 1 and a 2 second turn, index 2 fails and index 1 is returned.
    /// If none exceeds it, the first entry is used, and with no entries the result is empty.
    /// </summary>
    string TriggerWheelSpinEffect( float a_turnDuration )
    {
        WheelOfFortuneConfig.SpinSoundConfig[] wheelSpinSounds = m_wheel.Config.SpinSounds;
        
        for( int i = wheelSpinSounds.Length - 1; i >= 0; i-- )
        {
            if( a_turnDuration < wheelSpinSounds[ i ].duration )
            {
                return wheelSpinSounds[ i ].effect;
            }
        }

        if( wheelSpinSounds.Length > 0 )
        {
            return wheelSpinSounds[ 0 ].effect;
        }

        return string.Empty;
    }

	void EnableWheelInput()
	{
		m_wheel.OnSpinFullSpeed -= EnableWheelInput;
        StartCoroutine( DoEnableWheelInput() );
	}

	IEnumerator DoEnableWheelInput()
	{
		TriggerEffect( "wheel_input_enabled" );
		// Waits a random 0.1 to 0.5 seconds after full speed before the player can stop the wheel.
		yield return new WaitForSeconds( Random.Range( 0.1f, 0.5f ) );

		UISelection.UnlockGroup( m_wheel.SelectableGroup );
		// Stopping is bound to the group's default selectable, so selecting it calls
		// OnWheelSelect.
		m_wheel.SelectableGroup.DefaultSelectable.SelectAction = OnWheelSelect;

		// The group is locked only if focus actually moved onto it, keeping selection and hover on
		// the wheel until it is stopped.
		if( UISelection.TrySetGroup( m_wheel.SelectableGroup, m_wheel.SelectableGroup.DefaultSelectable, true ) )
		{
			UISelection.LockGroup( m_wheel.SelectableGroup, null );
			UISelection.LockHoveredObject( m_wheel.SelectableGroup );
		}
	}

	void OnWheelSelect( UISelectable a_selectable )
	{
		TriggerEffect( "wheel_on_input" );
		if ( !string.IsNullOrEmpty (m_wheelSpinStopEffect ) )
		{
			TriggerEffect( m_wheelSpinStopEffect );
		}

        WheelSpinDifficulty difficulty = Challenge.Instance.Dungeon.GetWheelSpin( m_difficulty );
        float outDuration = difficulty.OutDuration + m_difficultyOutDurationOffset.value;
        float outVariance = difficulty.OutVariance + m_difficultyOutVarianceOffset.value;

        // Stop timing is read fresh from difficulty plus offsets at each stop. Selection is then
        // blocked once the stop has begun.
        m_wheel.StopSpin( outDuration, outVariance );
		UISelection.BlockSelection( m_wheel.SelectableGroup );
	}

	void EvaluateSpin( WheelOfFortune.CardSegment a_segment )
	{
		TriggerEffect( "wheel_spin_finish" );

		m_wheel.OnSpinComplete -= EvaluateSpin;

		// A null segment leaves m_chosenCard as Spin left it, which is null.
		if( a_segment != null )
		{
			m_chosenCard = a_segment.card;
			m_resultSegmentIdVar.value = a_segment.Id;
		}

		m_wheel.CanPromptReplay = true;
		// The pre-respin event acts before the respin counter is checked; a respin loops back into
		// Spin and so reaches EvaluateSpin again.
		EventManager.Trigger<CardEventWheelPreRespin>((a)=>{
			CommenceRespin();
		});
	}

	void CommenceRespin()
	{
		// With RespinsLeft at 1 the wheel spins once more, and the next evaluation finds 0 and
		// moves on to nudges.
		if( m_wheel.RespinsLeft > 0 )
		{
			m_wheel.RespinsLeft--;
			Spin();
		}
		else
		{
			OnCancelRespin();
		}
	}

	void OnCancelRespin()
	{
		EventManager.Trigger<CardEventWheelPreNudge>((a)=>{
			CommenceNudge();
		});
	}

	void CommenceNudge()
	{
		// Each nudge consumes one count and shows a prompt. EvaluateNudge returns here, so nudges
		// keep being offered until the counter reaches zero or the player cancels.
		if( m_wheel.NudgesLeft > 0 )
		{
			m_wheel.NudgesLeft--;
			PromptNudge();
		}
		else
		{
			OnCancelNudge();
		}
	}

	void OnCancelNudge()
	{
		TriggerEffect( "wheel_card_selected" );

		StartCoroutine( Exit() );
	}

	IEnumerator Exit()
	{
		m_wheel.ReplayTrackers.Clear();

		List<Card> duplicatedCards = m_wheel.DuplicatedCards;
		// If the landed card is a duplicate, it swaps places with a non-duplicate card of the same
		// CardData Id in the spin container. That card becomes the result, and the duplicate is
		// left for discard in CompleteExit.
		if ( duplicatedCards.Contains( m_chosenCard ) )
		{
			var container = DeckManager.Instance.WheelSpinContainer;
			var cards = container.Cards;
			for ( int i = 0; i < cards.Count; i++ )
			{
				var card = cards[i];
				if ( card.CardData.Id == m_chosenCard.CardData.Id )
				{
					if ( !duplicatedCards.Contains( card ) )
					{
						container.SwapCardIndicesAndPositions( m_chosenCard, card );
						m_chosenCard = card;
						break;
					}
				}
			}
		}

		if( m_chosenCard != null )
		{
            m_chosenCard.PushHighlight( Card.HighlightType.Focus );

            UIManager.Instance.TriggerEffect(m_chosenCard.OnMinigameWheelEffect);
            
        }

        // work out remaining
        remainingCards = new List<Card>();
		// Chance cards created by the wheel always start as discard candidates, while plain
		// remaining cards join the discard only with m_discardRemaining.
		remainingChanceCards = new List<Card>();
		remainingChanceCards.AddRange( System.Linq.Enumerable.Cast<Card>( m_wheel.CreatedChanceCards ) );

		for( int i = 0; i < m_wheel.Segments.Count; i++ )
		{
			remainingCards.Add( m_wheel.Segments[ i ].card );
		}

		remainingCards.Remove( m_chosenCard );

		remainingChanceCards.Remove( m_chosenCard as ChanceCard );

		// Chance cards are never recorded in the chosen blackboard list, and the list is appended
		// to rather than replaced.
		if( m_bbCardsChosen != null && m_bbCardsChosen.value != null && m_chosenCard != null && !( m_chosenCard is ChanceCard ) )
		{
			m_bbCardsChosen.value.Add( new CardLink( m_chosenCard ) );
		}

		// The remaining list skips chance cards and duplicates, so only the other segment cards
		// are linked.
		if( m_bbCardsRemaining != null && m_bbCardsRemaining.value != null )
		{
			List<Card> options = new List<Card>();
			for( int i = 0; i < remainingCards.Count; i++ )
			{
				if( remainingCards[ i ] is ChanceCard )
				{
					continue;
				}

				if( duplicatedCards.Contains( remainingCards[ i ] ) ) 
				{
					continue;
				}

				options.Add( remainingCards[ i ] );
			}
			m_bbCardsRemaining.value.AddRange( options.Link<Card,CardLink>() );
		}

		if( m_discardRemaining )
		{
			remainingChanceCards.AddRange( remainingCards );
		}
		if ( m_clearLists )
		{
			for (int si = 0; si < m_wheelData.Segments.Count; si++)
			{
				var seg = m_wheelData.Segments[si];
				if (seg.BBCards != null && seg.BBCards.value != null)
				{
					seg.BBCards.value.Clear();
				}
			 }
		}
		else if ( m_removeChosenFromSource && m_chosenCard != null )
		{
			// If "Remove From Source" is specified then clear cards from cards list matching guid
			for (int si = 0; si < m_wheelData.Segments.Count; si++)
			{
				var seg = m_wheelData.Segments[si];
				if (seg.BBCards != null && seg.BBCards.value != null)
				{
					seg.BBCards.value.RemoveAll((c) => c.AssetGuid == m_chosenCard.AssetGuid);
				}
			 }
		}
		// The result stays highlighted for half a second before the wheel is hidden.
		yield return new WaitForSeconds( 0.5f );

		TriggerEffect( "wheel_hide" );
		if( m_chosenCard != null )
		{
			m_chosenCard.PopHighlight( true );
		}
		UISelection.BlockSelection( m_wheel.SelectableGroup );

		DoExitTasks();
	}

	/// <summary>
	/// Queue order: the remaining-cards action once per remaining segment card, then the chosen
	/// action on the chosen card, then the exit action on this task's own agent.
	/// </summary>
	void DoExitTasks()
	{
		m_exitActions = new List<ActionTaskHolder>();

		if( m_remainingActionTask != null )
		{
			for( int i = 0; i < remainingCards.Count; i++ )
			{
				m_exitActions.Add( new ActionTaskHolder( m_remainingActionTask, Agent.Make( remainingCards[ i ] ) ) );
			}
		}

		if( m_chosenActionTask != null && m_chosenCard != null )
		{
			m_exitActions.Add( new ActionTaskHolder( m_chosenActionTask, Agent.Make( m_chosenCard ) ) );
		}

		if( m_exitActionTask != null )
		{
			m_exitActions.Add( new ActionTaskHolder( m_exitActionTask, agent ) );
		}

		DoNextTaskAction();
	}

	void DoNextTaskAction()
	{
		// An empty queue, whether empty from the start or emptied after the last task ends,
		// finishes with success.
		if( m_exitActions.Count == 0 )
		{
			CompleteExit( true );
			return;
		}

		ActionTask task = m_exitActions[ 0 ].action;
		Agent agent = m_exitActions[ 0 ].agent;

		// Completion arrives through OnTaskEndAction; only an immediate Failure status
		// short-circuits here.
		task.OnEndAction = OnTaskEndAction;
		task.ResetStatus();

		Status status = task.ExecuteAction( agent, blackboard, nestedBlackboards );

		if( status == Status.Failure )
		{
			CompleteExit( false );
			return;
		}
	}

	void OnTaskEndAction( bool? success )
	{
		// A null or false result aborts the queue and completes with failure; only true removes
		// the head and runs the next entry.
		if( success == null || ( success == false && success != null ) )
		{
			CompleteExit( false );
			return;
		}

		ActionTask task = m_exitActions[ 0 ].action;

		task.OnEndAction = null;
		task.ResetStatus();

		m_exitActions.RemoveAt( 0 );
		DoNextTaskAction();
	}

	/// <summary>
	/// Runs on both success and failure. Unchosen chance cards, remaining cards when configured and
	/// wheel duplicates are discarded in one batch, and the rest of completion waits for the
	/// discard callback.
	/// </summary>
	void CompleteExit( bool a_success )
	{
		List<Card> duplicatedCards = m_wheel.DuplicatedCards;
		if( duplicatedCards.Count > 0 )
		{
			remainingChanceCards.AddRange( duplicatedCards );
		}

		CardBatchDeal.Data discardData = new CardBatchDeal.Data() { 
			Cards = new List<Card>( remainingChanceCards ),
			Callback = ( CardBatchDeal.Data d ) => 
			{
				StartCoroutine( CompleteExit_OnDiscard( a_success ) );
			}
		};
		Card.Discard( discardData );
	}

	IEnumerator CompleteExit_OnDiscard( bool a_success )
    {
        this.remainingChanceCards.Clear();

		// When no chosen action is configured, the result card is dealt to the display container
		// after a quarter second.
		if( m_chosenActionTask == null && m_chosenCard != null )
		{
			yield return new WaitForSeconds(0.25f);
			Card.Deal(m_chosenCard, DeckManager.Instance.DisplayContainer, CardCamera.Instance.EaseDuration);
		}

		if( m_chosenCard != null )
		{
			bool triggerWin;
			bool triggerLose;
			GetVoiceTriggerResults( out triggerWin, out triggerLose );

			if( m_invertVoice.value )
			{
				bool temp = triggerWin;
				triggerWin = triggerLose;
				triggerLose = temp;
			}

			if( m_suppressVoice.value )
			{
				triggerWin = triggerLose = false;
			}

			if( triggerWin )
			{
				Voice.Instance.PostTrigger( Voice.Trigger.WheelWin );
			}
			else if( triggerLose )
			{
				Voice.Instance.PostTrigger( Voice.Trigger.WheelLose );
			}
		}

		yield return StartCoroutine( TransitionCameraOut() );	

		Complete1();
	}

	/// <summary>
	/// Classifies the result by card type and stops at the first match. A MonsterCard on the player
	/// team is a win and any other team a loss, and equipment always wins. Otherwise rarity
	/// decides, and both flags can be false.
	/// </summary>
	void GetVoiceTriggerResults( out bool a_win, out bool a_lose )
	{
		ChanceCard chanceCard = m_chosenCard as ChanceCard;
		if( chanceCard != null )
		{
			a_win = ( chanceCard.ChanceType == ChanceType.Normal || chanceCard.ChanceType == ChanceType.Success );
			a_lose = ( chanceCard.ChanceType == ChanceType.HugeFailure || chanceCard.ChanceType == ChanceType.Failure );
			return;
		}

		FortuneCard fortuneCard = m_chosenCard as FortuneCard;
		if( fortuneCard != null )
		{
			a_win = fortuneCard.Type == FortuneCard.FortuneType.Gain;
			a_lose = fortuneCard.Type == FortuneCard.FortuneType.Pain;
			return;
		}

		ModifierCard modifierCard = m_chosenCard as ModifierCard;
		if( modifierCard != null )
		{
			a_win = modifierCard.Type == ModifierCard.ModifierType.Blessing;
			a_lose = modifierCard.Type == ModifierCard.ModifierType.Curse;
			return;
		}

		MonsterCard monsterCard = m_chosenCard as MonsterCard;
		if( monsterCard != null )
		{
			a_win = monsterCard.Team == TeamType.Player;
			a_lose = !a_win;
			return;
		}

		EquipmentCard equipmentCard = m_chosenCard as EquipmentCard;
		if( equipmentCard != null )
		{
			a_win = true;
			a_lose = false;
			return;
		}

		a_win = m_chosenCard.Rarity == CardRarity.Platinum;
		a_lose = m_chosenCard.Rarity == CardRarity.Brimstone;
	}

	void Complete1()
	{
		// Completion chains two events with the chosen card as agent, as setup does.
		EventManager.Trigger<CardEventWheelComplete>(Agent.Make(m_chosenCard), (a)=>{ Complete2(); });
	}

	void Complete2()
	{
		EventManager.Trigger<SimpleEventWheelComplete>(Agent.Make(m_chosenCard), (a)=>{ CompleteComplete(); });
	}

	/// <summary>
	/// Analytics and OnCompleted run only when a card was chosen, while EndAction(true) runs either
	/// way.
	/// </summary>
	void CompleteComplete()
	{
		if( m_chosenCard != null )
		{
			Analytics.PostWheelComplete( this );

            if ( OnCompleted != null )
            {
                OnCompleted( this );
            }
        }

        EndAction( true );
    }

	void PromptNudge()
	{
        // Option 0 nudges by +1, option 2 by -1 and option 1 cancels, each closing the dialogue
        // first. Cancel goes straight to exit.
        System.Action<Dialogue> nudgeLeft = d => { d.Close(); this.Nudge( 1 ); };
        System.Action<Dialogue> nudgeRight = d => { d.Close(); this.Nudge( -1 ); };
        System.Action<Dialogue> cancel = d => { d.Close(); OnCancelNudge(); };

        Dialogue dialogue = Dialogue.Show( m_wheel.NudgePromptDialoguePrefab );
        dialogue.SetOptionAction( 0, () => nudgeLeft( dialogue ) );
        dialogue.SetOptionAction( 1, () => cancel( dialogue ) );
        dialogue.SetOptionAction( 2, () => nudgeRight( dialogue ) );
    }

	void Nudge( int a_amount )
	{
		int currentIndex = m_wheel.GetCurrentIndex();
		// Wraps the index: with 8 segments, 7 plus 1 gives 0, while 0 minus 1 gives -1 % 8 = -1,
		// corrected below to 7.
		int targetIndex = ( currentIndex + a_amount ) % m_wheel.Segments.Count;

		if( targetIndex < 0 )
		{
			targetIndex = m_wheel.Segments.Count + targetIndex;
		}

		m_wheel.OnSpinComplete += EvaluateNudge;
		m_wheel.GoToSegment( targetIndex );
	}

	void EvaluateNudge( WheelOfFortune.CardSegment a_segment )
	{
		TriggerEffect( "wheel_spin_finish" );

		m_wheel.OnSpinComplete -= EvaluateNudge;

		// The nudged segment replaces the result, and control then returns to CommenceNudge to
		// offer another nudge or exit.
		m_chosenCard = a_segment.card;
		m_resultSegmentIdVar.value = a_segment.Id;

		CommenceNudge();
	}

	void TriggerEffect( string a_effect )
	{
		CardTableManager.Instance.EncounterPanel.TriggerEffect( a_effect );
	}

    public string Title => "Wheel";

    public IEnumerable<Keyword> Keywords
    {
        get 
        {
            yield return Keyword.Wheel;
        }
    }
}
