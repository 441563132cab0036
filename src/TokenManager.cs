/*
 * Runs the token side of card bets as a single scene-wide instance. Placing a bet spawns a token
 * on the card, sends it to an animated node and records the card as the current bet. Winning moves
 * the token into a pending list, and losing flies it back to the card and destroys it. Challenge
 * cards use two fixed nodes for their gold and silver tokens instead of the pooled bowl nodes,
 * whose bone indexes come from a sorted free-index list. ApplyPendingData or MoveAllToActivation
 * fill the activation lists, and ActivatePending then drains them through the registered table
 * positions' TokenFloater.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fentera.Data;

/// <summary>
/// Awake stores this object as the static Instance and OnDestroy sets it back to null, so the
/// instance that woke last is the one returned until any instance is destroyed.
/// </summary>
public class TokenManager : MonoBehaviour
{
    public delegate void CardDelegate(Card a_card);
    /// <summary>
    /// Backing field for Instance; assigned unconditionally in Awake and cleared unconditionally in
    /// OnDestroy.
    /// </summary>
    private static TokenManager m_instance;

    /// <summary>
    /// Pushed at the start of ActivatePending so other menus cannot take over while tokens
    /// activate, then popped by its Priority once all three activation lists have been processed.
    /// </summary>
    [SerializeField] private Menu m_activationMenu;

    [Header("Card Containers")]
    [SerializeField] private CardContainer m_challengeCardContainer;
    [SerializeField] private CardContainer m_equipmentCardContainer;
    [SerializeField] private CardContainer m_encounterCardContainer;
    /// <summary>
    /// Only used when a challenge card loses while the challenge is still in progress; if left
    /// unassigned in the inspector, GetContainerForCard falls back to the regular challenge
    /// container.
    /// </summary>
    [SerializeField] private CardContainer m_challengeLoseGoldContainer;
 
    [Header("Music")]
    [SerializeField] private SoundSet m_tokenMusicSet; //The token music set
    /// <summary>
    /// Waited at the very end of PlayPlaceBetAnimation, and in PlayLoseBetAnimation between sending
    /// the card back and destroying its tokens.
    /// </summary>
    [SerializeField] private float m_waitAfterCardVanish;
 
    [Header("Speed / Delay Values")]
    [SerializeField] private float m_cardMoveTime = 0.5f; //The duration that the card moves from container to container (NOTE: If you have a speed of 0 in the Card.DealData AND in the Container, the card WILL NOT MOVE)
    [SerializeField] private float m_delayAfterCardArrived = 1f; //The delay before the token appears after the card has arrived in position
    [SerializeField] private float m_delayAfterTokenSpawn = 2f; //The delay between the token spawning and flying from the card
    [SerializeField] private float m_delayBetweenChallengeFlight = 0.25f; //The time in-between the silver and gold tokens flying (there are 2 silver, so a value of 0.25f means the gold token will have moved 1s after the first silver token)
    [SerializeField] private float m_waitAfterFlightTime = 1f; //The time to wait after the token has finished its journey (mainly due to the potential silver challenge token being in the way)
    [SerializeField] private float m_waitAfterVanish = 1f; //The amount of time before the card begins to move after the token for the card has been cleared away
    [SerializeField] private float m_spawnLerpTime = 0.5f; //The time it takes for the token to travel from its position to the container when SPAWNING
    [SerializeField] private float m_despawnLerpTime = 0.5f; //The time it takes for the token to travel from its position to the container when LOSING
    /// <summary>
    /// Gap between starting a fly-to-table or fly-to-bowl effect and sending the token back to idle
    /// with its matching stop effects.
    /// </summary>
    [SerializeField] private float m_afterWinDisableEffectsDelay = 1f;
    
    [Header("Effects")]
    [SerializeField] private string m_tokenSpawnEffect = "glow";
    [SerializeField] private string m_cardSpawnEffect = "gold_gain_small";
    [SerializeField] private string m_tokenDespawnEffect = "glow";
    [SerializeField] private string m_cardDespawnEffect = "gold_gain_small";

    [Header("Token Nodes")]
    [SerializeField] private Transform m_nodeContainer;
    /// <summary>
    /// The gold and silver challenge nodes are fixed scene objects shared by every challenge;
    /// GetTokenNode hands them out directly, and DestroyBet and DestroyPending never return them to
    /// the pool.
    /// </summary>
    [SerializeField] private TokenNode m_challengeGoldNode;
    [SerializeField] private TokenNode m_challengeSilverNode;
    /// <summary>
    /// Instantiated by GetNewNode for every non-challenge token that does not already have a node.
    /// </summary>
    [SerializeField] private TokenNode m_nodePrefab;
    /// <summary>
    /// Size of the free bone-index pool built in Awake; a value of 4 gives free indexes 0, 1, 2 and
    /// 3.
    /// </summary>
    [SerializeField] private int m_numBowlPositions;

    [Header("Debug")]
    [SerializeField] private bool m_loopSequences;

    /// <summary>
    /// ActivateTokenList reads the TokenFloater from this reference, so positions must be
    /// registered before any non-empty list is activated.
    /// </summary>
    private TokenPositions m_cardTablePositions; //A reference to the token positions on the table (for moving the silver/gold tokens)
    /// <summary>
    /// Set at the start of StartPlaceBetProcess, and cleared by BetTokenToPending or ClearBet only
    /// when the card passed to them is this one.
    /// </summary>
    private Card m_cardBet; //A reference to the current card being bet on
    
    /// <summary>
    /// Invoked from PlayWinBetAnimation with the winning card, before the win voice line is posted.
    /// </summary>
    public static CardDelegate OnTokenWin;

    /// <summary>
    /// Emptied into m_pendingActivation by MoveAllToActivation or ApplyPendingData, both of which
    /// skip tokens that are already there.
    /// </summary>
    private List<Token> m_pending = new List<Token>(); //Pending tokens that include gold and regular tokens, but NOT challenge silver tokens.
    private List<Token> m_pendingActivation = new List<Token>(); //Tokens that are ready to activate including gold and regular tokens, but NOT challenge silver tokens.
    /// <summary>
    /// Filled by BetChallengeTokens or InitialiseRunInProgress. Entries leave it in three ways:
    /// ApplyPendingData moves won tokens to m_pendingActivationChallengeTokens, ClearBet removes
    /// lost ones, and DestroyPending destroys the rest.
    /// </summary>
    private List<Token> m_challengeTokens = new List<Token>(); //List of Challenge tokens that are game-unique tokens given BEFORE a challenge begins that can be won DURING the challenge. These also include challenge silver tokens.
    private List<Token> m_pendingActivationChallengeTokens = new List<Token>(); //Tokens that are ready to activate including gold challenge tokens and challenge reward (silver) tokens

    /// <summary>
    /// Filled by AddAddonToken and by the extra owners passed to ApplyPendingData; ActivatePending
    /// processes these before either token list.
    /// </summary>
    private List<TokenOwner> m_pendingActivationTokenOwners = new List<TokenOwner>();
    /// <summary>
    /// Listeners that receive OnCardBet, OnCardWin, OnCardReturn and OnTokenSpriteRefresh calls at
    /// the matching points of each sequence; registered through Add and Remove.
    /// </summary>
    private List<TokenCardTemplateComponent> m_cardTemplateComponents = new List<TokenCardTemplateComponent>();

    /// <summary>
    /// Every pooled node created by GetNewNode and not yet released through ReturnNode.
    /// </summary>
    private List<TokenNode> m_tokenNodes;
    /// <summary>
    /// Free bone indexes. ReturnIndex re-sorts the list after each insert, so GetNodeIndex always
    /// hands out the lowest free index first.
    /// </summary>
    private List<int> m_nodeIndexes;

    public static TokenManager Instance { get { return m_instance; } }
    public Menu ActivationMenu { get { return m_activationMenu; } }
    
    /// <summary>
    /// Returns the live list, so callers that add to or clear it change the manager's own state.
    /// </summary>
    public List<Token> Pending { get { return m_pending; } }
    public bool HasBet { get { return m_cardBet != null; } }
    public Card CurrentBet { get { return m_cardBet; } }

    //Challenge related access points
    public bool HasUnclaimedChallengeTokens { get { return m_challengeTokens.Count > 0; } }
    public List<Token> PendingChallengeTokens { get { return m_challengeTokens; } } //A collection of tokens earned from winning a Challenge Card (Silver and/or Gold)

    /// <summary>
    /// Last float state applied by FloatChallengeTokens, which returns early when asked for the
    /// same state again; ResetFloats sets it back to false.
    /// </summary>
    bool m_challengeTokensRaised = false;

/// <summary>
/// Only the three activation lists count; tokens still sitting in m_pending or m_challengeTokens do
/// not make this true.
/// </summary>
public bool AnyPendingActivations {
      get
      {
            if (m_pendingActivationTokenOwners.Count > 0) return true;
            if (m_pendingActivationChallengeTokens.Count > 0) return true;
            if (m_pendingActivation.Count > 0) return true;

            return false;
      }
}
    /// <summary>
    /// Fills the free-index pool with 0 to m_numBowlPositions - 1 in ascending order, which is the
    /// sorted order ReturnIndex later keeps.
    /// </summary>
    private void Awake()
    {
        m_instance = this;

        m_tokenNodes = new List<TokenNode>();
        m_nodeIndexes = new List<int>();

        for ( int i = 0; i < m_numBowlPositions; ++i )
        {
            m_nodeIndexes.Add( i );
        }
    }

    //================================
    //==Card Table position tracking
    //================================
    public void RegisterCardTablePositions( TokenPositions a_positions )
    {
        // Replaces any earlier registration outright.
        m_cardTablePositions = a_positions;
    }
    /// <summary>
    /// Clears the reference only when the caller passes the registered instance, so an older owner
    /// deregistering cannot remove a newer registration.
    /// </summary>
    public void DeRegisterCardTablePositions( TokenPositions a_positions )
    {
        if( m_cardTablePositions == null )
        {
            return;
        }
        if( m_cardTablePositions == a_positions )
        {
            m_cardTablePositions = null;
        }
    }

    /// <summary>
    /// Holds the enumerator of the place-bet animation while it runs; WinBet and LoseBet poll it
    /// each frame and only continue once it is null again.
    /// </summary>
    private IEnumerator m_placeBetProcess = null;
    /// <summary>
    /// True while the current bet's node has played "hide"; reset whenever the current bet is set
    /// or cleared.
    /// </summary>
    private bool m_currentBetHidden = false;

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Starts the bet without waiting for it; use WinBet or LoseBet afterwards, since both wait for
    /// m_placeBetProcess to finish.
    /// </summary>
    public void PlaceBet( Card a_cardBet )
    {
        StartCoroutine( StartPlaceBetProcess( a_cardBet ) );
    }
    /// <summary>
    /// Places a bet only when the card has a token owner that is not already in play for the
    /// current profile; in every other case it finishes without doing anything. With
    /// a_buildInstance set, the owner's token instance is built first.
    /// </summary>
    public IEnumerator PlaceAndWaitForBet( Card a_cardBet, bool a_buildInstance )
    {
        if ( a_cardBet.TokenOwner != null && !TokenOwner.IsInPlay( a_cardBet.TokenOwner, ProfileManager.Instance.Profile ) )
        {
            if (a_buildInstance)
            {
                a_cardBet.TokenOwner.BuildTokenInstance();
            }            
            yield return StartCoroutine( StartPlaceBetProcess( a_cardBet ) );
        }
    }
    /// <summary>
    /// Steps the animation enumerator by hand rather than starting it as its own coroutine, so that
    /// m_placeBetProcess stays non-null for exactly as long as the animation runs. Each yielded
    /// value, such as WaitForSeconds or a nested Coroutine, is passed on to Unity unchanged.
    /// </summary>
    IEnumerator StartPlaceBetProcess( Card a_cardBet )
    {
        Debug.Log( "TokenManager: StartPlaceBetProcess " + a_cardBet );

        m_cardBet = a_cardBet;
        m_currentBetHidden = false;

        m_placeBetProcess = PlayPlaceBetAnimation( m_cardBet );
        if ( m_placeBetProcess != null )
        {
            while ( m_placeBetProcess.MoveNext() )
            {
                yield return m_placeBetProcess.Current;
            }
            m_placeBetProcess = null;
        }
    }
    public IEnumerator WinBet()
    {
        // Waits for a running place-bet animation so the win cannot start while the token is still
        // spawning.
        while ( m_placeBetProcess != null ) { yield return null; }

        if ( m_cardBet != null )
        {
            // Components hear about the win before BetTokenToPending clears m_cardBet.
            for ( int i = 0; i < m_cardTemplateComponents.Count; ++i)
            {
                 m_cardTemplateComponents[i].OnCardWin( m_cardBet );
            }

            // The card is kept in a local because BetTokenToPending nulls m_cardBet. As a result,
            // the CurrentBet check inside PlayWinBetAnimation does not match on this path.
            Card token = m_cardBet;
            BetTokenToPending( m_cardBet );
            yield return StartCoroutine( PlayWinBetAnimation( token ) );
        }
    }
    /// <summary>
    /// When no bet is active, nothing is played and a_callback is never invoked.
    /// </summary>
    public IEnumerator LoseBet( System.Action a_callback )
    {
        while ( m_placeBetProcess != null ) { yield return null; }

        if ( m_cardBet != null )
        {
            yield return StartCoroutine( PlayLoseBetAnimation( m_cardBet, a_callback ) );
		}
    }
    /// <summary>
    /// Adds the owner's current token instance with no duplicate check; duplicates are logged and
    /// dropped later by MoveAllToActivation, ApplyPendingData or ValidateTokenList.
    /// </summary>
    public void BetTokenToPending( Card a_card )
    {
        m_pending.Add( a_card.TokenOwner.TokenInstance );
		if ( a_card == m_cardBet )
		{
            Debug.Log( "TokenManager: BetTokenToPending " + m_cardBet );

            m_cardBet = null;
            m_currentBetHidden = false;
        }
    }
    /// <summary>
    /// Lowers both challenge node floats and resets the raised flag without touching the tokens'
    /// own animators.
    /// </summary>
    public void OnChallengeComplete()
    {
        ResetFloats();
    }
    /// <summary>
    /// Builds a fresh instance, then plays the bet and win sequences back to back and returns the
    /// card. The bet sequence calls BetTokenToPending for equipment and companion cards, which is
    /// why ActivatePending removes the instance from Pending afterwards.
    /// </summary>
    public IEnumerator WinEquippedToken( Card a_card )
    {
         a_card.TokenOwner.BuildTokenInstance();
         yield return StartCoroutine( PlayPlaceBetAnimation( a_card, false ) );
         yield return StartCoroutine( PlayWinBetAnimation( a_card ) );

         a_card.Back();
    }
    /// <summary>
    /// Silver is added to m_challengeTokens before gold, and that order later decides the spawn
    /// order in PlayPlaceBetAnimation. The place-bet animation runs for the encounter card only
    /// when at least one token was built.
    /// </summary>
    public IEnumerator BetChallengeTokens( Challenge a_challenge )
    {
        Debug.Log( "TokenManager: Betting Challenge Tokens for " + a_challenge.name );

        bool canGiveTokens = false;
        if( a_challenge.ChallengeCard.CanGiveRewards )
        {
            Debug.Log( "TokenManager: Betting Silver" );

            a_challenge.ChallengeCard.ChallengeRewardToken.BuildTokenInstance();
            canGiveTokens = true;
            m_challengeTokens.Add( a_challenge.ChallengeCard.ChallengeRewardToken.TokenInstance );
        }
        if( a_challenge.Card.CanGiveTokens )
        {
            Debug.Log( "TokenManager: Betting Gold" );

            a_challenge.Card.TokenOwner.BuildTokenInstance();
            canGiveTokens = true;
            m_challengeTokens.Add( a_challenge.Card.TokenOwner.TokenInstance );
        }
        
        if( canGiveTokens )
        {
            yield return StartCoroutine( PlayPlaceBetAnimation( a_challenge.Card ) );
        }
    }
    /// <summary>
    /// Steps in order: move the card to its container, wait for transitions, spawn every token at
    /// the card's "token" attach node, notify components, let the spawn animation play, run the
    /// challenge table flight, then wait m_waitAfterCardVanish.
    /// </summary>
    public IEnumerator PlayPlaceBetAnimation( Card a_card, bool a_sendCardBack = true )
    {
        Debug.Log( "TokenManager: PlayPlaceBetAnimation for " + a_card );

        List<Token> tokenList = GetTokenInstances( a_card );
        // Encounter cards get the stake voice line and are never dealt to another container.
        if( a_card is EncounterCard )
        {
			Voice.Instance.PostTrigger( Voice.Trigger.TokenStake );
        }

        if ( !(a_card is EncounterCard) )
        {
            CardContainer targetContainer = GetContainerForCard( a_card );

            // Dealt only when the card is elsewhere, since a card already in its target container
            // needs no move.
            if ( a_card.Container != targetContainer )
            {
                //Before I could tell if a card was in its previous position as the last frame OR if it had never been moved
                //Because of this, I had to set the duration here AND on the container
                Card.DealData data = new Card.DealData();
                data.Card = a_card;
                data.ToContainer = targetContainer;
                data.Duration = m_cardMoveTime;
                Card.Deal( data );
            }

            yield return StartCoroutine( targetContainer.WaitForCardTransitions() );
        }
        // Runs for every card type; for encounter cards it is the only wait before the tokens
        // spawn.
        yield return StartCoroutine( a_card.Container.WaitForCardTransitions() );

        // Challenge cards skip the arrival delay so their tokens appear immediately.
        if( !(a_card is ChallengeCard) )
        {
            yield return new WaitForSeconds( m_delayAfterCardArrived );
        }

        Transform cardPosition = a_card.CardTemplate.GetComponent<Model>().FindAttachNode( "token" );
        if( a_card.TokenOwner != null )
        {
            // Clears the forced appearance that ActivatePending sets before WinEquippedToken.
            a_card.TokenOwner.ForceTokenAppearance = false;
        }
        // Equipment and companion tokens go to pending as soon as they are bet, while encounter
        // tokens only reach pending through WinBet.
        if( (a_card is EquipmentCard) || (a_card is CompanionCard) )
        {
           Instance.BetTokenToPending( a_card );
        }

        // Tokens spawn one after another, and each SpawnToken waits at least one frame. For a
        // challenge card, tokenList is a copy of m_challengeTokens.
        foreach( Token tokenInstance in tokenList )
        {
            yield return StartCoroutine( SpawnToken( a_card, tokenInstance, cardPosition ) );
        }

        for ( int i = 0; i < m_cardTemplateComponents.Count; ++i )
        {
            m_cardTemplateComponents[i].OnCardBet( a_card );
        }

        // Challenge cards wait only one frame before their tokens fly to the table.
        if ( !(a_card is ChallengeCard) )
        {
            yield return new WaitForSeconds( m_delayAfterTokenSpawn ); //Let the token's spawn animation play a little before sending it to its float position...
        }
        else
        {
            yield return null;
        }
        
        //Let the token go to the game->bowl position and then back to flight
        yield return StartCoroutine( MoveTokenToBetFloat( a_card ) );

        yield return new WaitForSeconds( m_waitAfterCardVanish );

        Debug.Log( "TokenManager: PlayPlaceBet Complete" );
	}
    /// <summary>
    /// Assigns the node and bone index, parents the token under the node's animation transform, and
    /// places it at the card's attach point. It then picks the node animation by card type, fires
    /// the spawn effects, waits one frame, and starts a timed move to the node's animation
    /// transform.
    /// </summary>
    IEnumerator SpawnToken( Card a_card, Token a_token, Transform a_transform )
    {
        // For non-challenge cards this reuses the token's existing node or creates a new pooled
        // node, which reserves the next free index.
        TokenNode node = GetTokenNode( a_card, a_token);
        a_token.Node = node;
        a_token.BoneIndex = node.NodeIndex;
        
        float lerpTime = m_spawnLerpTime;

        Debug.Log( "TokenManager: SpawnToken at bone " + node.NodeIndex );
        // Parenting with worldPositionStays false keeps the local transform, so the world position
        // is set explicitly on the next line.
        a_token.transform.SetParent( node.AnimationTransform, false );
        node.SetEffectSet( a_token.AnimatedProp.EffectSet );

        a_token.transform.position = a_transform.position;

        if( a_card is EncounterCard )
        {
            node.PlayAnimation( "encounter" );
        }
        else if( a_card is EquipmentCard )
        {
            node.PlayAnimation( "equipment" );
        }
		else if( a_card is CompanionCard )
		{
			node.PlayAnimation( "companion" );
		}
		else if( a_card is ChallengeCard )
        {
            // A token counts as gold only when it is the card's own owner instance; any other
            // token on a challenge card is treated as silver.
            if ( ( a_card.TokenOwner != null ) && ( a_token == a_card.TokenOwner.TokenInstance ) )
            {
                node.PlayAnimation( "challenge_gold" );
			}
            else
            {
                node.PlayAnimation( "challenge_silver" );
            }

            lerpTime = 0.2f; //Challenge tokens are smaller - they are spawning from bone0 which is the large anchor node that's used on the encounter card
        }

		a_token.AnimatedProp.TriggerEffect( "token_spawn" );
        a_token.AnimatedProp.Animator.SetTrigger( "appear" );
        a_token.AnimatedProp.TriggerEffect( m_tokenSpawnEffect + "_start" );
		a_card.CardTemplate.AnimatedProp.TriggerEffect( m_cardSpawnEffect );

        //We use a yield inbetween setting the position to prevent a flicker of where the token 
        //is before it gets moved, and then has its position lerped
        yield return null;
        // Set again after the frame wait because the node's animation has had a frame to move its
        // transform before the timed move begins.
        a_token.transform.position = a_transform.position;
        SendTokenToTarget( a_token, a_token.transform, node.AnimationTransform, string.Empty, lerpTime );
    }
    /// <summary>
    /// Does real work only for challenge cards; any other card yields one frame and returns. For a
    /// challenge, gold flies first, then m_delayBetweenChallengeFlight is waited before silver, and
    /// after m_afterWinDisableEffectsDelay both tokens go idle and their flight and glow effects
    /// stop.
    /// </summary>
    public IEnumerator MoveTokenToBetFloat( Card a_card )
    {
        if( a_card is ChallengeCard )
        {
            //Challenge cards send a gold token, a silver token, or both back to the table
            if( GameState_Map.FirstChallengeRun )
            {
                // The dealer gesture is played only on the first challenge run.
                Dealer.Instance.PlayAnimation( Dealer.Animation.ChallengeTokenToTable );
            }
            bool cardsMoved = false;
            ChallengeCard challengeCard = a_card as ChallengeCard;
            if( ( challengeCard.TokenOwner != null ) && ( challengeCard.TokenOwner.TokenInstance != null ) )
            {
                //Send the gold token back to the table
                m_challengeGoldNode.Animator.SetTrigger( "table" );
                challengeCard.TokenOwner.TokenInstance.AnimatedProp.TriggerEffect( "gold_token_fly_to_table_start" );

                cardsMoved = true;
                yield return new WaitForSeconds( m_delayBetweenChallengeFlight ); //Let the first card move a bit
            }

            if( ( challengeCard.ChallengeRewardToken != null ) && ( challengeCard.ChallengeRewardToken.TokenInstance != null ) )
            {
                //Send the silver token back to the table
                m_challengeSilverNode.Animator.SetTrigger( "table" );
                challengeCard.ChallengeRewardToken.TokenInstance.AnimatedProp.TriggerEffect( "silver_token_fly_to_table_start" );

                cardsMoved = true;
            }

            // Idle and stop effects are sent only when at least one token actually started its
            // flight.
            if( cardsMoved )
            {
                yield return new WaitForSeconds( m_afterWinDisableEffectsDelay );

                if( ( challengeCard.TokenOwner != null ) && ( challengeCard.TokenOwner.TokenInstance != null ) )
                {
                    challengeCard.TokenOwner.TokenInstance.AnimatedProp.Animator.SetTrigger( "idle" );
                    challengeCard.TokenOwner.TokenInstance.AnimatedProp.TriggerEffect( m_tokenSpawnEffect + "_stop" );
                    challengeCard.TokenOwner.TokenInstance.AnimatedProp.TriggerEffect( "gold_token_fly_to_table_stop" );
                }
 
                if( ( challengeCard.ChallengeRewardToken != null ) && ( challengeCard.ChallengeRewardToken.TokenInstance != null ) )
                {
                    challengeCard.ChallengeRewardToken.TokenInstance.AnimatedProp.Animator.SetTrigger( "idle" );
                    challengeCard.ChallengeRewardToken.TokenInstance.AnimatedProp.TriggerEffect( m_tokenSpawnEffect + "_stop" );
                    challengeCard.ChallengeRewardToken.TokenInstance.AnimatedProp.TriggerEffect( "silver_token_fly_to_table_stop" );
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// If this card is the current bet and its token is hidden, the node is shown and one second
    /// passes first. Then the win listeners and voice line fire, and the node's "win" animation
    /// plays while the token runs its fly-to-bowl effect.
    /// </summary>
    public IEnumerator PlayWinBetAnimation( Card a_card )
    {
        Debug.Log( "TokenManager: PlayWinBetAnimation for " + a_card );

        if ( a_card == CurrentBet)
        {
            if (m_currentBetHidden)
            {
                ShowCurrentBets();
                yield return new WaitForSeconds( 1f );
            }
        }

        if( OnTokenWin != null )
        {
            OnTokenWin( a_card );
        }
        
        Voice.Instance.PostTrigger( Voice.Trigger.TokenWin, a_card );

        Token tokenInstance = a_card.TokenOwner.TokenInstance;
        TokenNode node = GetTokenNode( a_card, tokenInstance);
        // The token's bone index is passed to the node animator as the "node" float before "win"
        // plays.
        node.Animator.SetFloat( "node", tokenInstance.BoneIndex );
        node.PlayAnimation( "win" );
		tokenInstance.AnimatedProp.TriggerEffect( "token_fly_to_bowl_start" );

        AnimatedProp.AnimationMecanimHelper dealerAnim = null;

        // The dealer animation plays only when the dealer object is active; otherwise there is
        // nothing to wait for below.
        if ( Dealer.Instance.gameObject.activeInHierarchy )
        {
            dealerAnim = Dealer.Instance.PlayAnimation( Dealer.Animation.GiveTokens );
        }
        yield return new WaitForSeconds( m_afterWinDisableEffectsDelay );
        
		tokenInstance.AnimatedProp.Animator.SetTrigger( "idle" );
		tokenInstance.AnimatedProp.TriggerEffect( "token_win" );
			
		// Holds the final stop effects until the dealer's give-tokens animation reports
		// completion.
		if(dealerAnim!=null)
			while(!dealerAnim.Completed)
				yield return null;
			
		tokenInstance.AnimatedProp.TriggerEffect( "token_fly_to_bowl_stop" );
        tokenInstance.AnimatedProp.TriggerEffect( m_tokenSpawnEffect + "_stop" );
	}
    /// <summary>
    /// Takes a snapshot of the target's world position and rotation but its local scale at call
    /// time, so later movement of the target is not followed. The flight path is looked up by name,
    /// and every caller here passes an empty string.
    /// </summary>
    private void SendTokenToTarget( Token a_tokenInstance, Transform a_parent, Transform a_target, string a_flightPath, float a_duration )
    {
        MotionTarget target = new MotionTarget()
        {
            ToPosition = a_target.position,
            ToRotation = a_target.rotation,
            ToScale = a_target.localScale,
            Transform = a_tokenInstance.transform,
            Duration = a_duration,
            FlightPath= CardManager.Instance.GetCardFlightPath( a_flightPath )
        };

        a_tokenInstance.MotionController.SetTarget( target );
    }
	/// <summary>
	/// Steps in order: move the card to its lose container, reclaim challenge nodes, fly each token
	/// back to the card's attach node, vanish them, clear the bet, notify components, stop the
	/// effects, and return non-encounter cards. The tokens are destroyed only after that, and the
	/// callback runs last.
	/// </summary>
	public IEnumerator PlayLoseBetAnimation( List<Token> a_tokenList, Card a_card, System.Action a_callback )
	{
        Debug.Log( "TokenManager: PlayLoseBetAnimation for " + a_card );
        if ( !(a_card is EncounterCard) )
        {
            // a_isLose lets a challenge card in progress go to the lose-gold container.
            CardContainer targetContainer = GetContainerForCard( a_card, true ); //Encounter Cards are the Card stats trackers, and should not be affected by the rest of the content

            if ( a_card.Container != targetContainer )
            {
                Card.DealData data = new Card.DealData();
                data.Card = a_card;
                data.ToContainer = targetContainer;
                data.Duration = m_cardMoveTime;
                Card.Deal( data );
            }

            yield return StartCoroutine( targetContainer.WaitForCardTransitions() );
        }

        // The "lose" trigger goes to the gold or silver challenge node that GetTokenNode picks for
        // each token.
        if ( a_card is ChallengeCard )
        {
            Dealer.Instance.PlayAnimation(Dealer.Animation.ReclaimChallengeTokens);
            foreach (Token tokenInstance in a_tokenList)
            {
                TokenNode node = GetTokenNode(a_card, tokenInstance);
                node.Animator.SetTrigger("lose");
            }

            yield return new WaitForSeconds( m_waitAfterFlightTime );
        }
        Voice.Instance.PostTrigger( Voice.Trigger.TokenLose, a_card );

        Transform toPosition = a_card.CardTemplate.GetComponent<Model>().FindAttachNode( "token" );
        foreach( Token tokenInstance in a_tokenList )
        {
            tokenInstance.AnimatedProp.TriggerEffect( m_tokenSpawnEffect + "_stop" );
            tokenInstance.AnimatedProp.TriggerEffect( "token_lose" );

            SendTokenToTarget( tokenInstance, tokenInstance.transform.parent.parent, toPosition, string.Empty, m_despawnLerpTime );
        }

        // Waits for the flight back to the card to finish before the vanish starts.
        yield return new WaitForSeconds( m_despawnLerpTime );

        foreach( Token tokenInstance in a_tokenList )
        {
            tokenInstance.AnimatedProp.TriggerEffect( "token_despawn" );
            tokenInstance.AnimatedProp.Animator.SetTrigger( "vanish" );
            tokenInstance.AnimatedProp.TriggerEffect( m_tokenDespawnEffect + "_start" );
		    a_card.CardTemplate.AnimatedProp.TriggerEffect( m_cardDespawnEffect );
        }

        // Runs before DestroyBet so that m_challengeTokens and m_cardBet stop referring to tokens
        // about to be destroyed.
        ClearBet( a_card, a_tokenList );

        for ( int i = 0; i < m_cardTemplateComponents.Count; ++i )
        {
            m_cardTemplateComponents[i].OnCardReturn( a_card );
        }

        yield return new WaitForSeconds( m_waitAfterVanish );

        foreach( Token tokenInstance in a_tokenList )
        {
            tokenInstance.AnimatedProp.TriggerEffect( m_tokenDespawnEffect + "_stop" );
        }

        if( !(a_card is EncounterCard) )
        {
	        a_card.Back(); //Encounter cards are the default that has all stats, and therefore should never be sent back
        }

        yield return new WaitForSeconds( m_waitAfterCardVanish );
        // Pooled nodes are returned here only for non-challenge cards.
        DestroyBet( a_card, a_tokenList );
        Debug.Log( "TokenManager: PlayLoseBetAnimation Complete" );

        if ( a_callback != null )
        {
            a_callback();
        }
    }
    /// <summary>
    /// Collects the tokens at call time. For a challenge card this is a copy of m_challengeTokens,
    /// so ClearBet can remove entries from the original while the copy is being iterated.
    /// </summary>
    public IEnumerator PlayLoseBetAnimation( Card a_card, System.Action a_callback = null )
    {
        List<Token> tokenList = GetTokenInstances(a_card);
        yield return PlayLoseBetAnimation( tokenList, a_card, a_callback );
    }
    /// <summary>
    /// A challenge card yields every unclaimed challenge token in list order; any other card yields
    /// just its owner's current instance.
    /// </summary>
    private List<Token> GetTokenInstances( Card a_card )
    {
        List<Token> tokenList = new List<Token>();

        if( a_card is ChallengeCard )
        {
            foreach( Token token in m_challengeTokens )
            {
                tokenList.Add( token );
            }
        }
        else
        {
            tokenList.Add( a_card.TokenOwner.TokenInstance );
        }

        return tokenList;
    }
    
	/// <summary>
	/// Plays "show" only when a bet exists and is currently hidden, so repeated calls do nothing.
	/// </summary>
	public void ShowCurrentBets()
	{
		if ( CurrentBet != null )
		{
			if ( m_currentBetHidden )
			{
				Token tokenInstance = CurrentBet.TokenOwner.TokenInstance;
				TokenNode node = GetTokenNode( CurrentBet, tokenInstance );
				node.PlayAnimation( "show" );
				m_currentBetHidden = false;
			}
		}
	}
    /// <summary>
    /// Mirror of ShowCurrentBets: plays "hide" only once per visible bet.
    /// </summary>
    public void HideCurrentBets()
    {
		if ( CurrentBet != null )
		{
			if ( !m_currentBetHidden )
			{
				Token tokenInstance = CurrentBet.TokenOwner.TokenInstance;
                TokenNode node = GetTokenNode( CurrentBet, tokenInstance );
                node.PlayAnimation( "hide" );
				m_currentBetHidden = true;
			}
		}
	}

    public void ShowTokens()
    {
    }
    public void HideTokens()
    {
    }
    /// <summary>
    /// Toggles the active state of pending and unclaimed challenge tokens only; tokens already in
    /// the activation lists are left as they are.
    /// </summary>
    void SetTokenVisibility( bool a_visible )
    {
        foreach ( Token token in PendingChallengeTokens )
        {
            token.gameObject.SetActive( a_visible );
        }
        foreach ( Token token in Pending )
        {
            token.gameObject.SetActive( a_visible );
        }
    }

    /// <summary>
    /// With a specific index that is free, that index is reserved and returned; if it is taken, the
    /// lowest free index is used instead. Example: pool [0,2,5] asked for 2 returns 2 and leaves
    /// [0,5], while asked for 3 it logs and returns 0, leaving [2,5].
    /// </summary>
    public int GetNodeIndex( int a_specificIndex = -1 )
    {
        if ( a_specificIndex != -1 )
        {
            if ( m_nodeIndexes.Count > 0 )
            {
                if ( m_nodeIndexes.Contains( a_specificIndex ) )
                {
                    m_nodeIndexes.Remove( a_specificIndex );
                    return a_specificIndex;
                }
                else
                {
                    Debug.Log( "TokenManager: Trying to assign a specific index of " + a_specificIndex + " but index list does not contain value" );
                }
            }
            else
            {
                // When the pool is empty, the requested index is returned without being reserved.
                Debug.Log( "TokenManager: Trying to assign a specific index of " + a_specificIndex + " but index list is empty" );
                return a_specificIndex;
            }
        }

        if ( m_nodeIndexes.Count > 0 )
        {
            int index = m_nodeIndexes[0];
            m_nodeIndexes.RemoveAt( 0 );
            return index;
        }

        // Reached with an empty pool and no specific request, and index 0 is not reserved.
        return 0;
    }

    /// <summary>
    /// Ignores indexes already in the pool and re-sorts after each insert. Example: pool [0,3]
    /// given 2 becomes [0,2,3].
    /// </summary>
    public void ReturnIndex( int a_tokenIndex )
    {
        if( !m_nodeIndexes.Contains( a_tokenIndex ) )
        {
            Debug.Log( "TokenManager: node " + a_tokenIndex + " returned" );
            m_nodeIndexes.Add( a_tokenIndex );
            m_nodeIndexes.Sort( (int a, int b ) => { return a.CompareTo( b ); } );
        }
    }

    public TokenNode GetNewNode( int a_specificIndex = -1 )
    {
        // Parented under m_nodeContainer until a later reparent.
        TokenNode node = ObjectUtils.Instantiate<TokenNode>( m_nodePrefab, m_nodeContainer, true ); //Put it a child of a specific transform so it's hidden until later when it's parented elsewhere
        m_tokenNodes.Add( node );
        node.NodeIndex = GetNodeIndex( a_specificIndex );

        Debug.Log( "TokenManager: New node created with index " + node.NodeIndex );
        return node;
    }

    /// <summary>
    /// Removes the node from tracking, frees its index and destroys it; a null node is ignored.
    /// </summary>
    public void ReturnNode( TokenNode a_node )
    {
        if( a_node != null )
        {
            m_tokenNodes.Remove( a_node );
            ReturnIndex( a_node.NodeIndex );
            ObjectUtils.Destroy( a_node.gameObject );
        }
    }

    //================================
    //==Transfer from card encounter to card debug
    //================================
    public IEnumerator TransferTokens( EncounterCard a_fromCard, EncounterCard a_toCard )
    {
        // Runs only when the token is visible on the source card and hidden on the target, and
        // swaps those flags before any animation. In all other cases the coroutine ends at once.
        if ( ( a_fromCard.HideToken == false ) && ( a_toCard.HideToken == true ) )
        {
            a_fromCard.HideToken = true;
            a_toCard.HideToken = false;

            yield return new WaitForSeconds( 1.0f );

            //Tell the title bar that it should no longer show the bet token
            for ( int i = 0; i < m_cardTemplateComponents.Count; ++i )
            {
                m_cardTemplateComponents[i].OnTokenSpriteRefresh( a_fromCard );
            }
            
            Transform cardPosition = a_fromCard.CardTemplate.GetComponent<Model>().FindAttachNode( "token" );
            // A temporary token built with the target card's appearance and owner, spawned on the
            // source card's attach node.
            Token tempToken = Token.Build( a_toCard.GetTokenAppearance(), a_toCard.TokenOwner );

            // SpawnToken with an encounter card gives the temporary token its own pooled node,
            // which is released at the end.
            yield return StartCoroutine( SpawnToken( a_fromCard, tempToken, cardPosition ) ); //Show a temporary token for the new token
            TokenNode node = tempToken.Node;
            tempToken.AnimatedProp.TriggerEffect( "transfer_tokens" );
            
            yield return StartCoroutine( node.PlayAnimationAndWait( "transfer" ) );

            Transform toPosition = a_toCard.CardTemplate.GetComponent<Model>().FindAttachNode( "token" );
            SendTokenToTarget( tempToken, tempToken.transform.parent.parent, toPosition, string.Empty, m_despawnLerpTime );

            yield return new WaitForSeconds( m_despawnLerpTime );

            tempToken.AnimatedProp.TriggerEffect( "token_despawn" );
            tempToken.AnimatedProp.Animator.SetTrigger( "vanish" );
            tempToken.AnimatedProp.TriggerEffect( m_tokenDespawnEffect + "_start" );
		    a_toCard.CardTemplate.AnimatedProp.TriggerEffect( m_cardDespawnEffect );

            //Tell the title bar that the token has transfered to this encounter
            for ( int i = 0; i < m_cardTemplateComponents.Count; ++i )
            {
                m_cardTemplateComponents[i].OnTokenSpriteRefresh( a_toCard );
            }

            // The temporary token and its pooled node are both discarded, so the transfer leaves
            // no token behind.
            Destroy( tempToken.gameObject );
            ReturnNode( node );

            yield return new WaitForSeconds( 1f );
        }
    }

    //================================
    //==Float challenge tokens
    //================================
    public void FloatChallengeTokens( bool a_float )
    {
        // Repeated calls with the same value do nothing. The state is recorded only when a
        // challenge card exists, so a call made without one is retried next time.
        if ( a_float == m_challengeTokensRaised )
        {
            return;
        }

        Debug.Log( "TokenManager: Float challenge tokens: " + a_float );
        ChallengeCard challenge = Challenge.Instance.ChallengeCard;
        if ( challenge != null )
        {
            // When both tokens are present, the silver assignment comes second and overwrites
            // gold, so only the silver highlight animation reaches the dealer.
            Dealer.Animation? dealerAnimation = null;
            if ( challenge.CanGiveTokens && ( challenge.TokenOwner.TokenInstance != null ) )
            {
                dealerAnimation = a_float ? Dealer.Animation.HighlightChallengeGold : Dealer.Animation.UnhighlightChallengeGold;

                Token tokenInstance = challenge.TokenOwner.TokenInstance;
                tokenInstance.AnimatedProp.Animator.SetTrigger( a_float ? "hover" : "idle" );

                m_challengeGoldNode.Animator.SetBool( "float", a_float );
                tokenInstance.AnimatedProp.TriggerEffect( a_float ? "token_float_down" : "token_float_up" );

                string effect = a_float ? m_tokenSpawnEffect + "_stop" : m_tokenSpawnEffect + "_start";
                tokenInstance.AnimatedProp.TriggerEffect( effect );
            }
            if ( challenge.CanGiveRewards && ( challenge.ChallengeRewardToken.TokenInstance != null ) )
            {
                dealerAnimation = a_float ? Dealer.Animation.HighlightChallengeSilver : Dealer.Animation.UnhighlightChallengeSilver;
                Token tokenInstance = challenge.ChallengeRewardToken.TokenInstance;
                tokenInstance.AnimatedProp.Animator.SetTrigger( a_float ? "hover" : "idle" );

                m_challengeSilverNode.Animator.SetBool( "float", a_float );
                string effect = a_float ? m_tokenSpawnEffect + "_stop" : m_tokenSpawnEffect + "_start";
                tokenInstance.AnimatedProp.TriggerEffect( effect );
                tokenInstance.AnimatedProp.TriggerEffect( a_float ? "token_float_down" : "token_float_up" );
            }

            if ( dealerAnimation.HasValue )
            {
                Dealer.Instance.PlayAnimation( dealerAnimation.Value );
            }
            m_challengeTokensRaised = a_float;
        }
    }
    /// <summary>
    /// Resets only the node float bools and the flag; the tokens' own hover triggers and effects
    /// are left as they are.
    /// </summary>
    private void ResetFloats()
    {
        m_challengeSilverNode.Animator.SetBool( "float", false );
        m_challengeGoldNode.Animator.SetBool( "float", false );
        m_challengeTokensRaised = false;
    }

    //================================
    //==Add / Remove Card Template Components
    //================================
    //These components are mainly there for bookkeeping logic for the Titlebar & Refresh methods
    public void Add( TokenCardTemplateComponent a_component )
    {
        // No duplicate check, so a component added twice receives every notification twice.
        m_cardTemplateComponents.Add( a_component );
    }
    public void Remove( TokenCardTemplateComponent a_component )
    {
        m_cardTemplateComponents.RemoveRef( a_component );
    }

    /// <summary>
    /// For challenge cards, removes from m_challengeTokens each listed token that is the card's
    /// gold or silver instance. The current bet is cleared only if it is this card.
    /// </summary>
    private void ClearBet( Card a_card, List<Token> a_tokenList )
    {
        foreach (Token tokenInstance in a_tokenList )
        {
            if( a_card is ChallengeCard )
            {
                ChallengeCard challenge = a_card as ChallengeCard;
                if ( ( challenge.TokenOwner != null ) && ( challenge.TokenOwner.TokenInstance == tokenInstance ) )
                {
                    m_challengeTokens.Remove( challenge.TokenOwner.TokenInstance );
                }
                if ( ( challenge.ChallengeRewardToken != null ) && ( challenge.ChallengeRewardToken.TokenInstance == tokenInstance ) )
                {
                    m_challengeTokens.Remove( challenge.ChallengeRewardToken.TokenInstance );
                }
            }
        }

        if ( m_cardBet == a_card )
        {
            Debug.Log( "TokenManager: ClearBet " + m_cardBet );
            m_cardBet = null;
            m_currentBetHidden = false;
        }
    }
    /// <summary>
    /// Destroys each token's object. Pooled nodes are returned only for non-challenge cards,
    /// because challenge tokens sit on the fixed gold and silver nodes.
    /// </summary>
    private void DestroyBet( Card a_card, List<Token> a_tokenList)
    {
        foreach ( Token tokenInstance in a_tokenList )
        {
            TokenNode node = tokenInstance.Node;
            Destroy( tokenInstance.gameObject );

            if ( !( a_card is ChallengeCard ) )
            {
                ReturnNode( node );
            }
        }
    }

    /// <summary>
    /// Destroys the pending tokens along with their pooled nodes, then destroys the unclaimed
    /// challenge tokens while leaving the fixed challenge nodes in place. The activation lists are
    /// not touched.
    /// </summary>
    public void DestroyPending()
    {
        foreach( Token tokenInstance in Pending )
        {
            TokenNode node = tokenInstance.Node;
            Destroy( tokenInstance.gameObject );
            ReturnNode( node );
        }

        Pending.Clear();

        //Destroy the unclaimed challenge tokens
        foreach( Token challengeTokenInstance in m_challengeTokens )
        {
            Destroy( challengeTokenInstance.gameObject );
        }

        m_challengeTokens.Clear();
    }


    /// <summary>
    /// Appends without a duplicate check; ValidateTokenList removes duplicates before activation.
    /// </summary>
    public void AddToPendingActivation( Token a_token )
    {
        m_pendingActivation.Add( a_token );
    }
    /// <summary>
    /// Moves every pending token into activation, logging and skipping any that is already queued,
    /// then empties Pending.
    /// </summary>
    public void MoveAllToActivation()
    {
        foreach( Token token in Pending )
        {
            if( m_pendingActivation.Contains( token ) )
            {
                Debug.LogException( new System.Exception( "Pending Activation already contains token " + ( token.Owner == null ? " with null owner" : token.Owner.name ) ) );
                continue;
            }
            m_pendingActivation.Add( token );
        }
        Pending.Clear();
    }

    /// <summary>
    /// Processes token owners first, then challenge tokens, then regular tokens, each after the
    /// earlier ones finish. The activation menu is retried each frame until the push succeeds and
    /// again until the pop succeeds; with nothing pending the coroutine ends at once.
    /// </summary>
    public IEnumerator ActivatePending( PlayerDeathType a_deathType )
    {
        if ( AnyPendingActivations )
        {
            while ( !MenuManager.Instance.Push( m_activationMenu ) ) //Just to prevent something else pushing a menu during this time
            {
                yield return null;
            }
            
            if (m_pendingActivationTokenOwners.Count > 0)
            {
                int index = 0;
                while (index < m_pendingActivationTokenOwners.Count) //We use a while loop here since our airta's 'ApplyBasic' could add to the pendingActivationTokenOwners list
                {
                    // An owner is treated as a card when its card component is equipment or a
                    // companion, and as an addon otherwise; owners that are neither are skipped.
                    TokenOwner target = m_pendingActivationTokenOwners[index];
                    Card targetCard = target.GetComponent<Card>();
                    Addon targetAddon = target.GetComponent<Addon>();
                    
                    if ((targetCard is EquipmentCard) ||
                        (targetCard is CompanionCard))
                    {
                        // Forces the token appearance for the win sequence; PlayPlaceBetAnimation
                        // sets it back to false.
                        target.ForceTokenAppearance = true;
                        yield return StartCoroutine(WinEquippedToken(targetCard)); //Plays the animation for the Instance we forced

                        Token tokenInstance = targetCard.TokenOwner.TokenInstance;
                        // WinEquippedToken put the new instance into Pending through
                        // BetTokenToPending, so it is taken out there and queued for activation
                        // directly.
                        Pending.Remove(tokenInstance);
                        if (m_pendingActivation.Contains(tokenInstance))
                        {
                            Debug.LogException(new System.Exception("Pending Activation already contains token " + (tokenInstance.Owner == null ? " with null owner" : tokenInstance.Owner.name)));
                        }
                        else
                        {
                            m_pendingActivation.Add(tokenInstance);
                        }
                    }
                    else if( targetAddon != null ) //only deal with bowl tokens because only addon tokens are added to this list
                    {
                        AddAddonTokenToBowl( target );
                    }
                    index++;
                }
                // Cleared only after the loop, so owners appended while it runs are handled in the
                // same pass.
                m_pendingActivationTokenOwners.Clear();
            }

            if (m_pendingActivationChallengeTokens.Count > 0)
            {
                //ChallengeTokens are the gold and/or silver tokens in the bowl for winning a Challenge Card
                foreach ( Token token in m_pendingActivationChallengeTokens )
                {
                    if ( token == null )
                    {
                        Debug.Log( "TokenManager: Null challenge token" );
                        continue;
                    }

                    if ( token.AnimatedProp == null )
                    {
                        Debug.Log( "TokenManager: Null Animated Prop on ChallengeToken" );
                        continue;
                    }

                    token.AnimatedProp.TriggerEffect( m_tokenSpawnEffect + "_stop" );
                }

                Debug.Log("TokenManager: Activate Pending Challenge Tokens "+m_pendingActivationChallengeTokens.Count);
                List<Token> activationList = ValidateTokenList(m_pendingActivationChallengeTokens, true);
                // The source list is cleared before activation starts, so challenge tokens queued
                // during activation wait for the next ActivatePending.
                m_pendingActivationChallengeTokens.Clear();
                
                yield return StartCoroutine(ActivateTokenList(activationList, a_deathType));
            }
            
            if (m_pendingActivation.Count > 0)
            {
                Debug.Log("TokenManager: Activate Pending Tokens : " + m_pendingActivation.Count);
                List<Token> activationList = ValidateTokenList(m_pendingActivation, false);
                m_pendingActivation.Clear();
                
                yield return StartCoroutine(ActivateTokenList(activationList, a_deathType));
            }

            while ( !MenuManager.Instance.Pop( m_activationMenu.Priority ) ) //Just to prevent something else pushing a menu during this time
            {
                yield return null;
            }
        }
    }
    
    /// <summary>
    /// Keeps the first occurrence of each token in its original order and logs every extra one; a
    /// null list comes back as null. Example: [A,B,A] returns [A,B] and logs one duplicate.
    /// </summary>
    private List<Token> ValidateTokenList(List<Token> a_tokenList, bool a_isChallenge)
    {
        if (a_tokenList == null)
        {
            return a_tokenList;
        }
        
        List<Token> resultList = new List<Token>();
        List<Token> duppedTokens = new List<Token>();

        for (int i = 0; i < a_tokenList.Count; ++i)
        {
            Debug.Log("Validating " + a_tokenList[i]);
            if (!resultList.Contains(a_tokenList[i]))
            {
                resultList.Add(a_tokenList[i]);
            }
            else
            {
                duppedTokens.Add(a_tokenList[i]);
            }
        }

        if (duppedTokens.Count > 0)
        {
            Debug.LogException(new System.Exception("Token Validation Failed on " + (a_isChallenge ? "Challenge" : "Regular")+" tokens."));
            foreach (Token token in duppedTokens)
            {
                Debug.LogException(new System.Exception("Token Validation Duplicate " + (token.Owner.name == null ? " With no owner" : token.Owner.name)));
            }
        }
        
        return resultList;
    }
    
    private IEnumerator ActivateTokenList(List<Token> a_tokenList, PlayerDeathType a_deathType)
    {
        foreach( Token tokenInstance in a_tokenList )
        {
            // Each token is reparented to the UI models root before any counting, so this also
            // happens for lists that end up empty.
            tokenInstance.transform.parent = UIModels.Instance.transform; //Set this out of the bowl positions so we can enable MotionControllers without the LinearMotionController erroring
        }

        //Activate the tokens
        int count = a_tokenList.Count;
        TokenFloater tokenFloater = null;
        if ( count > 0 )
        {
            // Token music replaces the current music only when the player is not dead and it is
            // not already playing.
            if ( ( a_deathType == PlayerDeathType.NotDead ) && ( MusicManager.Instance.CurrentMusic != m_tokenMusicSet ) )
            {
                MusicManager.Instance.Replace( m_tokenMusicSet );
            }

            Voice.Instance.PostTrigger( Voice.Trigger.TokenCollect );
            Dealer.Instance.PlayAnimation( Dealer.Animation.ActivateTokens );

            // Requires registered table positions. Selection stays blocked while tokens attach,
            // and the first token is selected after two seconds.
            tokenFloater = m_cardTablePositions.TokenFloater;
            tokenFloater.BlockSelection();
            tokenFloater.CachedTokenCount = a_tokenList.Count;

            foreach ( Token token in a_tokenList )
            {
                token.AnimatedProp.Animator.SetTrigger( "idle" );
                tokenFloater.Attach( token );
            }
            yield return new WaitForSeconds( 2f );
			tokenFloater.SelectNextToken();

			// The coroutine ends only once the floater has no tokens left.
			while ( tokenFloater.Tokens.Count > 0 )
            {
                yield return null; //wait until the tokens have been spent
            }
		}
    }

    /// <summary>
    /// Rebuilds the challenge tokens for a run already under way, placing them idle on their fixed
    /// nodes at the table. Gold is added only if it was not lost, and unlike BetChallengeTokens,
    /// gold is added before silver here.
    /// </summary>
    public void InitialiseRunInProgress( ChallengeCard a_challengeCard, bool a_goldTokenLost  )
    {
        if ( !a_goldTokenLost && a_challengeCard.CanGiveTokens )
        {
            a_challengeCard.TokenOwner.BuildTokenInstance();
            m_challengeTokens.Add( a_challengeCard.TokenOwner.TokenInstance );

            TokenNode node = SetIdleToken( a_challengeCard, a_challengeCard.TokenOwner.TokenInstance );
            node.Animator.SetTrigger( "challenge_gold_table" );
        }
        if ( a_challengeCard.CanGiveRewards )
        {
                 a_challengeCard.ChallengeRewardToken.BuildTokenInstance();
                 m_challengeTokens.Add( a_challengeCard.ChallengeRewardToken.TokenInstance );

                 TokenNode node = SetIdleToken( a_challengeCard, a_challengeCard.ChallengeRewardToken.TokenInstance );
                 node.Animator.SetTrigger( "challenge_silver_table" );
        }

        foreach( TokenCardTemplateComponent component in m_cardTemplateComponents )
        {
             component.OnTokenSpriteRefresh( a_challengeCard );
        }
    }

    /// <summary>
    /// Requests a node at the token's saved bone index so the token returns to the same slot, then
    /// sets the "node" float so the node animator uses that index.
    /// </summary>
    public void InsertBet( Token a_token )
    {
        TokenNode node = GetNewNode( a_token.BoneIndex );
        a_token.Node = node;
        a_token.transform.SetParent( node.AnimationTransform, false );
        node.SetEffectSet( a_token.AnimatedProp.EffectSet );
        a_token.AnimatedProp.Animator.SetTrigger( "idle" );

        node.Animator.SetFloat( "node", a_token.BoneIndex );
    }

    /// <summary>
    /// Unlike SpawnToken, this does not set the token's Node or BoneIndex; it only parents the
    /// token and idles it.
    /// </summary>
    private TokenNode SetIdleToken( Card a_card, Token a_token )
    {
        TokenNode node = GetTokenNode( a_card, a_token);
        a_token.transform.SetParent( node.AnimationTransform, false );
        
        node.SetEffectSet( a_token.AnimatedProp.EffectSet );
        a_token.AnimatedProp.Animator.SetTrigger( "idle" );
        return node;
    }

    /// <summary>
    /// Challenge tokens always map to the fixed gold or silver node. Other tokens keep their
    /// existing node, and only when they have none is a new pooled node created, which takes a free
    /// index.
    /// </summary>
    private TokenNode GetTokenNode( Card a_card, Token a_token )
    {
        if( a_card is ChallengeCard )
        {
            if ( ( a_card.TokenOwner != null ) && ( a_token == a_card.TokenOwner.TokenInstance ) )
            {
                return m_challengeGoldNode;
            }
            else
            {
                return m_challengeSilverNode;
            }
        }
        if( a_token.Node != null )
        {
            return a_token.Node;
        }
            
        return GetNewNode();
    }
/// <summary>
/// Applies the challenge result once saving is possible again. On a first-ever win, silver rewards
/// are applied and the silver token is queued. With a token success, gold data is applied and
/// queued. Pending tokens and any extra owners are then applied and queued, and the addon, deck and
/// loadout state is saved last.
/// </summary>
public void ApplyPendingData( Challenge a_challenge, ChallengeResultData a_challengeResultData, List<TokenOwner> a_additionalTokenOwners = null )
    {
        ChallengeCard challengeCard = a_challenge.ChallengeCard;
        Debug.Log( "TokenManager: ApplyPendingData " + challengeCard.name );
        //Apply any pending data chosen in the challenge that couldn't be stored before (couldn't save progress during a challenge)
        if( ( a_challenge.Status == Challenge.StatusType.Success ) ||
            ( a_challenge.Status == Challenge.StatusType.SuccessToken ) )
        {
            // TimesCompleted of 1 means this success is the first, so a second win gives no
            // silver.
            if( a_challenge.Data.TimesCompleted == 1 ) //The silver token is only given the first time you win a challenge
            {
                //Silver Token
                Debug.Log( "TokenManager: Silver" );
                if ( a_challengeResultData != null )
                {
                    a_challengeResultData.SilverToken = true;
                }

                if( ( challengeCard.ChallengeRewardToken != null ) &&
                    ( challengeCard.ChallengeRewardToken.TotalRewards > 0 ) )
                {
                    TokenOwner targetOwner = challengeCard.ChallengeRewardToken;
                    // Rewards are applied even when no silver token instance exists; only the
                    // queuing below needs the instance.
                    CardRewards.ApplyRewards( targetOwner.GetRewards() );
                
                    if( targetOwner.TokenInstance != null )
                    {
                        // Only a token still unclaimed in m_challengeTokens is queued, which stops
                        // the same instance from being queued twice.
                        if( m_challengeTokens.Contains( targetOwner.TokenInstance ) )
                        {
                            m_pendingActivationChallengeTokens.Add( targetOwner.TokenInstance );
                            m_challengeTokens.Remove( targetOwner.TokenInstance );
                            targetOwner.TokenInstance.ActivateVoiceTrigger = Voice.Trigger.ChallengeRewards;
                        }
                    }
                }
            }
        }
        if( ( a_challenge.Status == Challenge.StatusType.SuccessToken ) &&
            ( challengeCard.TokenOwner != null ) &&
            TokenOwner.CanGiveTokens( challengeCard.TokenOwner, ProfileManager.Instance.Profile ) &&
            ( challengeCard.TokenOwner.TokenInstance != null ) ) //Gold Token
        {
            //Gold Token
            TokenOwner targetOwner = challengeCard.TokenOwner;
            Debug.Log( "TokenManager: Gold" );

            if ( a_challengeResultData != null )
            {
                // Recorded as soon as the gold conditions pass, before the data is applied.
                a_challengeResultData.GoldTokenId = targetOwner.Id;
            }

            //If we already trigger a Challenge Reward voice banter, 
            //  Then we'll wait for it to complete before firing off the banter for the Gold Token
            //Otherwise, the two banters will overlap each other
            if ( m_pendingActivationChallengeTokens.Count > 0 )
            {
                targetOwner.TokenInstance.ActivateVoiceTrigger = Voice.Trigger.None;                
            }

            TokenOwner.ApplyData( targetOwner );
            // Same guard as silver: gold is queued only while it is still unclaimed.
            if( m_challengeTokens.Contains( targetOwner.TokenInstance ) )
            {
                m_pendingActivationChallengeTokens.Add( targetOwner.TokenInstance );
                m_challengeTokens.Remove( targetOwner.TokenInstance );
            }
        }

        foreach( Token tokenInstance in Pending )
        {
            // Applies each pending owner's data before queuing it, and skips duplicates with a
            // logged exception.
            TokenOwner.ApplyData( tokenInstance.Owner );
            if(m_pendingActivation.Contains(tokenInstance))
            {
                Debug.LogException(new System.Exception("Pending Activation already contains token " + (tokenInstance.Owner == null ? " with null owner" : tokenInstance.Owner.name)));
                continue;
            }
            m_pendingActivation.Add( tokenInstance );
        }
        Pending.Clear();

        if( a_additionalTokenOwners != null )
        {
            for( int i = 0; i < a_additionalTokenOwners.Count; ++i )
            {
                TokenOwner additionalTokenOwner = a_additionalTokenOwners[i];
                TokenOwner.ApplyData( additionalTokenOwner );
                // Extra owners are applied here and activated first by ActivatePending.
                m_pendingActivationTokenOwners.Add( additionalTokenOwner );
            }
        }
    
        // Saving runs after all token data has been applied, so the saved sets include what was
        // just won.
        AddonManager.Instance.ApplyNewAddons();
        Player.Instance.SaveDeckCardSet();
        Player.Instance.SaveLoadoutCardSet();
    }

    /// <summary>
    /// Example: a challenge card with a_isLose true during an in-progress challenge goes to the
    /// lose-gold container, but once the challenge has ended it uses the challenge container.
    /// Equipment and companion cards use the equipment container, and everything else uses the
    /// encounter container.
    /// </summary>
    public CardContainer GetContainerForCard( Card a_card, bool a_isLose = false )
    {
        if ( a_card is ChallengeCard )
        {
            if ( a_isLose && Challenge.Instance.Status == Challenge.StatusType.InProgress )
            {
                // Uses Unity's object-to-bool conversion to fall back when the lose container is
                // not assigned.
                return m_challengeLoseGoldContainer ? m_challengeLoseGoldContainer : m_challengeCardContainer;
            }
            return m_challengeCardContainer;
        }
        else if( ( a_card is EquipmentCard ) || ( a_card is CompanionCard ) )
        {
            return m_equipmentCardContainer;
        }
        return m_encounterCardContainer;
    }
    /// <summary>
    /// Queues the owner for ActivatePending, which builds its token and places it in the bowl.
    /// </summary>
    public void AddAddonToken( TokenOwner a_tokenOwner )
    {
        m_pendingActivationTokenOwners.Add( a_tokenOwner );
    }

    void AddAddonTokenToBowl( TokenOwner a_tokenOwner )
    {
        a_tokenOwner.BuildTokenInstance();

        //Force a token instance out into the bowl as it should be there to be inserted at end of run
        a_tokenOwner.TokenInstance.BoneIndex = GetNodeIndex();
        ReturnIndex( a_tokenOwner.TokenInstance.BoneIndex );
        InsertBet( a_tokenOwner.TokenInstance );

        // Owner data is applied before queuing, as in ApplyPendingData.
        TokenOwner.ApplyData( a_tokenOwner );
        m_pendingActivation.Add( a_tokenOwner.TokenInstance );
    }
}
