/*
 * Runs the end-of-run sequence after a challenge ends by death, forfeit, failure or success.
 * OnEnter starts the Startup coroutine. Startup captures Challenge.Instance into m_challenge,
 * shows the end-run menu, and records results and scores. It then returns cards and tokens and
 * saves the outcome to the profile. Scored challenges then show the score menu, whose close event
 * sets m_repeatChallenge and m_chosenCompanion; unscored ones go straight to OnPostComplete.
 * DoPostComplete clears the table and passes ResetGame to the discard step, which either rebuilds
 * the same challenge or returns its card and enters GameState_Start.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Fentera.Data;
using Fentera.Platform;
using Fentera;
using Fentera.UI;

/// <summary>
/// Controls the end screen of the game, showing whether you survived and what your scores were
/// </summary>
public class GameState_Post : GameState, IUISelectionObject, IEndRunGameState {

    [SerializeField]
    private Menu m_defaultMenu;

    /// <summary>
    /// Chosen by GetEndRunMenu when a Death end run was caused by Combat or Wounds.
    /// </summary>
    [SerializeField]
    private EndRunMenu m_deathWoundsMenu;
    
    [SerializeField]
    private EndRunMenu m_deathStarvationMenu;
    
    [SerializeField]
    private EndRunMenu m_forfeitMenu;
    
    /// <summary>
    /// Chosen by GetEndRunMenu for a Challenge end run whose captured challenge has Fail status.
    /// </summary>
    [SerializeField]
    private EndRunMenu m_challengeFailMenu;
    
    [SerializeField]
    private Transition m_blackBackgroundTransition;
    
    [SerializeField]
    private Transition m_bleedTransition;

    [SerializeField]
    private MusicSet m_challengeRewardMusic;

    /// <summary>
    /// ResetGame is passed to its Execute call at the end of DoPostComplete, so the reset path runs
    /// from that callback.
    /// </summary>
    [SerializeField]
    private CardTableDiscard m_cardTableDiscard;

    /// <summary>
    /// Captured at the start of Startup and used for the rest of the sequence, while Failed and
    /// ResetGame read Challenge.Instance live.
    /// </summary>
    private Challenge m_challenge;
    /// <summary>
    /// Set only by the score dialog's close handler; true after a Restart choice, which keeps the
    /// current table scene and makes ResetGame rebuild the same challenge.
    /// </summary>
    private bool m_repeatChallenge;
    /// <summary>
    /// Companion picked on the score display when Restart is chosen; null means UpdateCompanion
    /// leaves the challenge deck data unchanged.
    /// </summary>
    private CompanionCard m_chosenCompanion;

    /// <summary>
    /// Reads Player and Challenge.Instance at call time, not m_challenge; any death type other than
    /// Alive, or a Fail status, counts as failed, and ResetGame uses this to decide whether to play
    /// the Win voice line.
    /// </summary>
    private bool Failed {
        get {
            if(Player.Instance.DeathType != PlayerDeathType.Alive) {
                return true; // died
            }

            if(Challenge.Instance.Status == Challenge.StatusType.Fail) {
                return true; // failed
            }

            return false;
        }
    }

    protected override void OnEnter() {
        Debug.Log("GameState_Post.OnEnter");
        StartCoroutine(Startup());
    }

    protected override void OnExit() {
        Debug.Log("GameState_Post.OnExit");
        MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);
    }

    private IEnumerator Startup() {

        Adventure.LastChosenCards.Clear();
        Adventure.CardsToRecirculate.Clear();
        Adventure.LastDealerCardInstances.Clear();

        // Both are reset on every entry so a restart choice from an earlier run cannot carry into
        // this one.
        m_repeatChallenge = false;
        m_chosenCompanion = null;

        //capture state before resetting
        m_challenge = Challenge.Instance;

        // The completion callback is optional and is invoked with the captured challenge only when
        // something has subscribed.
        if(ChallengeManager.OnChallengeCompleted != null) {
            ChallengeManager.OnChallengeCompleted(m_challenge);
        }

        PlayerDeathType deathType = Player.Instance.DeathType;
        // Combat and Wounds share one voice line; any other death type, such as Alive, posts no
        // voice trigger here.
        switch(deathType) {
            case PlayerDeathType.Wounds:
            case PlayerDeathType.Combat:
                Voice.Instance.PostTrigger(Voice.Trigger.DieWounds);
                break;

            case PlayerDeathType.Starvation:
                Voice.Instance.PostTrigger(Voice.Trigger.DieStarvation);
                break;

            case PlayerDeathType.Forfeit:
                Voice.Instance.PostTrigger(Voice.Trigger.DieForfeit);
                break;
        }

        UISelection.BlockSelection(this);

        MenuManager menuManager = MenuManager.Instance;

        // this handles the special case for the initial intro challenge, which wins because player death
        // we want "you reached your destination" rather than "you had too many permanent wounds" in this case
        bool additionalFailTransitions = false;
        bool failDelay = false;

        // Once the end-run menu push finishes, a non-null Current adds the later pauses, and
        // Current being this state also switches on the black and bleed transitions.
        yield return StartCoroutine(menuManager.EndRunMenuManager.PushEndMenu(this));

        if(menuManager.EndRunMenuManager.Current != null) {
            failDelay = true;
            if(menuManager.EndRunMenuManager.Current == this) {
                additionalFailTransitions = true;
            }
        }

        while(menuManager.IsTransitioning) {
            yield return null;
        }

        ApprenticeModeHelper.PostChallengeResult(Player.Instance, m_challenge);

        Analytics.PostChallengeResult(m_challenge.Status);

        // Only Success and SuccessToken count as completions; every other status floats the
        // challenge tokens with false instead.
        if(m_challenge.Status == Challenge.StatusType.Success || m_challenge.Status == Challenge.StatusType.SuccessToken) {
            m_challenge.Data.TimesCompleted++;
        } else {
            //give any tokens that are floating
            TokenManager.Instance.FloatChallengeTokens(false);
        }

        ShardManager.Instance.OnChallengeEnd();

        // Scoring needs a scored challenge and a non-empty challenge card id; SaveRun and
        // TrySetHighScore still run when uploading is skipped for mods or apprentice combat.
        if(m_challenge.IsScored && !string.IsNullOrEmpty(Player.Instance.RunScore.ChallengeCard)) {
            if(!ProfileManager.Instance.SaveSlotData.UsesMods &&!Player.Instance.ApprenticeCombat) {
                int totalScore = ScoreUtils.CalculateTotal(Player.Instance.RunScore);

                int companionType = Player.Instance.RunScore.CompanionType;

                Debug.Log(Player.Instance.RunScore.ChallengeCard + "_" + companionType);

                int bestCompanionFreeScore = ScoreUtils.CalculateBestCompanionFreeScore(ProfileManager.Instance.Profile, totalScore);

                if(totalScore > 0) {
                    // Zero or negative totals are never uploaded, and the companion-free best is
                    // sent only when it equals this run's total; for example a total of 1200
                    // against a best of 1500 uploads 1200 with -1.
                    if(bestCompanionFreeScore != totalScore) {
                        bestCompanionFreeScore = -1;
                    }

                    if(!DebugMenu_Cheats.DisablePointUploading) {
                        PlatformLocator.GetCurrentPlatform().SetScore(Player.Instance.RunScore.ChallengeCard, companionType.ToString(), totalScore, bestCompanionFreeScore);
                    }
                }
            }

            ScoreUtils.SaveRun(ProfileManager.Instance.Profile, Player.Instance.RunScore);
            ScoreUtils.TrySetHighScore(ProfileManager.Instance.Profile, Player.Instance.RunScore);
        }

        ProfileManager.Instance.SetCurrentGamePresence();

        //You can still have active encounters if you forfeit or die
        while(Encounter.EncounterStack.Count > 0) {
            Encounter encounter = Encounter.EncounterStack.Peek();
            encounter.StopBehaviour();
        }

        if(additionalFailTransitions) {
            m_blackBackgroundTransition.SetAutoShow();
            m_bleedTransition.SetAutoShow();
        }

        // The 2 second pause here and the 1 second pause below apply only when an end-run menu was
        // shown.
        if(failDelay) {
            yield return new WaitForSeconds(2f);
        }

        // Auto-hide is set whether or not the transitions were auto-shown above.
        m_blackBackgroundTransition.SetAutoHide(false);
        m_bleedTransition.SetAutoHide(false);

        // evicet encounter, dealer, display
        {
            Card.DealData data = new Card.DealData();
            data.Card = m_challenge.Card;
            data.ToContainer = TokenManager.Instance.GetContainerForCard(m_challenge.Card);
            Card.Deal(data);
        }

        Map.Instance.Complete = false;

        DeckManager deckManager = DeckManager.Instance;

        deckManager.ReturnSpawnerCards(deckManager.EnemyContainer);
        deckManager.ReturnSpawnerCards(deckManager.FriendlyContainer);
        deckManager.HidePlayerHand(false, false);

        menuManager.Pop(m_defaultMenu.Priority);
        menuManager.Push(m_defaultMenu);

        menuManager.EndRunMenuManager.Clear();

        if(failDelay) {
            yield return new WaitForSeconds(1f);
        }

        // Token bets are lost before shard bets, and both finish before the containers are
        // discarded.
        yield return StartCoroutine(TokenManager.Instance.LoseBet(null));

        yield return StartCoroutine(ShardManager.Instance.LoseBet(null));

        // clear out the card containers
        CardBatchDeal displayDeal = deckManager.DisplayContainer.DiscardAll();
        // Both discards start together and are then awaited in turn; a null batch counts as
        // already done.
        CardBatchDeal encounterDeal = deckManager.EncounterContainer.DiscardAll();

        while(displayDeal != null && !displayDeal.Done) {
            yield return null;
        }

        while(encounterDeal != null && !encounterDeal.Done) {
            yield return null;
        }

        TokenManager tokenManager = TokenManager.Instance;

        bool hasBet = tokenManager.HasBet;

        // The bet token goes back to pending before ApplyPendingData and ActivatePending run
        // below.
        if(hasBet == true) {
            //put the bet token back to the position it was in at the start of the challenge, whether discover/win/lose
            tokenManager.BetTokenToPending(tokenManager.CurrentBet);
        }
        // ApplyPendingData fills this result; it is kept as LastChallengeResult only when it
        // carries a gold token id or a silver token, otherwise null is stored.
        Fentera.Data.ChallengeResultData challengeResult = new Fentera.Data.ChallengeResultData(m_challenge.Id);

        Challenge.SaveToProfile(m_challenge);
        tokenManager.ApplyPendingData(m_challenge, challengeResult);

        // if we did not gain any tokens, no need to copy to profile
        if(string.IsNullOrEmpty(challengeResult.GoldTokenId) && !challengeResult.SilverToken) {
            challengeResult = null;
        }
        EquipmentStats.Instance.ClearChallengeData();
        ProfileManager.Instance.Profile.LastChallengeResult = challengeResult;

        ProfileManager.Instance.ClearProgress();
        ShadowRealmTableProp.DisableChallengeRealm();

        // ActivatePending receives the death type read at the start of Startup.
        yield return StartCoroutine(tokenManager.ActivatePending(deathType));

        UISelection.BlockSelection(this);

        // Scored challenges reach OnPostComplete only after the score menu closes; unscored ones
        // call it at once.
        if(m_challenge.IsScored) {
            yield return StartCoroutine(DisplayScores());
        } else {
            OnPostComplete();
        }
    }

    private void OnPostComplete() {
        StartCoroutine(DoPostComplete());
    }

    private IEnumerator DoPostComplete() {
        // The lose-bet animation plays only while challenge tokens are still unclaimed.
        if(TokenManager.Instance.HasUnclaimedChallengeTokens) {
            yield return StartCoroutine(TokenManager.Instance.PlayLoseBetAnimation(m_challenge.Card));
        }

        TokenManager.Instance.OnChallengeComplete();

        // A restart keeps the current card table scene; otherwise the default scene is loaded
        // first.
        if(!m_repeatChallenge) {
            yield return StartCoroutine(CardTableLoader.Instance.SetScene(CardTableLoader.CardTableSceneType.Default));
        }

        //Unequip any "powers" for New Game +
        PlayerRuleChanges.UnequipAll();

        m_cardTableDiscard.Execute(ResetGame);
    }

    /// <summary>
    /// Subscribes to the display's close event before pushing the score menu, retries Push each
    /// frame until it is accepted, then animates the scoreboard once transitions end.
    /// </summary>
    private IEnumerator DisplayScores() {
        MenuManager menuManager = MenuManager.Instance;

        while(menuManager.IsTransitioning) {
            yield return null;
        }

        Voice.Instance.PostTrigger(Voice.Trigger.ChallengeScore);
        ScoreData runScores = Player.Instance.RunScore;
        ScoreData highScore = ScoreUtils.GetHighScore(ProfileManager.Instance.Profile, runScores);

        // Passing true lets GetComponentInChildren find the display while the score menu is still
        // inactive.
        UIScoreDisplay scoreUI = MenuManager.Instance.ScoreMenu.GetComponentInChildren<UIScoreDisplay>(true);
        scoreUI.OnCloseEvent += HandleOnScoresClosed;
        scoreUI.SetBackground(false);
        scoreUI.DisplayScores(runScores, highScore, true, true);

        while(!menuManager.Push(MenuManager.Instance.ScoreMenu)) {
            yield return null;
        }

        while(menuManager.IsTransitioning) {
            yield return null;
        }

        scoreUI.AnimateScoreboard();
    }

    private void HandleOnScoresClosed(UIScoreDisplay.CloseAction a_closeAction, UIScoreDisplay a_scoreDisplay) {
        // Unsubscribing at once keeps handlers from stacking, since DisplayScores subscribes again
        // on every scored run.
        a_scoreDisplay.OnCloseEvent -= HandleOnScoresClosed;

        // Only Restart keeps the companion chosen on the display; every other close action clears
        // the repeat flag.
        if(a_closeAction == UIScoreDisplay.CloseAction.Restart) {
            m_chosenCompanion = a_scoreDisplay.CurrentCompanion;
            m_repeatChallenge = true;
        } else {
            m_repeatChallenge = false;
        }

        StartCoroutine(CloseScoreDialog());
    }

    private IEnumerator CloseScoreDialog() {
        // Pop is retried each frame until the score menu is removed.
        while(!MenuManager.Instance.Pop(MenuManager.Instance.ScoreMenu.Priority)) {
            yield return null;
        }

        if(m_repeatChallenge) {
            // The fade and the wait both last 0.5 seconds, so the restart begins on a black
            // screen.
            UI3D.Instance.UICameraFade.FadeToColor(Color.black, 0.5f);
            yield return new WaitForSeconds(0.5f);
        }

        OnPostComplete();
    }

    /// <summary>
    /// Four cases. If the challenge card is outside the challenge card container, a restart resets
    /// at once; otherwise the card is dealt back over 0.5 seconds with OnChallengeCardReturn as
    /// callback. If the card is already there, a restart resets; otherwise the return handler is
    /// called directly with nulls.
    /// </summary>
    private void ResetGame() {
        if(!Failed) {
            Voice.Instance.PostTrigger(Voice.Trigger.Win);
        }

        if(Challenge.Instance.Card.Container != ChallengeMap.Instance.ChallengeCardContainer) {
            if(m_repeatChallenge) {
                OnReadyForReset();
            } else {
                Card.Deal(Challenge.Instance.Card, ChallengeMap.Instance.ChallengeCardContainer, 0.5f, OnChallengeCardReturn);
            }
        } else if(m_repeatChallenge) {
            OnReadyForReset();
        } else {
            OnChallengeCardReturn(null, null);
        }
    }

    /// <summary>
    /// Rebuilds the same challenge from its card. It resets the player and analytics, creates a new
    /// challenge, applies the chosen companion, and saves an incremented attempt count. It then
    /// builds the starting deck and map music and enters challenge setup with its restart flag set.
    /// </summary>
    private void OnReadyForReset() {

        Player.Instance.ClearInventory();
        Player.Instance.Init();

        Analytics.Reset();

        ChallengeCard card = Challenge.Instance.ChallengeCard;
        card.CreateChallenge();
        // Runs after CreateChallenge, so it edits the deck data of the challenge
        // Challenge.Instance holds at that point.
        UpdateCompanion();

        Challenge.Instance.Data.TimesAttempted++;
        Challenge.SaveToProfile(Challenge.Instance);
        Analytics.PostChallengeStart();

        CreateCards();
        MusicManager.Instance.Replace(CardTableManager.Instance.MapMusic);
        GameState_ChallengeSetup.m_restart = true;
        Game.Instance.SetActiveGameState<GameState_ChallengeSetup>();
    }

    private void UpdateCompanion() {
        // set the dungeon's companion to the selected companion
        if(m_chosenCompanion != null) {
            // Takes the first deck card that is a CompanionCard with the same CompanionTypeMask as
            // the chosen one; with no match the companion data is left as it is.
            Card companionCard = Player.Instance.DeckCardSet.Cards.Find((Card c) => {
                CompanionCard companion = c as CompanionCard;
                return companion != null && companion.CompanionTypeMask == m_chosenCompanion.CompanionTypeMask;
            });

            if(companionCard != null) {
                // Clear then Add leaves exactly one companion entry, copied from the matched
                // card's data.
                Challenge.Instance.PlayerDeckData.CompanionCardData.Clear();
                Challenge.Instance.PlayerDeckData.CompanionCardData.Add(new Fentera.Data.CardData(companionCard.CardData));
            }
        }

    }

    private void CreateCards() {

        // Each CardData from the dungeon's starting deck becomes a card in the StartingDeck
        // container.
        List<Fentera.Data.CardData> cards = Challenge.Instance.Dungeon.CreateStartingDeckData(Player.Instance.DeckCardSet);

        foreach(var c in cards) {
            Card.Create(c, DeckManager.Instance.StartingDeck, true);
        }
    }

    /// <summary>
    /// The parameters are ignored, so ResetGame can call this with nulls as well as through the
    /// deal callback.
    /// </summary>
    private void OnChallengeCardReturn(Card a_card, CardContainer a_container) {
        Game.Instance.SetActiveGameState<GameState_Start>();
    }

    /// <summary>
    /// The setter discards its value, so the category is always Main.
    /// </summary>
    public SelectionCategory SelectionCategory {
        get {
            return SelectionCategory.Main;
        }

        set {
        }
    }

    public Menu DefaultMenu {
        get {
            return m_defaultMenu;
        }
    }

    /// <summary>
    /// Maps the end-run type to a menu: a Challenge end with the captured challenge at Fail, a
    /// Forfeit, or a Death by Combat, Wounds or Starvation. Any other case, such as a successful
    /// Challenge end, returns null.
    /// </summary>
    public EndRunMenu GetEndRunMenu() {
        PlayerEndRunType endRunType = Player.Instance.EndRunType;

        EndRunMenu endMenu = null;

        if(endRunType == PlayerEndRunType.Challenge && m_challenge.Status == Challenge.StatusType.Fail) {
            endMenu = m_challengeFailMenu;
        } else if(endRunType == PlayerEndRunType.Forfeit) {
            endMenu = m_forfeitMenu;
        } else if(endRunType == PlayerEndRunType.Death) {
            PlayerDeathType deathType = Player.Instance.DeathType;

            if(deathType == PlayerDeathType.Combat || deathType == PlayerDeathType.Wounds) {
                endMenu = m_deathWoundsMenu;
            } else if(deathType == PlayerDeathType.Starvation) {
                endMenu = m_deathStarvationMenu;
            }
        }

        return endMenu;
    }
}
