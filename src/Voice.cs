/*
 * Central voice-over player, a scene-wide singleton that owns the child VoiceGroups, sorted by
 * descending Precedence, and one current and one queued IVoiceClip. PostTrigger sets a trigger and
 * its parameters and asks each group to evaluate while they are set. It then clears them, along
 * with the per-post play and queue frames that VoiceClip.Evaluate reads before calling Play or
 * Queue. Play stops whatever is speaking and starts DoPlay, which runs each clip's Play coroutine
 * and then moves on to the queued clip after a pause. It also runs a nav bar idle timer, fades
 * spatial blend on level entry and exit, and drives dealer animations from clip timing triggers.
 */
using Fentera;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Voice : MonoBehaviour, IVoiceClipOwner
{
    /// <summary>
    /// None is -1, so the other members count up from 0 in declaration order; inserting or removing
    /// a member changes the number of every later one.
    /// </summary>
    public enum Trigger
    {
        None = -1,
        ViewCard,
        DeckBuilder,
        SaveScum,
        NewMap,
        CombatStart,
        CombatSuccess,
        CombatFailure,
        ShopStart,
        ShopPurchase,
        ShardCombine,
        TokenCollect,
        DieWounds,
        DieStarvation,
        FoodReduced,
        Starving,
        AdventureDeckbuildHistory,
        ActivateCard,
        Idle,
        Win,
        Start,
        UNUSED_CabinetSelect,
        RuleChanges,
        UNUSED_MonsterCard,
        ChanceStart,
        TokenStake,
        TokenWin,
        DeckBuilderPinned,
        UNUSED_CabinetStart,
        DieForfeit,
        AchievementUnlocked,
        UNUSED_DealerCombatDeal,
        UNUSED_DealerCombatExtra,
        UNUSED_DealerCombatEnding,
        UNUSED_DungeonChoice,
        UNUSED_DungeonSelect,
        ChanceSelect,
        UNUSED_HighScore,
        UNUSED_TokenDLC,
        TokenActivate,
        Initial,
        MaxHealthReduced,
        UNUSED_Inventory,
        UNUSED_Upgrades,
        Forfeit,
        Quit,
        EquipPrompt,
        UNUSED_Complete,
        Intro,
        UNUSED_DealerCombatSpawn,
        UNUSED_ArchetypeSelect,
        ChallengeSelect,
        EncounterComplete,
        ChallengeMap,
        UNUSED_WheelOfFateStart,
        ChallengeDeal,
        ChallengeComplete,
        UNUSED_EmpressFame,
        CompanionSpawn,
        CompanionInspire,
        CompanionRevive,
        AdventureSelectTrialsAll,
        AdventureSelectTrialsNone,
        UNUSED_CompanionExhausted,
        UNUSED_CompanionRecovered,
        UNUSED_CompanionSuccess,
        UNUSED_CompanionFailure,
        ChallengeRewards,
        ChallengeTierUnlock,
        CardBespoke,
        TokenLose,
        RecommendedDeck,
        DiceStart,
        DiceWin,
        DiceLose,
        PendulumStart,
        PendulumWin,
        PendulumLose,
        WheelStart,
        WheelWin,
        WheelLose,
        ArtifactExhausted,
        CardAddToDeck,
        FameRequirementFailed,
        FameRequirementReached,
        DeckBuilderNewMode,
        ActorReanimate,
        Anecdote,
        KallasIntro,
        KallasArenaWave1,
        KallasArenaWave2,
        KallasArenaWave3,
        KallasThroneWave1,
        KallasThroneWave2,
        KallasThroneWave3,
        DealerCompanionBadEnd,
        DealerCompanionGoodEnd,
        DealerCompanionArmorBreak,
        DealerCompanionStun,
        DealerCompanionFlavor,
        DealerCompanionVictory,
        TheWorldLoadout,
        TheWorldConfirm,
        Twitch,
        BossStairsAriadne,
        BossStairsColbjorn,
        BossStairsEstrella,
        BossStairsMalaclypse,
        AdventureStart,
        AdventureReady,
        AdventureSuccess,
        AdventureComplete,
        AdventureChoose,
        AdventureDeckbuild,
        AdventureSelectTrials,
        ChallengeScore,
        DealerEndlessIntro,
        Poison,
        ChallengeSplash,
        WallAdjacent,
        WallLayout,
        ShadowExit
    }

    [SerializeField]
    private float m_stopTime = 0.5f;
    [SerializeField]
    private float m_pauseTime = 0.75f;
    [SerializeField]
    private float m_idleTime = 10.0f;
    [SerializeField]
    private float m_spacialBlendTime = 2.0f;
    [SerializeField]
    private float m_textDelay = 0.5f;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; Instance returns null outside that span.
    /// </summary>
    private static Voice m_instance;

    /// <summary>
    /// Kept in descending Precedence so Evaluate asks higher-precedence groups first;
    /// Add(VoiceGroup) preserves that order.
    /// </summary>
    private List<VoiceGroup> m_groups;

    private IVoiceClip m_currentClip;
    private IVoiceClip m_queuedClip;

    /// <summary>
    /// Meaningful only during PostTrigger; outside it they are None and null.
    /// </summary>
    private Trigger m_activeTrigger;
    private object[] m_activeParams;

    /// <summary>
    /// Time.frameCount of the last Play and Queue during the current PostTrigger, reset to 0
    /// afterwards; VoiceClip.Evaluate compares them with the current frame so that the first
    /// Immediate or queued clip of a post holds its place against later clips of equal priority.
    /// </summary>
    private int m_activePlayFrame;
    private int m_activeQueueFrame;

    /// <summary>
    /// Bumped by OnNewDungeon and OnNewLevel; a clip scoped to a dungeon or level restarts its play
    /// count when the value it last saw changes.
    /// </summary>
    private uint m_dungeonId;
    private uint m_levelId;

    /// <summary>
    /// Start time and length of the wait before the current clip's audio; CalculateTextDelay uses
    /// them while no audio is playing yet.
    /// </summary>
    private float m_delayPlayTime;
    private float m_beforeDelayPlayTime;

    /// <summary>
    /// Static registry used to detect duplicate clip ids; it outlives any single Voice until
    /// OnDestroy clears it.
    /// </summary>
    private static List<VoiceClip> m_allClips = new List<VoiceClip>();

    private AudioSource m_audioSource;

    /// <summary>
    /// Handles kept so a running routine can be stopped before another of the same kind starts.
    /// </summary>
    private Coroutine m_playRoutine;
    private Coroutine m_clipPlayRoutine;
    private Coroutine m_blendRoutine;
    private Coroutine m_processTriggersRoutine;

    public static Voice Instance { get { return m_instance; } }

    public IVoiceClip CurrentClip { get { return m_currentClip; } }
    public IVoiceClip QueuedClip { get { return m_queuedClip; } }

    public Trigger ActiveTrigger { get { return m_activeTrigger; } }
    public object[] ActiveParams { get { return m_activeParams; } }

    public int ActivePlayFrame { get { return m_activePlayFrame; } }
    public int ActiveQueueFrame { get { return m_activeQueueFrame; } }

    public uint DungeonId { get { return m_dungeonId; } }
    public uint LevelId { get { return m_levelId; } }

    public AudioSource Source { get { return m_audioSource; } }

    private void Awake()
    {
        m_instance = this;
        // Sorted highest Precedence first, so Evaluate visits groups in that order.
        m_groups = transform.GetChildren<VoiceGroup>().OrderByDescending(vg => vg.Precedence).ToList();
        m_audioSource = GetComponent<AudioSource>();
    }

    private void OnDestroy()
    {
        m_instance = null;
        // Clearing the static list drops every registration, including clips that outlive this
        // Voice.
        m_allClips.Clear();
    }

    private void Start()
    {
        // Subscribes in Start, after scene objects have run Awake; each hookup is skipped when its
        // instance is missing.
        var game = Game.Instance;
        if (game)
        {
            game.OnGameStateExited += OnGameStateExited;
            game.OnGameStateEntered += OnGameStateEntered;
        }

        var ui = UI2D.Instance;
        if (ui)
        {
            ui.PrimaryNavBar.OnObjectSelected += OnObjectSelected;
            ui.PrimaryNavBar.OnButtonVisibilityChanged += OnButtonVisibilityChanged;
        }
    }

    private void Update()
    {
        // While the idle timer is pending, a hover that has become invalid cancels it, because
        // OnObjectSelected calls CancelInvoke and does not rearm the timer for an invalid
        // selectable.
        if (IsInvoking("OnIdle") && !UI2D.Instance.PrimaryNavBar.HoveredObject.IsValid)
            OnObjectSelected(UI2D.Instance.PrimaryNavBar.HoveredObject);
    }

    public static bool Add(VoiceClip a_clip)
    {
        // Clips on a Card are neither registered nor checked and always report unique; their Id
        // already carries the card's asset id.
        var card = a_clip.GetComponent<Card>();
        if (card != null)
            return true;

        var isRepeat = false;
        for (int i = 0; i < m_allClips.Count; i++)
        {
            if (m_allClips[i].Id == a_clip.Id)
            {
                isRepeat = true;
                break;
            }
        }

        // The clip is appended even when its Id repeats; the false result makes VoiceClip.Awake
        // generate a new id.
        m_allClips.Add(a_clip);
        return !isRepeat;
    }

    public static void Remove(VoiceClip a_clip)
    {
        m_allClips.Remove(a_clip);
    }

    public void Add(VoiceGroup a_group)
    {
        // The group's saved state is loaded before the group becomes reachable from Evaluate.
        a_group.LoadFromProfile();

        int i = 0;
        // Stops at the first group with strictly lower Precedence, so equal groups stay ahead of
        // the newcomer. Example: precedences 5,3,1 and a new 3 stop at index 2, giving 5,3,3,1.
        for (; i < m_groups.Count; i++)
        {
            if (a_group.Precedence > m_groups[i].Precedence)
                break;
        }

        m_groups.Insert(i, a_group);
    }

    public void Remove(VoiceGroup a_group)
    {
        m_groups.Remove(a_group);

        var tr = a_group.transform;
        // A queued clip linked to the removed group through HasParent is dropped first, so it
        // cannot be chosen as the replacement below.
        if (m_queuedClip != null && tr.HasParent(m_queuedClip.transform))
            m_queuedClip = null;

        // If the speaking clip belongs to the group, a remaining queued clip takes over; otherwise
        // every voice routine and the clip itself are stopped.
        if (m_currentClip != null && tr.HasParent(m_currentClip.transform))
        {
            if (m_queuedClip != null)
                Play(m_queuedClip);
            else
            {
                if (m_playRoutine != null)
                {
                    StopCoroutine(m_playRoutine);
                    m_playRoutine = null;
                }

                if (m_clipPlayRoutine != null)
                {
                    StopCoroutine(m_clipPlayRoutine);
                    m_clipPlayRoutine = null;
                }

                if (m_processTriggersRoutine != null)
                {
                    StopCoroutine(m_processTriggersRoutine);
                    m_processTriggersRoutine = null;
                }

                m_currentClip.Stop();
                m_currentClip = null;
            }
        }
    }

    /// <summary>
    /// While audio plays, the result is m_textDelay minus the audio time, e.g. 0.5 - 0.2 = 0.3,
    /// never below 0. Before audio starts, it is the rest of the pre-play wait plus m_textDelay,
    /// e.g. a 0.75 wait with 0.25 elapsed gives 0.75 - 0.25 + 0.5 = 1.0. With no current clip, it
    /// is 0.
    /// </summary>
    public float CalculateTextDelay()
    {
        if (m_currentClip != null)
        {
            var audio = m_currentClip.Audio;
            if (audio.isPlaying)
                return Mathf.Max(0.0f, m_textDelay - audio.time);
            else
            {
                var deltaTime = Time.time - m_beforeDelayPlayTime;
                return Mathf.Max(0.0f, m_delayPlayTime - deltaTime + m_textDelay);
            }
        }

        return 0.0f;
    }

    public void OnNewLevel()
    {
        // Any change ends the Level scope for clips in CheckScope, so their play counts start
        // over.
        ++m_levelId;
    }

    public void OnNewDungeon()
    {
        // Any change likewise ends the Dungeon scope for clips.
        ++m_dungeonId;
    }

    public void PostTrigger(Trigger a_trigger, params object[] a_params)
    {
        // With no loaded profile nothing is evaluated, because a clip that decides to play writes
        // its progress to ProfileManager.Instance.Profile.
        if (ProfileManager.Instance == null ||
            ProfileManager.Instance.Profile == null)
        {
            return;
        }

        m_activeTrigger = a_trigger;
        m_activeParams = a_params;

        // ActiveTrigger and ActiveParams are set only for the duration of this call; readers such
        // as VoiceClipAdventureStart must run inside it.
        Evaluate();

        m_activeTrigger = Trigger.None;
        m_activeParams = null;

        // Resetting the frames limits VoiceClip.Evaluate's same-frame checks to one post, so a
        // second PostTrigger in the same frame can again replace queued or Immediate clips.
        m_activePlayFrame = 0;
        m_activeQueueFrame = 0;
    }

    public void Play(IVoiceClip a_clip)
    {
        // The previous chain, clip coroutine and trigger walker are stopped first so they cannot
        // keep running alongside the new clip.
        if (m_playRoutine != null)
        {
            StopCoroutine(m_playRoutine);
            m_playRoutine = null;
        }

        if (m_clipPlayRoutine != null)
        {
            StopCoroutine(m_clipPlayRoutine);
            m_clipPlayRoutine = null;
        }

        if (m_processTriggersRoutine != null)
        {
            StopCoroutine(m_processTriggersRoutine);
            m_processTriggersRoutine = null;
        }

        float delayTime = 0.0f;
        // Stopping a speaking clip adds m_stopTime; DoPlay waits the larger of that and the new
        // clip's Delay, e.g. 0.5 against 0.2 waits 0.5.
        if (m_currentClip != null)
        {
            m_currentClip.Stop();
            delayTime = m_stopTime;
        }

        m_currentClip = a_clip;
        // Play discards any queued clip; it is not spoken after the new one.
        m_queuedClip = null;

        m_activePlayFrame = Time.frameCount;

        m_playRoutine = StartCoroutine(DoPlay(delayTime));
    }

    public void Queue(IVoiceClip a_clip)
    {
        // Overwrites any queued clip without checks; VoiceClip.Evaluate compares priorities before
        // calling this.
        m_queuedClip = a_clip;
        m_activeQueueFrame = Time.frameCount;
    }

    public void ProcessTriggers(VoiceClipTriggers a_clipTriggers, AudioSource a_audio)
    {
        // Only one trigger walker runs at a time; a new one replaces the old.
        if (m_processTriggersRoutine != null)
        {
            StopCoroutine(m_processTriggersRoutine);
            m_processTriggersRoutine = null;
        }

        m_processTriggersRoutine = StartCoroutine(DoProcessTriggers(a_clipTriggers, a_audio));
    }

    private void Evaluate()
    {
        for (int i = 0; i < m_groups.Count; i++)
        {
            var group = m_groups[i];
            // Unity's bool conversion skips destroyed groups that are still in the list.
            if (group)
                group.Evaluate();
        }
    }

    private void LoadFromProfile()
    {
        for (int i = 0; i < m_groups.Count; i++)
        {
            var group = m_groups[i];
            group.LoadFromProfile();
        }
    }

    private void OnObjectSelected(UISelectable a_selectable)
    {
        // CancelInvoke with no name cancels every pending Invoke on this component, including
        // OnIdle.
        CancelInvoke();

        // The timer restarts only for a valid selection, for which GetParent<GameState> on its
        // parent finds nothing, while some nav bar control is shown.
        if (a_selectable != null && a_selectable.IsValid &&
            a_selectable.transform.parent.GetParent<GameState>() == null &&
            !UI2D.Instance.PrimaryNavBar.AllControlsHidden)
        {
            Invoke("OnIdle", m_idleTime);
        }
    }

    private void OnButtonVisibilityChanged(NavBar a_navBar)
    {
        // A visibility change can flip AllControlsHidden, so the idle timer is re-evaluated for
        // the current hover.
        OnObjectSelected(UI2D.Instance.PrimaryNavBar.HoveredObject);
    }

    private void OnGameStateExited(GameState a_gameState)
    {
        // Leaving GameState_Start reloads every group's saved clip progress from the profile.
        if (a_gameState is GameState_Start)
        {
            LoadFromProfile();
        }

        OnObjectSelected(UI2D.Instance == null ? null : UI2D.Instance.PrimaryNavBar.HoveredObject);
    }

    private void OnGameStateEntered(GameState a_state)
    {
        // Entering a level fades the voice to fully 2D, and leaving it fades back to 3D; a running
        // fade is stopped first so that two routines do not write spatialBlend at once.
        if (a_state is GameState_Level_In)
        {
            if (m_blendRoutine != null)
                StopCoroutine(m_blendRoutine);

            m_blendRoutine = StartCoroutine(SpacialBlendOut(m_spacialBlendTime));
        }
        else if (a_state is GameState_Level_Out)
        {
            if (m_blendRoutine != null)
                StopCoroutine(m_blendRoutine);

            m_blendRoutine = StartCoroutine(SpacialBlendIn(m_spacialBlendTime));
        }
    }

    /// <summary>
    /// Ramps spatialBlend from 1 to 0 on unscaled time, so it also advances while Time.timeScale is
    /// 0. Example: with 2 s, after 0.5 s the blend is 1.5 × 0.5 = 0.75. A zero time skips the loop
    /// and sets 0 at once.
    /// </summary>
    private IEnumerator SpacialBlendOut(float a_blendTime)
    {
        float blendTimeRemaining = a_blendTime;
        float oneOverBlendTime = 1.0f / a_blendTime;

        var audioSource = m_audioSource;
        while (blendTimeRemaining > 0.0f)
        {
            audioSource.spatialBlend = blendTimeRemaining * oneOverBlendTime;
            blendTimeRemaining -= Time.unscaledDeltaTime;
            yield return null;
        }

        audioSource.spatialBlend = 0.0f;
        m_blendRoutine = null;
    }

    /// <summary>
    /// Mirror of SpacialBlendOut from 0 to 1; with 2 s, after 0.5 s the blend is 1 - 0.75 = 0.25.
    /// </summary>
    private IEnumerator SpacialBlendIn(float a_blendTime)
    {
        float blendTimeRemaining = a_blendTime;
        float oneOverBlendTime = 1.0f / a_blendTime;

        var audioSource = m_audioSource;
        while (blendTimeRemaining > 0.0f)
        {
            audioSource.spatialBlend = 1.0f - (blendTimeRemaining * oneOverBlendTime);
            blendTimeRemaining -= Time.unscaledDeltaTime;
            yield return null;
        }

        audioSource.spatialBlend = 1.0f;
        m_blendRoutine = null;
    }

    private void OnIdle()
    {
        PostTrigger(Trigger.Idle);
    }

    /// <summary>
    /// The first clip waits the larger of a_initialDelay and its own Delay; each later clip comes
    /// from the queue after m_pauseTime, without applying its own Delay.
    /// </summary>
    private IEnumerator DoPlay(float a_initialDelay)
    {
        m_beforeDelayPlayTime = Time.time;
        m_delayPlayTime = Mathf.Max(a_initialDelay, m_currentClip.Delay);
        if (m_delayPlayTime > 0.0f)
            yield return new WaitForSeconds(m_delayPlayTime);

        while (m_currentClip != null)
        {
            m_clipPlayRoutine = StartCoroutine(m_currentClip.Play());
            yield return m_clipPlayRoutine;
            m_clipPlayRoutine = null;

            // The queued clip becomes current before the pause, so during it CurrentClip already
            // names the next clip, or null when the chain is ending.
            m_currentClip = m_queuedClip;
            m_queuedClip = null;

            m_beforeDelayPlayTime = Time.time;
            m_delayPlayTime = m_pauseTime;
            if (m_delayPlayTime > 0.0f)
                yield return new WaitForSeconds(m_delayPlayTime);

            // Restarts the idle countdown from the end of each clip.
            if (UI2D.Instance != null)
                OnObjectSelected(UI2D.Instance.PrimaryNavBar.HoveredObject);
        }

        m_playRoutine = null;
    }

    /// <summary>
    /// Plays dealer animations at the times in the clip's triggers, then returns the dealer to
    /// Idle_Random once the audio should have ended.
    /// </summary>
    private IEnumerator DoProcessTriggers(VoiceClipTriggers a_triggers, AudioSource a_source)
    {
        // process trigger in next frame after Play() trigger called
        yield return null;

        float lastUpdateTime = 0.0f;
        float currentUpdateTime = a_source.time;
        var triggers = a_triggers.Triggers;

        var dealer = Dealer.Instance;
        if (dealer == null)
            yield break;

        int nextTriggeredIndex = 0;
        // Triggers fire in array order, each once its time falls between the last sampled audio
        // time and the current one; otherwise the walker waits a frame. Example: triggers at 0.4
        // and 1.0 with audio at 0.5 fire the first now and the second on a later frame, after the
        // audio passes 1.0.
        while (nextTriggeredIndex < a_triggers.Triggers.Length)
        {
            float nextIndexTime = triggers[nextTriggeredIndex].Time;
            if (nextIndexTime >= lastUpdateTime && nextIndexTime < currentUpdateTime)
            {
                // Animations play only while the dealer is idle; a skipped trigger still advances
                // the index.
                if (dealer && dealer.IsInSubTag("Idle"))
                    dealer.PlayAnimation(triggers[nextTriggeredIndex].Name);

                nextTriggeredIndex++;
            }
            else
            {
                lastUpdateTime = currentUpdateTime;
                yield return null;
                currentUpdateTime = a_source.time;
            }
        }

        var clip = a_source.clip;
        // Waits out the rest of the clip, or no time when the source has no clip.
        var timeLeft = clip == null ? 0.0f : clip.length - a_source.time;
        yield return new WaitForSeconds(timeLeft);

        if (dealer && dealer.IsInSubTag("Idle"))
            dealer.PlayAnimation("Idle_Random");

        m_processTriggersRoutine = null;
    }

    /// <summary>
    /// Evaluated lazily; each enumeration fetches the child VoiceClip components again.
    /// </summary>
    public IEnumerable<IVoiceClip> VoiceClips
    {
        get
        {
            var clips = GetComponentsInChildren<VoiceClip>();
            foreach (var clip in clips)
            {
                yield return clip;
            }
        }
    }
}
