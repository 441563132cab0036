/*
 * Connects to the Twitch chat IRC server over TLS, logs in with the stored user name and OAuth
 * token, joins the user's own channel and turns chat lines into game input. A coroutine reads the
 * socket once per frame, splits the data into lines and hands each to Read. Read drives the login
 * handshake and passes chat messages to HandleMessage. Viewers vote by typing an option id such as
 * #2, which is applied to every running adventure, encounter, chance or gift vote. Authorised
 * users can show on-screen messages, trigger voice clips, deal cards and queue dealer effects,
 * while viewer names feed a bounded pool that ChooseBossName picks from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Expects TwitchDealHandler, TwitchGiftHandler, TwitchActionHandler and StringLibrary components
/// on the same GameObject, because Awake and the StringLibrary property fetch them with
/// GetComponent.
/// </summary>
public class TwitchManager : MonoBehaviour, IStringLibraryOwner, IGlobalSingleton
{
    public delegate void ConnectionDelegate();
    public delegate void MessageDelegate(Message a_message);
    public delegate void VoteDelegate(Vote a_vote);

    /// <summary>
    /// Chat text shown on screen for a time based on its word count. Its end time is set only when
    /// Show runs, so a queued message has no deadline until it reaches the front of the queue.
    /// </summary>
    public class Message
    {
        private string m_text;
        private float m_time;

        public Message(string a_text)
        {
            m_text = a_text;
        }

        public string Text
        {
            get
            {
                return m_text;
            }
        }

        /// <summary>
        /// Before Show runs, m_time is 0, so this reads true for a message that was never shown.
        /// </summary>
        public bool HasElapsed
        {
            get
            {
                return Time.time >= m_time;
            }
        }

        public void Show()
        {
            // Split() with no arguments splits on whitespace, so "well played all" gives 3 words
            // and 3 * 0.43 = 1.29 seconds. Runs of spaces produce empty entries, and these also
            // count.
            float duration = m_text.Split().Length * 0.43f;
            m_time = Time.time + duration;
        }
    }

    /// <summary>
    /// One choice in a vote. Id is the text viewers type, such as #1 or #A. Card and Data tie the
    /// option back to the game object it stands for, and the user set makes Count the number of
    /// distinct voters.
    /// </summary>
    public class VoteOption
    {
        private string m_id;
        private string m_name;
        private Card m_card;
        private object m_data;
        /// <summary>
        /// A set, so repeated votes from one user count once.
        /// </summary>
        private HashSet<string> m_users = new HashSet<string>();

        public VoteOption(string a_id, string a_name, Card a_card, object a_data)
        {
            m_id = a_id;
            m_name = a_name;
            m_card = a_card;
            m_data = a_data;
        }

        public string Id
        {
            get
            {
                return m_id;
            }
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public Card Card
        {
            get
            {
                return m_card;
            }
        }

        public object Data
        {
            get
            {
                return m_data;
            }
        }

        public int Count
        {
            get
            {
                return m_users.Count;
            }
        }

        public void Add(string a_user)
        {
            m_users.Add(a_user);
        }

        public void Remove(string a_user)
        {
            m_users.Remove(a_user);
        }
    }

    public class Vote
    {
        private VoteOption[] m_options;
        private VoteDelegate m_onVotesChanged;

        public Vote(List<VoteOption> a_options)
        {
            // ToArray copies the list, so later changes to the caller's list leave the options
            // unchanged.
            m_options = a_options.ToArray();
        }

        public VoteOption[] Options
        {
            get
            {
                return m_options;
            }
        }

        public VoteDelegate OnVotesChanged
        {
            get
            {
                return m_onVotesChanged;
            }
            set
            {
                m_onVotesChanged = value;
            }
        }

        /// <summary>
        /// Picks the option with the most voters. The strict comparison keeps the earliest option
        /// on a tie, and when nobody has voted the result is null. With counts 2, 3, 3 the second
        /// option is returned.
        /// </summary>
        public VoteOption Result
        {
            get
            {
                VoteOption result = null;

                int max = 0;
                foreach (var option in m_options)
                {
                    int count = option.Count;
                    if (count > max)
                    {
                        result = option;
                        max = count;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Sums the voters of every option. When votes come only through SetVote, each user sits in
        /// one option, so this is the number of users who voted.
        /// </summary>
        public int TotalCount
        {
            get
            {
                int count = 0;

                foreach (var option in m_options)
                {
                    count += option.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Matches the card by reference and returns null when no option holds it.
        /// </summary>
        public VoteOption Get(Card a_card)
        {
            return m_options.FirstOrDefault(o => o.Card == a_card);
        }

        /// <summary>
        /// The == on object compares references, so a_data must be the same instance that was given
        /// as the option's data, not an equal copy.
        /// </summary>
        public VoteOption Get(object a_data)
        {
            return m_options.FirstOrDefault(o => o.Data == a_data);
        }

        /// <summary>
        /// a_message must equal an option Id exactly, e.g. "#2". A match adds the user to that
        /// option and removes them from every other one, so switching from #1 to #2 moves one vote.
        /// Text matching no Id leaves the counts unchanged and fires no callback. The callback
        /// still fires when a user repeats their current choice.
        /// </summary>
        public void SetVote(string a_user, string a_message)
        {
            var newOption = m_options.FirstOrDefault(o => o.Id == a_message);
            if (newOption != null)
            {
                foreach (var option in m_options)
                {
                    if (option == newOption)
                    {
                        option.Add(a_user);
                    }
                    else
                    {
                        option.Remove(a_user);
                    }
                }

                if (m_onVotesChanged != null)
                {
                    m_onVotesChanged(this);
                }
            }
        }
    }

    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
    }

    /// <summary>
    /// Chat names allowed to send control messages in HandleMessage. They are compared exactly,
    /// with no case folding, against the name taken from the IRC prefix.
    /// </summary>
    [SerializeField]
    private string[] m_authorisedTwitchUsers;
    /// <summary>
    /// Seconds Connect waits for the channel JOIN echo before OnTimeOut disconnects.
    /// </summary>
    [SerializeField]
    private float m_connectionTimeOut = 15.0f;
    /// <summary>
    /// Seconds between starting a chance vote and posting its option list to chat.
    /// </summary>
    [SerializeField]
    private float m_chanceVoteMessageDelay = 4.0f;
    [SerializeField]
    private string m_messageAppearEffectName = "twitch_message_appear";
    [SerializeField]
    private UITwitchConfig m_configUIPrefab;
    [SerializeField]
    private UITwitchGift m_giftUIPrefab;
    [SerializeField]
    private UITwitchMessage m_messageUIPrefab;
    [SerializeField]
    private CardAppearanceLink m_chanceCardAppearance;
    [SerializeField]
    private StringLink m_adventureVoteTitle;
    [SerializeField]
    private StringLink m_encounterVoteTitle;
    [SerializeField]
    private StringLink m_chanceVoteTitle;
    [SerializeField]
    private StringLink m_giftVoteTitle;
    [SerializeField]
    private StringLink m_giftVoteInfo;
    [SerializeField]
    private CardMarkLink m_cardMark;
    /// <summary>
    /// ChooseBossName returns a name only on every Nth eligible call; a value of 0 or less turns
    /// naming off.
    /// </summary>
    [SerializeField]
    private int m_bossNamingInterval = 3;
    /// <summary>
    /// Number of most recent distinct viewer names kept; older ones drop off the front.
    /// </summary>
    [SerializeField]
    private int m_bossNamingPoolSize = 20;
    /// <summary>
    /// A viewer name enters the pool only if this font has a glyph for at least one of its
    /// characters.
    /// </summary>
    [SerializeField]
    private UIFont m_bossNamingValidateFont;

    private static TwitchManager m_instance;

    /// <summary>
    /// Messages waiting to be shown. The head is the one on screen, and Update removes it once its
    /// time runs out.
    /// </summary>
    private Queue<Message> m_messages = new Queue<Message>();

    private ConnectionState m_connectionState;
    private ConnectionDelegate m_onConnectionStateChanged;
    /// <summary>
    /// Connection objects are created in Connect and released in Disconnect. A non-null
    /// m_networkStream is what keeps the Listen loops running.
    /// </summary>
    private TcpClient m_client;
    private NetworkStream m_networkStream;
    private SslStream m_sslStream;
    private StreamReader m_input;
    private StreamWriter m_output;
    private Coroutine m_listenCoroutine;
    /// <summary>
    /// Lowercased copies of the stored credentials. They are used for PASS, NICK and the channel
    /// name, and for comparisons with server replies.
    /// </summary>
    private string m_username;
    private string m_oauth;
    private UITwitchGift m_giftUI;
    private UITwitchMessage m_messageUI;
    private MessageDelegate m_onShowMessage;
    private MessageDelegate m_onHideMessage;

    /// <summary>
    /// Lazy lookup tables from GenerateHash values to card ids and voice clip paths. Deal and Say
    /// build them on first use.
    /// </summary>
    private Dictionary<int, string> m_cardIds;
    private Dictionary<int, string> m_voiceClipTriggerPaths;

    /// <summary>
    /// The running votes, each null when no vote of that kind is active. Several can be active at
    /// once, and one chat vote is applied to each of them.
    /// </summary>
    private Vote m_adventureVote;
    private Vote m_encounterVote;
    private Vote m_chanceVote;
    private Vote m_giftVote;

    private VoteDelegate m_onAdventureVoteStarted;
    private VoteDelegate m_onAdventureVoteStopped;
    private VoteDelegate m_onEncounterVoteStarted;
    private VoteDelegate m_onEncounterVoteStopped;
    private VoteDelegate m_onChanceVoteStarted;
    private VoteDelegate m_onChanceVoteStopped;
    private VoteDelegate m_onGiftVoteStarted;
    private VoteDelegate m_onGiftVoteStopped;

    private TwitchDealHandler m_dealHandler;
    private TwitchGiftHandler m_giftHandler;
    private TwitchActionHandler m_actionHandler;

    /// <summary>
    /// Ordered oldest first; AddUserToBossNamingPool moves a returning name to the end.
    /// </summary>
    private List<string> m_bossNamingPool;
    /// <summary>
    /// Counts eligible ChooseBossName calls so that only every m_bossNamingInterval-th one returns
    /// a name.
    /// </summary>
    private int m_bossNamingIntervalIndex;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static TwitchManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public UITwitchConfig ConfigUIPrefab
    {
        get
        {
            return m_configUIPrefab;
        }
    }

    public ConnectionDelegate OnConnectionStateChanged
    {
        get
        {
            return m_onConnectionStateChanged;
        }
        set
        {
            m_onConnectionStateChanged = value;
        }
    }

    public bool IsConnected
    {
        get
        {
            return m_connectionState == ConnectionState.Connected;
        }
    }

    public bool IsConnecting
    {
        get
        {
            return m_connectionState == ConnectionState.Connecting;
        }
    }

    /// <summary>
    /// The message currently on screen, or null when the queue is empty.
    /// </summary>
    public Message CurrentMessage
    {
        get
        {
            return m_messages.Count <= 0 ? null : m_messages.Peek();
        }
    }

    public MessageDelegate OnShowMessage
    {
        get
        {
            return m_onShowMessage;
        }
        set
        {
            m_onShowMessage = value;
        }
    }

    public MessageDelegate OnHideMessage
    {
        get
        {
            return m_onHideMessage;
        }
        set
        {
            m_onHideMessage = value;
        }
    }

    public Vote AdventureVote
    {
        get
        {
            return m_adventureVote;
        }
    }

    public VoteDelegate OnAdventureVoteStarted
    {
        get
        {
            return m_onAdventureVoteStarted;
        }
        set
        {
            m_onAdventureVoteStarted = value;
        }
    }

    public VoteDelegate OnAdventureVoteStopped
    {
        get
        {
            return m_onAdventureVoteStopped;
        }
        set
        {
            m_onAdventureVoteStopped = value;
        }
    }

    public Vote EncounterVote
    {
        get
        {
            return m_encounterVote;
        }
    }

    public VoteDelegate OnEncounterVoteStarted
    {
        get
        {
            return m_onEncounterVoteStarted;
        }
        set
        {
            m_onEncounterVoteStarted = value;
        }
    }

    public VoteDelegate OnEncounterVoteStopped
    {
        get
        {
            return m_onEncounterVoteStopped;
        }
        set
        {
            m_onEncounterVoteStopped = value;
        }
    }

    public CardAppearance ChanceCardAppearance
    {
        get
        {
            return m_chanceCardAppearance.Resolve();
        }
    }

    public Vote ChanceVote
    {
        get
        {
            return m_chanceVote;
        }
    }

    public VoteDelegate OnChanceVoteStarted
    {
        get
        {
            return m_onChanceVoteStarted;
        }
        set
        {
            m_onChanceVoteStarted = value;
        }
    }

    public VoteDelegate OnChanceVoteStopped
    {
        get
        {
            return m_onChanceVoteStopped;
        }
        set
        {
            m_onChanceVoteStopped = value;
        }
    }

    public Vote GiftVote
    {
        get
        {
            return m_giftVote;
        }
    }

    public VoteDelegate OnGiftVoteStarted
    {
        get
        {
            return m_onGiftVoteStarted;
        }
        set
        {
            m_onGiftVoteStarted = value;
        }
    }

    public VoteDelegate OnGiftVoteStopped
    {
        get
        {
            return m_onGiftVoteStopped;
        }
        set
        {
            m_onGiftVoteStopped = value;
        }
    }

    public TwitchGiftHandler GiftHandler
    {
        get
        {
            return m_giftHandler;
        }
    }

    public StringLink GiftVoteInfo
    {
        get
        {
            return m_giftVoteInfo;
        }
    }

    public CardMark CardMark
    {
        get
        {
            return m_cardMark.Resolve();
        }
    }

    /// <summary>
    /// Logs and notifies on every assignment, including one that sets the state it already has, so
    /// listeners can be called repeatedly with the same state.
    /// </summary>
    public ConnectionState CurrentConnectionState
    {
        get
        {
            return m_connectionState;
        }
        set
        {
            Debug.Log("ConnectionState " + m_connectionState + " -> " + value);
            m_connectionState = value;

            if (m_onConnectionStateChanged != null)
            {
                m_onConnectionStateChanged();
            }
        }
    }

    /// <summary>
    /// The getter returns the stored text as typed. The setter also refreshes the lowercased
    /// m_username that the connection code uses.
    /// </summary>
    public string Username
    {
        get
        {
            return PlayerPrefs.GetString("TwitchUsername", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("TwitchUsername", value);
            m_username = value.ToLower();
        }
    }

    public string OAuth
    {
        get
        {
            return PlayerPrefs.GetString("TwitchOAuth", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("TwitchOAuth", value);
            m_oauth = value.ToLower();
        }
    }

    /// <summary>
    /// Off unless it has been set; Connect refuses to connect while this is false.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchEnabled", 0) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("TwitchEnabled", value ? 1 : 0);
        }
    }

    public int EncounterVoteUsedCount
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchEncounterVoteUsed", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TwitchEncounterVoteUsed", value == 0 ? int.MaxValue : value);
        }
    }

    /// <summary>
    /// These toggles default to on (1) when never saved. This class does not check the four vote
    /// toggles itself, so callers decide when each vote starts.
    /// </summary>
    public bool CanVoteOnAdventure
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchAdventureVote", 1) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("TwitchAdventureVote", value ? 1 : 0);
        }
    }

    public bool CanVoteOnEncounter
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchEncounterVote", 1) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("TwitchEncounterVote", value ? 1 : 0);
        }
    }

    public bool CanVoteOnChance
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchChanceVote", 1) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("TwitchChanceVote", value ? 1 : 0);
        }
    }

    public bool CanVoteOnGift
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchGiftVote", 1) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("TwitchGiftVote", value ? 1 : 0);
        }
    }

    public bool CanNameBosses
    {
        get
        {
            return PlayerPrefs.GetInt("TwitchBossNaming", 1) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("TwitchBossNaming", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Registers the singleton and caches the lowercased credentials and sibling handlers before
    /// OnEnable calls Connect, which relies on all of them. The pool gets one spare slot because
    /// AddUserToBossNamingPool adds a name before trimming.
    /// </summary>
    private void Awake()
    {
        m_instance = this;
        m_username = Username.ToLower();
        m_oauth = OAuth.ToLower();
        m_dealHandler = GetComponent<TwitchDealHandler>();
        m_giftHandler = GetComponent<TwitchGiftHandler>();
        m_actionHandler = GetComponent<TwitchActionHandler>();
        m_bossNamingPool = new List<string>(m_bossNamingPoolSize + 1);
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Creates the gift and message UI under the UI camera when UI2D exists, then connects.
    /// OnDisable reverses both, so disabling and re-enabling the component tears down and reopens
    /// the connection.
    /// </summary>
    private void OnEnable()
    {
        if (UI2D.Instance)
        {
            var parent = UI2D.Instance.UICamera.transform;
            m_giftUI = ObjectUtils.Instantiate(m_giftUIPrefab, parent, true);
            m_messageUI = ObjectUtils.Instantiate(m_messageUIPrefab, parent, true);
        }

        Connect();
    }

    private void OnDisable()
    {
        if (m_giftUI)
        {
            Destroy(m_giftUI.gameObject);
            m_giftUI = null;
        }

        if (m_messageUI)
        {
            Destroy(m_messageUI.gameObject);
            m_messageUI = null;
        }

        Disconnect();
    }

    /// <summary>
    /// Advances the message queue by at most one message per frame. Once the front message's time
    /// is up, it is hidden and dequeued, and the next one is shown, which starts that message's own
    /// timer.
    /// </summary>
    private void Update()
    {
        if (m_messages.Count > 0)
        {
            var message = m_messages.Peek();
            if (message.HasElapsed)
            {
                if (m_onHideMessage != null)
                {
                    m_onHideMessage(message);
                }

                m_messages.Dequeue();

                if (m_messages.Count > 0)
                {
                    ShowMessage(m_messages.Peek());
                }
            }
        }
    }

    /// <summary>
    /// Runs two hashes side by side: characters at even indexes feed hash1 and odd indexes feed
    /// hash2. Each step computes h * 33, written (h &lt;&lt; 5) + h, xor the character, and the
    /// loop stops at the end or at a '\0'. Overflow wraps in the default unchecked context. For
    /// "a", hash1 = 5381 * 33 ^ 97 = 177604, the loop breaks before hash2 changes, and the result
    /// is 177604 + 5381 * 1566083941 wrapped to 32 bits.
    /// </summary>
    public static int GenerateHash(string a_str)
    {
        int hash1 = 5381;
        int hash2 = hash1;

        for (int i = 0; i < a_str.Length && a_str[i] != '\0'; i += 2)
        {
            hash1 = ((hash1 << 5) + hash1) ^ a_str[i];

            // Stops after the last character of an odd-length string, so hash2 never reads past
            // the end.
            if (i == a_str.Length - 1 || a_str[i + 1] == '\0')
            {
                break;
            }

            hash2 = ((hash2 << 5) + hash2) ^ a_str[i + 1];
        }

        return hash1 + (hash2 * 1566083941);
    }

    /// <summary>
    /// Numbers the options #1, #2 and so on in list order, posts the title and one line per option
    /// to chat, then stores the vote and notifies listeners. An empty list does nothing and leaves
    /// any earlier vote in place.
    /// </summary>
    public void StartAdventureVote(List<Card> a_cards)
    {
        var options = new List<VoteOption>(a_cards.Count);
        for (int i = 0; i < a_cards.Count; ++i)
        {
            var card = a_cards[i];
            int index = i + 1;
            var option = new VoteOption("#" + index, Card.LocaliseCard(card), card, null);
            options.Add(option);
        }

        if (options.Count > 0)
        {
            PostMessage(m_adventureVoteTitle.GetValue(StringLibrary));
            for (int i = 0; i < options.Count; ++i)
            {
                var option = options[i];
                PostMessage(option.Id + " : " + option.Name);
            }

            m_adventureVote = new Vote(options);

            if (m_onAdventureVoteStarted != null)
            {
                m_onAdventureVoteStarted(m_adventureVote);
            }
        }
    }

    public void StopAdventureVote()
    {
        if (m_adventureVote != null)
        {
            if (m_onAdventureVoteStopped != null)
            {
                m_onAdventureVoteStopped(m_adventureVote);
            }

            m_adventureVote = null;
        }
    }

    public void StartEncounterVote(List<PageOptionButton> a_encounterOptions)
    {
        var options = new List<VoteOption>(a_encounterOptions.Count);
        for (int i = 0; i < a_encounterOptions.Count; ++i)
        {
            var encounterOption = a_encounterOptions[i];
            int index = i + 1;
            var optionText = encounterOption.TextLabel.text;
            // Labels longer than 12 characters are cut to 9 plus "...", which keeps the result at
            // 12: "Open the old chest" becomes "Open the ...".
            if (optionText.Length > 12)
            {
                optionText = optionText.Substring(0, 9) + "...";
            }
            // The button itself is kept as Data, so callers can find the option again with
            // Get(object).
            var option = new VoteOption("#" + index, optionText, null, encounterOption);
            options.Add(option);
        }

        if (options.Count > 0)
        {
            PostMessage(m_encounterVoteTitle.GetValue(StringLibrary));
            for (int i = 0; i < options.Count; ++i)
            {
                var option = options[i];
                PostMessage(option.Id + " : " + option.Name);
            }

            m_encounterVote = new Vote(options);

            if (m_onEncounterVoteStarted != null)
            {
                m_onEncounterVoteStarted(m_encounterVote);
            }
        }
    }

    public void StopEncounterVote()
    {
        if (m_encounterVote != null)
        {
            if (m_onEncounterVoteStopped != null)
            {
                m_onEncounterVoteStopped(m_encounterVote);
            }

            m_encounterVote = null;
        }
    }

    public void StartChanceVote(List<Card> a_cards)
    {
        var options = new List<VoteOption>(a_cards.Count);
        for (int i = 0; i < a_cards.Count; ++i)
        {
            var card = a_cards[i];
            int index = i + 1;
            // Named by position, Card 1, Card 2 and so on, rather than by the card.
            var option = new VoteOption("#" + index, "Card " + index, card, null);
            options.Add(option);
        }

        if (options.Count > 0)
        {
            // The option list goes to chat after m_chanceVoteMessageDelay seconds, but the vote
            // accepts chat input straight away.
            Invoke("PostChanceVoteMessages", m_chanceVoteMessageDelay);

            m_chanceVote = new Vote(options);

            if (m_onChanceVoteStarted != null)
            {
                m_onChanceVoteStarted(m_chanceVote);
            }
        }
    }

    public void StopChanceVote()
    {
        if (m_chanceVote != null)
        {
            if (m_onChanceVoteStopped != null)
            {
                m_onChanceVoteStopped(m_chanceVote);
            }

            m_chanceVote = null;
            // Cancelling the pending post keeps a stopped vote's options out of chat.
            // PostChanceVoteMessages also checks for a null vote.
            CancelInvoke("PostChanceVoteMessages");
        }
    }

    public void StartGiftVote(List<TwitchGiftHandler.Option> a_options)
    {
        var globalStrings = GlobalStrings.Instance;

        var options = new List<VoteOption>(a_options.Count);
        for (int i = 0; i < a_options.Count; ++i)
        {
            var giftOption = a_options[i];
            // Ids run #A, #B and so on from the option index. 'A' + i is an int, so it is
            // converted back to a char.
            char id = Convert.ToChar('A' + i);
            string name;
            // A nonzero amount is shown with its sign before the name, so amount 3 with name "x"
            // reads "+3x". A zero amount shows the name alone.
            if (giftOption.Amount != 0)
            {
                string sign = Mathf.Sign(giftOption.Amount) > 0.0f ? "+" : "-";
                name = sign + Mathf.Abs(giftOption.Amount) + giftOption.Name;
            }
            else
            {
                name = giftOption.Name;
            }

            var option = new VoteOption("#" + id, name, giftOption.Card, giftOption);
            options.Add(option);
        }

        if (options.Count > 0)
        {
            PostMessage(m_giftVoteTitle.GetValue(StringLibrary));
            for (int i = 0; i < options.Count; ++i)
            {
                var option = options[i];
                PostMessage(option.Id + " : " + option.Name);
            }

            m_giftVote = new Vote(options);

            if (m_onGiftVoteStarted != null)
            {
                m_onGiftVoteStarted(m_giftVote);
            }
        }
    }

    public void StopGiftVote()
    {
        if (m_giftVote != null)
        {
            if (m_onGiftVoteStopped != null)
            {
                m_onGiftVoteStopped(m_giftVote);
            }

            m_giftVote = null;
        }
    }

    /// <summary>
    /// Returns an empty string unless naming is on, the interval is positive and the pool has
    /// names. The counter advances only when those checks pass, so with interval 3 the 1st, 4th and
    /// 7th such calls pick a random pooled name and the others return empty.
    /// </summary>
    public string ChooseBossName()
    {
        if (!CanNameBosses)
        {
            return string.Empty;
        }

        int interval = m_bossNamingInterval;
        if (interval <= 0)
        {
            return string.Empty;
        }

        if (m_bossNamingPool.Count == 0)
        {
            return string.Empty;
        }

        if ((m_bossNamingIntervalIndex++ % interval) != 0)
        {
            return string.Empty;
        }

        int index = UnityEngine.Random.Range(0, m_bossNamingPool.Count);
        return m_bossNamingPool[index];
    }

    /// <summary>
    /// The login handshake starts here and finishes in Read. PASS and NICK go out now, the server's
    /// 001 reply triggers a tags capability request, the acknowledgement triggers JOIN, and the
    /// echo of that JOIN calls OnConnected. Missing credentials or a disabled setting lead to
    /// Disconnect instead. The TCP connect and TLS authentication run synchronously on the calling
    /// thread.
    /// </summary>
    public void Connect()
    {
        if (!IsEnabled || string.IsNullOrEmpty(m_username) || string.IsNullOrEmpty(m_oauth))
        {
            Disconnect();
            return;
        }

        try
        {
            CurrentConnectionState = ConnectionState.Connecting;

            m_client = new TcpClient();
            m_client.Connect("irc.chat.twitch.tv", 6697);
            if (!m_client.Connected)
            {
                Disconnect();
                return;
            }

            m_networkStream = m_client.GetStream();
            m_sslStream = new SslStream(m_networkStream);
            m_sslStream.AuthenticateAsClient("irc.chat.twitch.tv");
            m_input = new StreamReader(m_sslStream);
            m_output = new StreamWriter(m_sslStream);
            m_output.WriteLine("PASS " + m_oauth);
            m_output.WriteLine("NICK " + m_username);
            Flush();

            // Listen must be running before replies arrive. The handlers subscribe now, before the
            // state reaches Connected.
            m_listenCoroutine = StartCoroutine(Listen());

            m_dealHandler.Subscribe();
            m_giftHandler.Subscribe();
            m_actionHandler.Subscribe();

            // Unless OnConnected cancels it within m_connectionTimeOut seconds, OnTimeOut tears
            // the connection down.
            Invoke("OnTimeOut", m_connectionTimeOut);
        }
        catch (Exception e)
        {
            // Any failure in the socket, TLS or write setup is logged and leaves the manager
            // disconnected.
            Debug.LogError(e);
            Disconnect();
        }
    }

    /// <summary>
    /// Connect, Read, Listen and OnTimeOut all use this as their failure path. Each resource is
    /// checked for null before release, so repeated calls are harmless. The state is set first, so
    /// listeners see Disconnected before the streams close.
    /// </summary>
    public void Disconnect()
    {
        CurrentConnectionState = ConnectionState.Disconnected;

        m_client = null;

        if (m_output != null)
        {
            // A flush can throw once the socket is gone. The error is logged so the remaining
            // cleanup still runs.
            try
            {
                m_output.Flush();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            m_output.Dispose();
            m_output = null;
        }

        if (m_input != null)
        {
            m_input.Dispose();
            m_input = null;
        }

        // Clearing m_networkStream also ends the Listen loops, which test it; the coroutine is
        // stopped as well in case it is waiting between frames.
        if (m_networkStream != null)
        {
            m_networkStream.Dispose();
            m_networkStream = null;
        }

        if (m_listenCoroutine != null)
        {
            StopCoroutine(m_listenCoroutine);
            m_listenCoroutine = null;
        }

        // Chance and gift votes end with the connection; adventure and encounter votes are left to
        // their callers.
        StopChanceVote();
        StopGiftVote();

        m_dealHandler.Unsubscribe();
        m_giftHandler.Unsubscribe();
        m_actionHandler.Unsubscribe();

        CancelInvoke("OnTimeOut");
    }

    private void OnConnected()
    {
        // Only a Connecting state is promoted, so a duplicate JOIN echo after connecting changes
        // nothing.
        if (CurrentConnectionState == ConnectionState.Connecting)
        {
            CurrentConnectionState = ConnectionState.Connected;
            CancelInvoke("OnTimeOut");
        }
    }

    private void OnTimeOut()
    {
        Disconnect();
    }

    /// <summary>
    /// Called by name through Invoke from StartChanceVote.
    /// </summary>
    private void PostChanceVoteMessages()
    {
        if (m_chanceVote != null)
        {
            PostMessage(m_chanceVoteTitle.GetValue(StringLibrary));
            for (int i = 0; i < m_chanceVote.Options.Length; ++i)
            {
                var option = m_chanceVote.Options[i];
                PostMessage(option.Id + " : " + option.Name);
            }
        }
    }

    /// <summary>
    /// Parses one IRC line: an optional '@' tag block, then the prefix, command and parameters
    /// separated by single spaces. PING is answered with PONG and the same token; otherwise
    /// arguments[1] is the command. A line with fewer than two words after the tags is ignored.
    /// </summary>
    private void Read(string a_message)
    {
        Debug.Log("received message: " + a_message);

        var arguments = a_message.Split(' ');
        string tags = string.Empty;
        // Splitting off the tags keeps the prefix in arguments[0]. The tags are passed on to
        // HandleMessage for the display-name lookup.
        if (arguments[0].StartsWith("@"))
        {
            tags = arguments[0];
            var newArguments = new string[arguments.Length - 1];
            Array.Copy(arguments, 1, newArguments, 0, arguments.Length - 1);
            arguments = newArguments;
        }

        if (arguments.Length < 2)
        {
            return;
        }

        if (arguments[0] == "PING")
        {
            Write("PONG " + arguments[1]);
        }
        else
        {
            string command = arguments[1];
            switch (command)
            {
                // 001 is the welcome reply and arguments[2] is the nick the server accepted. If it
                // does not match m_username, the connection is dropped.
                case "001":
                    if (arguments.Length > 2 && arguments[2].ToLower() == m_username)
                    {
                        Write("CAP REQ :twitch.tv/tags");
                    }
                    else
                    {
                        Disconnect();
                    }
                    break;
                case "CAP":
                    if (arguments.Last() == ":twitch.tv/tags")
                    {
                        Write("JOIN #" + m_username);
                    }
                    break;
                case "PRIVMSG":
                    {
                        var user = arguments[0];
                        // The prefix looks like ":viewer!viewer@host", so the text between ':' and
                        // '!' is the nick, here "viewer".
                        user = user.Substring(1, user.IndexOf('!') - 1);
                        // Words from index 3 on are the message body, joined back together. The
                        // first word keeps its leading ':', which HandleMessage relies on.
                        HandleMessage(user, string.Join(" ", arguments, 3, arguments.Length - 3), tags);
                        break;
                    }
                case "JOIN":
                    {
                        var user = arguments[0];
                        user = user.Substring(1, user.IndexOf('!') - 1).ToLower();
                        if (user == m_username)
                        {
                            OnConnected();
                        }
                        break;
                    }
                case "NOTICE":
                    // A notice whose target is "*" ends the connection.
                    if (arguments[2] == "*")
                    {
                        Disconnect();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Each line is flushed at once, so commands reach the server in order without waiting for a
    /// buffer to fill.
    /// </summary>
    private void Write(string a_message)
    {
        m_output.WriteLine(a_message);
        Flush();
    }

    private void Flush()
    {
        // Flush errors are logged rather than thrown, so a broken stream does not interrupt the
        // caller.
        try
        {
            m_output.Flush();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Sends chat text to the joined channel, which is the user's own.
    /// </summary>
    private void PostMessage(string a_message)
    {
        Write("PRIVMSG #" + m_username + " :" + a_message);
    }

    /// <summary>
    /// a_message still starts with the IRC ':', so index 1 is the first character the user typed.
    /// Text from authorised users is treated as control input and never as a vote, while text from
    /// other users that starts with '#' is read as a vote. After that, every sender except the
    /// channel account is offered to the boss naming pool.
    /// </summary>
    private void HandleMessage(string a_user, string a_message, string a_tags)
    {
        Debug.Log("handle message: " + a_user + " - " + a_message + "   " + a_tags);

        if (m_authorisedTwitchUsers.Contains(a_user))
        {
            // A ':' as the first typed character shows the rest on screen, and a '-' starts a
            // command. Remove(0, 2) drops the IRC ':' and that character.
            switch (a_message[1])
            {
                case ':':
                    // show message
                    a_message = a_message.Remove(0, 2);
                    ShowMessage(a_message);
                    break;
                case '-':
                    a_message = a_message.Remove(0, 2);
                    // Commands are matched by prefix in this order and the first match wins.
                    // "dealwithit" is therefore tested before "deal", which it starts with.
                    if (a_message.StartsWith("hello"))
                    {
                        Hello();
                    }
                    else if (TryQueueAction(a_message, "dealwithit", () => Dealer.TwitchShadesOn = !Dealer.TwitchShadesOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "inthemood", () => Dealer.TwitchEnvironmentOn = !Dealer.TwitchEnvironmentOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "gooddaysir", () => Dealer.TwitchTophatOn = !Dealer.TwitchTophatOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "spyvsspy", () => Dealer.TwitchTallHatOn = !Dealer.TwitchTallHatOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "yohoho", () => Dealer.TwitchTricornHatOn = !Dealer.TwitchTricornHatOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "loxley", () => Dealer.TwitchBycoketHatOn = !Dealer.TwitchBycoketHatOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "kingforaday", () => Dealer.TwitchCrownHatOn = !Dealer.TwitchCrownHatOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "stayinalive", () => Dealer.TwitchDiscoBallOn = !Dealer.TwitchDiscoBallOn))
                    {
                    }
                    else if (TryQueueAction(a_message, "facepalm", () => Dealer.TwitchFacepalm = true))
                    {
                    }
                    else if (TryQueueAction(a_message, "imwatchingu", () => Dealer.TwitchWatching = true))
                    {
                    }
                    else if (a_message.StartsWith("say"))
                    {
                        // Drops "say" and the space after it, leaving the number, as in "-say
                        // 12345".
                        a_message = a_message.Remove(0, 4);
                        Say(a_message);
                    }
                    else if (a_message.StartsWith("deal"))
                    {
                        a_message = a_message.Remove(0, 5);
                        Deal(a_message);
                    }
                    break;
            }
        }
        else if (a_message[1] == '#' && a_message.Length > 2)
        {
            // Keeps '#' and one character, uppercased: ":#2 go" gives "#2", ":#b" gives "#B" for
            // gift ids, and ":#12" gives "#1".
            a_message = a_message.Substring(1, 2).ToUpper();

            // The same choice is offered to every running vote, and each vote ignores ids it does
            // not have.
            if (m_adventureVote != null)
            {
                m_adventureVote.SetVote(a_user, a_message);
            }
            if (m_encounterVote != null)
            {
                m_encounterVote.SetVote(a_user, a_message);
            }
            if (m_chanceVote != null)
            {
                m_chanceVote.SetVote(a_user, a_message);
            }
            if (m_giftVote != null)
            {
                m_giftVote.SetVote(a_user, a_message);
            }
        }

        // The display-name tag value is read up to the next ';' or the end of the tags. The login
        // name is used when the tag is absent.
        if (a_user != m_username)
        {
            string displayName = a_user;
            if (!string.IsNullOrEmpty(a_tags))
            {
                const string startMarker = "display-name=";
                int startIndex = a_tags.IndexOf(startMarker);
                if (startIndex != -1)
                {
                    startIndex += startMarker.Length;

                    int endIndex = a_tags.IndexOf(';', startIndex);
                    if (endIndex == -1)
                    {
                        endIndex = a_tags.Length;
                    }

                    displayName = a_tags.Substring(startIndex, endIndex - startIndex);
                }
            }

            AddUserToBossNamingPool(displayName);
        }
    }

    /// <summary>
    /// Coroutine that, once per frame, pulls the bytes that have arrived, decodes them and
    /// dispatches complete lines.
    /// </summary>
    private IEnumerator Listen()
    {
        var buffer = new byte[4096];
        // Sized with GetMaxCharCount so one full buffer always decodes into it.
        var chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
        // One decoder serves the whole connection, so a multi-byte UTF-8 character split across
        // two reads is joined correctly.
        var decoder = Encoding.UTF8.GetDecoder();
        var pending = new StringBuilder();
        Task<int> read = null;

        while (m_networkStream != null)
        {
            // the encrypted stream is read in the background, as the data it holds can't be polled
            while (m_networkStream != null && (read ??= m_sslStream.ReadAsync(buffer, 0, buffer.Length)).IsCompleted)
            {
                int count = read.Result;
                read = null;
                // A read of 0 bytes means the stream ended, so the connection is closed.
                if (count <= 0)
                {
                    Disconnect();
                    yield break;
                }

                int charCount = decoder.GetChars(buffer, 0, count, chars, 0);
                pending.Append(chars, 0, charCount);
            }

            string text = pending.ToString();
            int start = 0;
            int newline;
            // Each '\n' ends a line, and a trailing '\r' is trimmed. The null check stops
            // dispatching once a line has caused Disconnect.
            while (m_networkStream != null && (newline = text.IndexOf('\n', start)) != -1)
            {
                Read(text.Substring(start, newline - start).TrimEnd('\r'));
                start = newline + 1;
            }
            // Unfinished text after the last newline stays in pending for the next frame.
            pending.Remove(0, start);

            yield return null;
        }
    }

    /// <summary>
    /// Queues the text. It is shown now only when the queue was empty; otherwise Update shows it
    /// after the messages ahead of it expire.
    /// </summary>
    private void ShowMessage(string a_message)
    {
        var message = new Message(a_message);
        m_messages.Enqueue(message);

        if (m_messages.Count == 1)
        {
            ShowMessage(message);
        }
    }

    /// <summary>
    /// Starts the message's timer, plays the appear effect and notifies listeners.
    /// </summary>
    private void ShowMessage(Message a_message)
    {
        a_message.Show();

        var uiManager = UIManager.Instance;
        if (uiManager)
        {
            uiManager.TriggerEffect(m_messageAppearEffectName);
        }

        if (m_onShowMessage != null)
        {
            m_onShowMessage(a_message);
        }
    }

    private void Hello()
    {
        Voice.Instance.PostTrigger(Voice.Trigger.Twitch);
    }

    /// <summary>
    /// Takes a decimal GenerateHash value and posts the voice clip whose lowercased asset path
    /// hashes to it. Non-numeric text or an unknown hash does nothing.
    /// </summary>
    private void Say(string a_message)
    {
        int hash;
        if (Int32.TryParse(a_message, out hash))
        {
            if (m_voiceClipTriggerPaths == null)
            {
                m_voiceClipTriggerPaths = new Dictionary<int, string>();

                // the clips may not have been loaded yet
                AssetBundleManager.Instance.LoadAssetBundle("voice", false);

                // The table is built from the bundle's asset names. If two paths share a hash, the
                // first is kept and the clash is logged.
                string bundlePath;
                var loadedBundle = AssetBundleManager.Instance.GetLoadedAssetBundle("voice", out bundlePath);
                var assetPaths = loadedBundle == null ? new string[0] : loadedBundle.m_AssetBundle.GetAllAssetNames();
                foreach (var clipPath in assetPaths)
                {
                    string lowerClipPath = clipPath.ToLower();
                    int clipHash = GenerateHash(lowerClipPath);
                    if (!m_voiceClipTriggerPaths.ContainsKey(clipHash))
                    {
                        m_voiceClipTriggerPaths.Add(clipHash, lowerClipPath);
                    }
                    else
                    {
                        Debug.LogError(lowerClipPath + " already exists in the dictionary " + m_voiceClipTriggerPaths[clipHash]);
                    }
                }
            }

            string trigger;
            if (m_voiceClipTriggerPaths.TryGetValue(hash, out trigger))
            {
                Voice.Instance.PostTrigger(Voice.Trigger.Twitch, trigger);
            }
        }
    }

    /// <summary>
    /// Works like Say but over card ids: "-deal 12345" looks up the id whose hash is 12345 and
    /// hands that card to the deal handler. A duplicate hash keeps the first id.
    /// </summary>
    private void Deal(string a_message)
    {
        int hash;
        if (Int32.TryParse(a_message, out hash))
        {
            if (m_cardIds == null)
            {
                m_cardIds = new Dictionary<int, string>();
                foreach (var card in AssetManager.Instance.Cards.Assets)
                {
                    int cardHash = GenerateHash(card.CardData.Id);
                    if (!m_cardIds.ContainsKey(cardHash))
                    {
                        m_cardIds.Add(cardHash, card.CardData.Id);
                    }
                    else
                    {
                        Debug.LogError(card.CardData.Id + " already exists in the dictionary " + m_cardIds[cardHash]);
                    }
                }
            }

            string cardId;
            if (m_cardIds.TryGetValue(hash, out cardId))
            {
                var card = AssetManager.Instance.Cards.GetById(cardId);
                if (card != null)
                {
                    m_dealHandler.Add(card);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when a_message starts with a_command. The text after the command and one
    /// separator is parsed as a delay in seconds. "facepalm 2.5" queues the action for 2.5 s, a
    /// missing or unparseable number means 0 and still goes through the action handler, and a
    /// negative number runs the action immediately in this call.
    /// </summary>
    bool TryQueueAction(string a_message, string a_command, Action a_action)
    {
        if (a_message.StartsWith(a_command))
        {
            // Mathf.Min keeps Remove within the string when the command has nothing after it.
            a_message = a_message.Remove(0, Mathf.Min(a_command.Length + 1, a_message.Length));

            float delay;
            if (!float.TryParse(a_message, out delay))
            {
                delay = 0.0f;
            }

            if (delay >= 0.0f)
            {
                m_actionHandler.Add(a_action, delay);
            }
            else
            {
                a_action();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Remove then Add moves a returning name to the end, so the pool holds the most recent
    /// distinct senders. When it exceeds m_bossNamingPoolSize, the oldest is dropped; with size 20,
    /// a 21st new name evicts the first.
    /// </summary>
    void AddUserToBossNamingPool(string a_user)
    {
        var bmFont = m_bossNamingValidateFont.bmFont;
        bool valid = a_user.Any(c => bmFont.GetGlyph(c) != null);
        if (valid)
        {
            m_bossNamingPool.Remove(a_user);
            m_bossNamingPool.Add(a_user);

            if (m_bossNamingPool.Count > m_bossNamingPoolSize)
            {
                m_bossNamingPool.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Looked up with GetComponent on every access.
    /// </summary>
    public StringLibrary StringLibrary
    {
        get { return GetComponent<StringLibrary>(); }
    }

    /// <summary>
    /// True between Awake and OnDestroy of the registered instance.
    /// </summary>
    public bool HasInstance
    {
        get { return m_instance != null; }
    }
}
