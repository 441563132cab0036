using System.Collections;
using Fentera.EnvironmentalStates;
using UnityEngine;

/// <summary>
/// Fresh playthrough intro: resets the challenge map, starts the first challenge, plays the intro,
/// then enters the map state.
/// </summary>
public class GameState_Intro : GameState, ITransition
{
    [SerializeField] private Menu    m_introMenu;
    [SerializeField] private SoundSet m_music;

    protected override void OnEnter()
    {
        // Single push protected with promise of cleanup
        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
    }

    private IEnumerator Startup()
    {
        // Setup Intro
        Intro.Instance.Setup();

        // Environment State - Sunrise
        CaravanEnvironmentStateManager.SetPendingState(EnvironmentStateCaravanType.Sunrise);


        // Reset challenge map to intial state (i.e. the map that appears during a fresh playthrough)
        ChallengeMap challengeMap = ChallengeMap.Instance;
        // Reset must come first so UpdateState applies profile progress to the initial map.
        challengeMap.ResetChallengeMap();

        ChallengeSet challengeSet = ChallengeManager.Instance.ChallengeSet;
        var challengeData = ProfileManager.Instance.Profile.ChallengeData;
        challengeMap.UpdateState(challengeData, null, challengeSet.GetHighestAvailableTier(challengeData), challengeSet.GetNextLockedTier(challengeData));

        // The first challenge and its dungeon are set up before the intro menu is pushed.
        yield return StartCoroutine(InitialiseFirstMap());

        while (!MenuManager.Instance.Push(m_introMenu)) yield return null;

        // Challenge map background music
        if (m_music != null)
            MusicManager.Instance.Replace(m_music);

        yield return StartCoroutine(Intro.Instance.Play());

        // Appear on Map
        GameState_Map.MAP_TRANSITION = GameState_Map.MapCameraTransition.Intro;

        Game.Instance.SetActiveGameState<GameState_Map>();
    }

    private IEnumerator InitialiseFirstMap()
    {
        StartFirstChallenge();

        yield return StartCoroutine(CardTableManager.Instance.SilentDungeonSetup(this));
    }

    private void StartFirstChallenge()
    {
        // Gets Selected Challenge based on Class Choice / Temple Choice
        ChallengeCard cc = ChallengeManager.Instance.FirstCampaignChallengeCard;

        // On failure no challenge is started, yet Startup still goes on to the dungeon setup and
        // the intro.
        if (cc == null)
        {
            Debug.LogError("either ChallengeManager has no challenge tiers or the first challenge tier has no challenges in it.");
            return;
        }

        // Created Challenge Card and Initialises Challenge
        ChallengeCard card = Card.Create(cc, DeckManager.Instance.PlayerChallengeHand, true) as ChallengeCard;
        // Creates the challenge that Challenge.Instance returns on the next line.
        card.CreateChallenge();

        Challenge challenge = Challenge.Instance;

        // Add one to times attempted to reflect the fact that the player has attempted this challenge.
        challenge.Data.TimesAttempted++;


        // Saved right away, so the incremented attempt count persists even if the intro is not
        // completed.
        Challenge.SaveToProfile(challenge);

        Analytics.PostChallengeStart();

        // Suggest decks for the challenge we're heading into right now.
        PlayerDeckUtils.RecommendDeck(ProfileManager.Instance.Profile, challenge.PlayerDeckData, challenge, challenge.Dungeon, Player.Instance.DeckCardSet.Cards, Player.Instance.LoadoutCardSet.Cards);
		
        // Flag this challenge as played in the current save
        GameState_Map.FirstChallengeRun = true;
    }

    public bool Skip { get { return false; } }

    public bool CanProceed { get { return true; } }

    /// <summary>
    /// Always runs the full duration, because Skip is always false. A zero or negative time ends
    /// without yielding.
    /// </summary>
    public IEnumerator WaitForSeconds(float a_time)
    {
        float time = Time.time;

        while (!Skip && Time.time - time < a_time)
            yield return null;
    }
}
