/*
 * Drives encounter music through the global MusicManager. LoadMusic loads an EncounterMusicConfig
 * asset asynchronously and can start its pre-encounter set. StartCombatMusic replaces it with a
 * randomly chosen combat set, and PostCombat plays the success set and ends escalation. While a
 * combat set is on top of the music stack, a per-frame coroutine maps the player's combo counter
 * to a tier and starts a delayed crossfade between tiers on the current channel. The loaded
 * config, the chosen set and the last tier are shared across these calls, and the Start methods
 * and PostCombat change no music until a config has loaded.
 */
using System.Collections;
using UnityEngine;


public class EncounterMusicManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; a second instance overwrites it, and destroying
    /// either instance clears it.
    /// </summary>
    private static EncounterMusicManager m_instance;

    ///Default asset to use when combat music is not specified.
    [SerializeField,AssetBundleLink(typeof(EncounterMusicConfig), "shared_music")] private string m_combatDefault;
    ///Default asset to use when trap music is not specified.
    [SerializeField,AssetBundleLink(typeof(EncounterMusicConfig), "shared_music")] private string m_trapDefault;

    /// Time it takes to increase music tier
    [SerializeField] private float m_tierIncreaseFade;
    ///Delay before increasing music tier.
    [SerializeField] private float m_tierIncreaseDelay;
    /// Time it takes to decrease music tier
    [SerializeField] private float m_tierDecreaseFade = 2;
    ///Delay before decreasing music tier.
    [SerializeField] private float m_tierDecreaseDelay = 5;
    
    /// <summary>
    /// Tier the music was last switched to. It starts at 0, is compared each frame against the
    /// combo tier, and only SwitchTier changes it.
    /// </summary>
    private int m_lastCombatTier;
    /// <summary>
    /// Combat set picked by StartCombatMusic; escalation only acts while this set is MusicManager's
    /// current music.
    /// </summary>
    private SoundSet m_selectedSoundSet;

    /// Name of the loaded music asset.
    private string m_loadedMusicRef;
    /// The loaded music asset.
    private EncounterMusicConfig m_loadedMusic;

    /// <summary>
    /// Handle of the running load, stopped when LoadMusic is called with a different reference.
    /// </summary>
    private Coroutine m_loadRoutine;
    private Coroutine m_musicEscalation;
    /// <summary>
    /// Pending tier switch, replaced whenever the tier changes again before its delay ends.
    /// </summary>
    private Coroutine m_switchTier;

    public bool HasInstance { get { return m_instance != null; } }
    public static EncounterMusicManager Instance { get { return m_instance; } }

    public string TrapDefault
    {
        get { return m_trapDefault; }
    }

    public string CombatDefault
    {
        get { return m_combatDefault; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /** Get the current combat tier (0, 1, and 2) based on combo counter. */
    private static int GetFakeCombatTier(int a_combo)
    {
        // Thresholds are 10 and 20: a combo of 9 gives tier 0, 15 gives 1 and 25 gives 2. Negative
        // counts also give 0.
        if (a_combo < 10)
        {
            return 0;
        }
        else if (a_combo < 20)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    /** Load the music given an asset ref.
        Pre-tension music will automatically start if chosen value is true. */
    public void LoadMusic(string a_musicRef, bool a_startTension = true)
    {
        // Repeating the current reference skips the reload. The reference is recorded before the
        // load finishes, so a repeat during loading also returns here.
        if (string.Equals(m_loadedMusicRef, a_musicRef))
        {
            if (a_startTension)
            {
                StartTension();
            }
            return;
        }

        m_loadedMusicRef = a_musicRef;

        // Only one load runs at a time; the older routine is stopped so its result cannot
        // overwrite the newer one.
        if (m_loadRoutine != null)
        {
            StopCoroutine(m_loadRoutine);
            m_loadRoutine = null;
        }
        m_loadRoutine = StartCoroutine(MusicLoadRoutine(a_musicRef, a_startTension));
    }

    /// Async load of specified music asset.
    private IEnumerator MusicLoadRoutine(string a_musicRef, bool a_startTension)
    {
        AssetBundleLoadAssetOperation loadOperation = AssetBundleManager.Instance.LoadAssetAsync<EncounterMusicConfig>(a_musicRef);
        // With no operation the routine ends without starting tension or changing the loaded
        // config.
        if (loadOperation == null)
        {
            yield break;
        }

        // Steps the load operation by hand, yielding whatever it yields, until MoveNext reports it
        // is done.
        while (loadOperation.MoveNext())
        {
            yield return loadOperation.Current;
        }

        EncounterMusicConfig config = loadOperation.GetAsset<EncounterMusicConfig>();
        // A failed load leaves the previously loaded config in place.
        if (config != null)
        {
            config.Init();
            m_loadedMusic = config;
        }

        if (a_startTension)
        {
            StartTension();
        }
    }

    /// Start the pre-music.
    public void StartTension()
    {
        MusicManager music = MusicManager.Instance;
        // Uses Unity object truthiness, so a missing manager or no loaded config makes this do
        // nothing.
        if (music && m_loadedMusic) {
            music.Replace(m_loadedMusic.Pre);
        }
    }

    /// Start the combat music.
    public void StartCombatMusic()
    {
        MusicManager music = MusicManager.Instance;
        if (music && m_loadedMusic)
        {
            SoundSet[] soundSets = m_loadedMusic.SoundSets;
            // Random.Range with int bounds excludes the upper bound, so any index of the array can
            // be picked.
            m_selectedSoundSet = soundSets[Random.Range(0, soundSets.Length)];
            MusicManager.Instance.Replace(m_selectedSoundSet);

            // Only sets flagged as combat music get tier escalation.
            if (m_selectedSoundSet.IsCombatMusic)
            {
                m_musicEscalation = StartCoroutine(UpdateMusicTier());
            }
        }
    }

    ///Periodically update the music tier based on combo
    private IEnumerator UpdateMusicTier()
    {
        while (true)
        {
            MusicManager music = MusicManager.Instance;
            // Waits while other music is on top, for example after a Push over the combat set, and
            // resumes once the combat set is current again.
            if (!music || music.CurrentMusic != m_selectedSoundSet)
            {
                yield return null;
                continue;
            }

            PlayerController playerController = PlayerController.Instance;
            if (!playerController)
            {
                yield return null;
                continue;
            }

            int combatTier = GetFakeCombatTier(playerController.Combat.ComboCounter);
            // Equal tiers do nothing, so a switch starts once per change rather than every frame.
            if (combatTier == m_lastCombatTier)
            {
                //Tier hasn't changed
                yield return null;
                continue;
            }

            // A newer change cancels a pending switch whose delay has not elapsed, and that
            // switch's crossfade is dropped. Because it already recorded its tier, the new switch
            // fades from that tier.
            if (m_switchTier != null)
            {
                StopCoroutine(m_switchTier);
            }
            m_switchTier = StartCoroutine(SwitchTier(combatTier));
            yield return null;
        }
    }

    private IEnumerator SwitchTier(int a_combatTier)
    {
        float musicDelay = m_tierIncreaseDelay;
        float musicFade = m_tierIncreaseFade;
        // A lower tier uses the decrease timings (defaults of 5 s delay and 2 s fade); any other
        // change uses the increase timings.
        if (a_combatTier < m_lastCombatTier)
        {
            musicDelay = m_tierDecreaseDelay;
            musicFade = m_tierDecreaseFade;
        }

        int fromTier = m_lastCombatTier;
        int toTier = a_combatTier;
        // Recorded before waiting so UpdateMusicTier sees the new tier on the next frame and does
        // not restart this switch.
        m_lastCombatTier = a_combatTier;

        if (musicDelay > 0)
        {
            yield return new WaitForSeconds(musicDelay);
        }

        // Crossfades on whichever channel is current once the delay ends, passing the tier numbers
        // as the indices to fade between.
        MusicManager.Instance.CurrentChannel.CrossFade(fromTier, toTier, musicFade);
    }

    public void PostCombat(bool a_success)
    {
        MusicManager music = MusicManager.Instance;
        if (music && m_loadedMusic)
        {
            // A failed combat leaves the current music playing; only success replaces it.
            if (a_success)
            {
                //Success music
                music.Replace(m_loadedMusic.PostSuccess);
            }
        }

        // Escalation stops in both cases, and the last tier value is kept.
        if (m_musicEscalation != null)
        {
            StopCoroutine(m_musicEscalation);
            m_musicEscalation = null;
        }
    }
};
