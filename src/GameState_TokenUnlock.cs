/*
 * Activates pending shard and token unlocks and then enters GameState_ChallengeMap. Startup blocks
 * Main selection, adds the map camera and pushes m_menu once blends and transitions have settled.
 * When the static SHOW_CHALLENGE_CARD is set and a challenge card exists, the card is dealt to its
 * token container. It may play the lose-bet animation and is turned back afterwards.
 */
using System.Collections;
using Fentera;

public class GameState_TokenUnlock : GameState {
    /// <summary>
    /// Startup resets this to false, so setting it affects one entry only.
    /// </summary>
    public static bool SHOW_CHALLENGE_CARD = false;

    [UnityEngine.SerializeField]
    private Menu m_menu;

    [UnityEngine.SerializeField]
    private MusicSet m_challengeRewardMusic;


    protected override void OnEnter() {
        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
        MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);
    }

    private IEnumerator Startup() {
        UISelection.BlockSelectionByCategory(SelectionCategory.Main);

        Challenge challenge = Challenge.Instance;
        MenuManager menuManager = MenuManager.Instance;
        TokenManager tokenManager = TokenManager.Instance;
        ShardManager shardManager = ShardManager.Instance;

        CardCamera.Instance.Add(CardCamera.Instance.MapCamera);

        while(CardCamera.Instance.IsActiveCameraBlending) {
            yield return null;
        }

        while(menuManager.IsTransitioning) {
            yield return null;
        }

        while(!menuManager.Push(m_menu)) {
            yield return null;
        }

        while(menuManager.IsTransitioning) {
            yield return null;
        }

        if(SHOW_CHALLENGE_CARD && challenge != null && challenge.Card != null) {

            CardContainer targetContainer = TokenManager.Instance.GetContainerForCard(challenge.Card);

            // evict encounter, dealer, display
            {
                Card.DealData data = new Card.DealData();
                data.Card = challenge.Card;
                data.ToContainer = targetContainer;
                Card.Deal(data);
            }

            // Waits for the deal into the target container to finish before shards and tokens are
            // activated.
            while(targetContainer.IsTransitioning()) {
                yield return null;
            }
        }

        // get rid of any tokens
        yield return StartCoroutine(shardManager.ActivatePending(PlayerDeathType.None));
        // Shards are activated before tokens, both with PlayerDeathType.None.
        yield return StartCoroutine(tokenManager.ActivatePending(PlayerDeathType.None));

        UnityEngine.Debug.Log("[TOKENUNLOCK] Return Token");
        if(tokenManager.HasUnclaimedChallengeTokens && SHOW_CHALLENGE_CARD && challenge != null && challenge.Card != null) {
            yield return StartCoroutine(tokenManager.PlayLoseBetAnimation(challenge.Card));
        }

        tokenManager.OnChallengeComplete();


        if(SHOW_CHALLENGE_CARD && challenge != null && challenge.Card != null) {
            challenge.Card.Back();
        }
        SHOW_CHALLENGE_CARD = false;

        ProfileManager.Instance.CheckForUpdate();

        if(Player.Instance != null) {
            Player.Instance.Init();
        }

        Game.Instance.SetActiveGameState<GameState_ChallengeMap>();
    }
}
