/*
 * Holds an ordered list of voice line references that play one per trigger, and once the list is
 * used up it cycles through the entries marked for replay. Evaluate weighs this clip's Priority
 * against Voice's current and queued clips and applies its scope limit and play frequency. It then
 * advances the index saved in the profile under Id and hands itself to Voice.Play or Voice.Queue.
 * Play, run as a coroutine by Voice, loads the chosen VoiceClipTriggers asset, plays its audio,
 * shows subtitles and starts trigger processing. Stop halts the audio, hides subtitles and returns
 * the dealer to idle.
 */
using Fentera;
using Fentera.Data;
using Fentera.Settings.Models;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Awake and OnDestroy also run in the editor, so clips register with Voice outside play mode too.
/// </summary>
[ExecuteInEditMode]
public class VoiceClip : MonoBehaviour, IVoiceClip, ISerializationCallbackReceiver
{
    /// <summary>
    /// Evaluate compares values with &lt;, so the order Optional &lt; Important &lt; Compulsory
    /// &lt; Immediate carries meaning.
    /// </summary>
    public enum Priority
    {
        Optional,
        Important,
        Compulsory,
        Immediate
    }

    /// <summary>
    /// Global clips skip CheckScope, so m_scopeLimit applies only to Dungeon and Level; play
    /// frequency applies to every scope.
    /// </summary>
    public enum Scope
    {
        Global,
        Dungeon,
        Level
    }

    [Serializable]
    public class Clip
    {
        [AssetBundleLink(typeof(VoiceClipTriggers), "voice", true)]
        public string Data;
        public bool CanReplay;

        public string Path
        {
            get
            {
                string bundle, asset;
                AssetBundleManager.RefToBundleAndAsset(Data, out bundle, out asset);
                return asset;
            }
        }

        public AssetBundleLoadAssetOperation Load()
        {
            string bundleRef, assetRef;
            AssetBundleManager.RefToBundleAndAsset(Data, out bundleRef, out assetRef);
            // For ChineseSimplified, the bundle and asset names get a language suffix, so
            // localized assets must follow that naming.
            if (VoiceClip.Language == VoiceOverLanguage.ChineseSimplified)
            {
                bundleRef += "_zh";
                assetRef = assetRef.Replace("VoiceClipTriggers", "VoiceClipTriggers_zh");
            }

            return AssetBundleManager.Instance.LoadAssetAsync<VoiceClipTriggers>(bundleRef, assetRef);
        }
    }

    [SerializeField]
    private Clip[] m_clips;
    /// <summary>
    /// Persistent GUID string; Awake regenerates it when it is empty or shared with a registered
    /// clip.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private string m_id;
    [SerializeField]
    private Scope m_scope;
    /// <summary>
    /// Plays allowed per scope instance, counted as m_playCount / m_playFrequency.
    /// </summary>
    [SerializeField]
    private int m_scopeLimit = 1;
    /// <summary>
    /// Only every m_playFrequency-th passing evaluation plays, e.g. 3 plays the 1st, 4th and 7th;
    /// it is a divisor, so it must be positive.
    /// </summary>
    [SerializeField]
    private int m_playFrequency = 1;
    [SerializeField]
    private Priority m_priority;
    [SerializeField]
    private float m_delay;

    private string m_cachedId;

    private uint m_scopeId;
    private int m_playCount;
    /// <summary>
    /// Number of entries played, restored from and saved to the profile; Play speaks entry m_index
    /// - 1.
    /// </summary>
    private int m_index;

    private VoiceClipTriggers m_currentClip;

    private AudioSource m_localAudioSource;
    private AudioSource m_overrideAudioSource;

    public static VoiceOverLanguage Language { get; set; }

    public bool IsPlaying { get { return Audio.isPlaying; } }
    /// <summary>
    /// Order of sources: an explicit override, then the source found on VoiceGroup ancestors, then
    /// Voice's own source.
    /// </summary>
    public AudioSource Audio { get { return m_overrideAudioSource != null ? m_overrideAudioSource : (m_localAudioSource != null ? m_localAudioSource : Voice.Instance.Source); } }
    public AudioSource OverrideAudio { set { m_overrideAudioSource = value; } }

    public Priority ClipPriority { get { return m_priority; } }

    public float Delay
    {
        get { return m_delay; }
        set { m_delay = value; }
    }

    public string Id
    {
        get
        {
            // Built once and cached; a clip on a Card or ChallengeTier gets its identity appended,
            // so the same m_id yields a distinct profile key per card or tier.
            if (string.IsNullOrEmpty(m_cachedId) && !string.IsNullOrEmpty(m_id))
            {
                m_cachedId = m_id;

                var card = GetComponent<Card>();
                if (card != null)
                    m_cachedId += ":Card:" + card.AssetId;

                var ct = GetComponent<ChallengeTier>();
                if (ct != null)
                {
                    ChallengeSet set;
                    int setTierIndex;
                    if (ChallengeSet.FindChallengeSetAndTierIndex(ct, out set, out setTierIndex))
                        this.m_cachedId += ":ChallengeTier:" + set.AssetId + "," + setTierIndex;
                    else
                        this.m_cachedId += ":ChallengeTier:<unknown>";
                }
            }

            return m_cachedId;
        }
    }

    public float TimeLeft
    {
        get
        {
            var audio = Audio;
            var clip = audio.clip;
            return clip == null ? 0.0f : clip.length - audio.time;
        }
    }

    public Clip[] Clips { get { return m_clips; } set { m_clips = value; } }

    private void Awake()
    {
        // False means the id is shared with an already registered clip.
        var isUnique = Voice.Add(this);
        if (!isUnique || string.IsNullOrEmpty(m_id))
        {
            Debug.Log("voice clip id regenerated: " + name, this);
            GenerateId();
        }
    }

    private void Start()
    {
        if (transform.parent != null)
            FindLocalAudioSource(transform.parent);
    }

    private void OnDestroy()
    {
        Voice.Remove(this);
    }

    private void Reset()
    {
        if (string.IsNullOrEmpty(m_id))
            GenerateId();
    }

    private void GenerateId()
    {
        m_id = Guid.NewGuid().ToString();
    }

    public void Evaluate()
    {
        var voice = Voice.Instance;
        // A clip that is already speaking is not triggered again.
        if (voice.CurrentClip == this)
            return;

        // Once every entry has played, the clip stays eligible only if some entry can replay.
        if(m_index >= m_clips.Length)
        {
            if (!m_clips.Any(c => c.CanReplay))
                return;
        }

        var playNow = false;
        var postQueue = false;
        switch (m_priority)
        {
            // Optional plays only into silence and is never queued.
            case Priority.Optional:
                if (voice.CurrentClip == null)
                    playNow = true;
                break;
            // Important plays into silence; otherwise it queues unless the queued clip outranks it
            // or is an Important clip already queued during this PostTrigger.
            case Priority.Important:
                if (voice.CurrentClip == null)
                    playNow = true;
                else
                {
                    var queuedClip = voice.QueuedClip;
                    if (queuedClip == null || queuedClip.ClipPriority < Priority.Important ||
                        (queuedClip.ClipPriority == Priority.Important && voice.ActiveQueueFrame != Time.frameCount))
                        postQueue = true;
                }
                break;
            // Compulsory also interrupts an Optional clip; otherwise it queues by the same rule at
            // its own level.
            case Priority.Compulsory:
                if (voice.CurrentClip == null || voice.CurrentClip.ClipPriority == Priority.Optional)
                    playNow = true;
                else
                {
                    var queuedClip = voice.QueuedClip;
                    if (queuedClip == null || queuedClip.ClipPriority < Priority.Compulsory ||
                        (queuedClip.ClipPriority == Priority.Compulsory && voice.ActiveQueueFrame != Time.frameCount))
                        postQueue = true;
                }
                break;
            // Immediate always interrupts, except when another Immediate clip started during this
            // PostTrigger.
            case Priority.Immediate:
                if (voice.CurrentClip == null ||
                    voice.CurrentClip.ClipPriority != Priority.Immediate ||
                    voice.ActivePlayFrame != Time.frameCount)
                {
                    playNow = true;
                }
                break;

            default:
                throw new NotSupportedException();
        }

        // Scope and frequency are checked only for a clip about to play or queue; a failed check
        // drops it silently.
        if (playNow || postQueue)
        {
            switch (m_scope)
            {
                case Scope.Dungeon:
                    if (!CheckScope(voice.DungeonId))
                        return;
                    break;
                case Scope.Level:
                    if (!CheckScope(voice.LevelId))
                        return;
                    break;
            }

            // The count advances on every scope pass, even when frequency skips the play. With
            // frequency 2 and limit 1, the first pass plays (0 % 2), the second is skipped, and
            // the third fails CheckScope because 2 / 2 = 1 is not below 1.
            if (m_playCount++ % m_playFrequency != 0)
                return;

            // The index is advanced and saved before the clip speaks, so a queued clip that is
            // later replaced still counts as played.
            ++m_index;
            SaveToProfile();
        }

        if (playNow)
            voice.Play(this);
        else if (postQueue)
            voice.Queue(this);
    }

    public IEnumerator Play()
    {
        Clip clip = null;
        // Uses m_index - 1 clamped at 0, and past the end cycles through the replayable entries.
        // Example: with three entries, the second and third replayable, m_index 5 gives 4 - 3 = 1
        // and 1 % 2 = 1, the third entry.
        int index = m_index - 1;
        if(index < 0)
        {
            index = 0;
        }

        if(index < m_clips.Length)
        {
            clip = m_clips[index];
        }
        else
        {
            index -= m_clips.Length;
            var playableClips = m_clips.Where(c => c.CanReplay);
            index %= playableClips.Count();
            clip = playableClips.ElementAt(index);
        }
        

        var audio = Audio;

        var clipLoadOperation = clip.Load();
        // A missing or failed load ends the coroutine at once, so Voice's DoPlay moves on to the
        // queued clip.
        if (clipLoadOperation == null)
            yield break;

        // Stepping the async load here makes Voice's wait cover the load as well as the audio.
        while (clipLoadOperation.MoveNext())
            yield return clipLoadOperation.Current;

        m_currentClip = clipLoadOperation.GetAsset<VoiceClipTriggers>();
        if (m_currentClip == null)
            yield break;

        audio.clip = m_currentClip.Audio;
        audio.Play();

        // Only clips with timed triggers start Voice's trigger walker.
        if (m_currentClip.Triggers.Length > 0)
            Voice.Instance.ProcessTriggers(m_currentClip, audio);

        var uiManager = UIManager.Instance;
        if (uiManager && uiManager.ShowSubs && UI2D.Instance && m_currentClip.Subtitle != null && m_currentClip.Subtitle.HasKey)
            UI2D.Instance.Subtitle.Show(m_currentClip.Subtitle, m_currentClip.StringLibrary, audio);

        // TimeLeft is read just after the audio starts, so this waits about the clip's full
        // length.
        yield return new WaitForSeconds(TimeLeft);
    }

    public void Stop()
    {
        var audio = Audio;
        audio.Stop();
        StopAllCoroutines();

        var ui = UI2D.Instance;
        if (ui != null)
            ui.Subtitle.Hide();

        if (m_currentClip != null)
        {
            // Voice stops the trigger walker before calling Stop, so the dealer's return to
            // Idle_Random is done here instead.
            if (m_currentClip.Triggers.Length > 0)
            {
                var dealer = Dealer.Instance;
                if (dealer && dealer.IsInSubTag("Idle"))
                    dealer.PlayAnimation("Idle_Random");
            }

            m_currentClip = null;
        }
    }

    public void LoadFromProfile()
    {
        VoiceClipData data;
        // A missing profile entry leaves m_index unchanged.
        if (ProfileManager.Instance.Profile.VoiceClipData.TryGetValue(Id, out data))
            m_index = data.Index;
    }

    private void SaveToProfile()
    {
        VoiceClipData data = null;
        // Creates the entry on the first save; later saves update it in place.
        if (!ProfileManager.Instance.Profile.VoiceClipData.TryGetValue(Id, out data))
        {
            data = new VoiceClipData() { ClipId = Id };
            ProfileManager.Instance.Profile.VoiceClipData.Add(Id, data);
        }

        data.Index = m_index;
    }

    private bool CheckScope(uint a_scopeId)
    {
        // Entering a new dungeon or level resets the play count.
        if (a_scopeId != m_scopeId)
        {
            m_playCount = 0;
            m_scopeId = a_scopeId;
        }

        var uses = m_playCount / m_playFrequency;
        return uses < m_scopeLimit;
    }

    private void FindLocalAudioSource(Transform a_parent)
    {
        // Walks up while each parent is a VoiceGroup and overwrites the result each time, so the
        // outermost group of an unbroken chain supplies the source. If that group has no
        // AudioSource, the result is null and Voice's source is used.
        var group = a_parent.GetComponent<VoiceGroup>();
        if (group != null)
        {
            m_localAudioSource = group.GetComponent<AudioSource>();
            FindLocalAudioSource(a_parent.parent);
        }
    }

    #region ISerializationCallbackReceiver
    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
    #endregion ISerializationCallbackReceiver

    #region IVoiceClip
    /// <summary>
    /// Explicit interface member mapped onto Component.transform.
    /// </summary>
    Transform IVoiceClip.transform { get { return transform; } }
    #endregion
}
