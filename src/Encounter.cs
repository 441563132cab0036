/*
 * Runs an encounter: a NodeCanvas graph owner whose EncounterTree behaviour is played for the card
 * that started it. Begin pushes the encounter onto the static EncounterStack, increments its
 * profile, dungeon and level visit counts, places token and shard bets, raises OnEncounterStart
 * and starts the graph. When the graph ends, End announcements may be shown, then the tree is
 * popped and CompleteEncounter pops the stack and calls back. A nested encounter pushes its tree
 * onto the parent's tree stack and takes over the parent's pending announcements. Page node events
 * go to the encounter at the top of the ParentEncounter chain, and the class also exposes its
 * graph's keywords, string libraries, card holders and task holders, and loads encounter prefabs
 * from asset bundles.
 */
using System;
using System.Linq;
using System.Collections;
using NodeCanvas.Framework;
using Fentera;
using Action = System.Action;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

[Serializable]
public class Encounter : GraphOwner<EncounterTree>, ISerializationCallbackReceiver, IStringLibraryOwner, ICardProcessorOwner, IKeywordOwner, IStringLibraryProxy, ICardHolderProxy, ICardTaskSystem, IValidatable, ITaskHolderProxy
{
    /// <summary>
    /// Async is set by StartPrefabLoad; Prefab is filled by WaitForPrefabLoad, or synchronously by
    /// ResolveEncounterPrefab if still empty.
    /// </summary>
    public class PrefabLoad
    {
        public Encounter Prefab;
        public AssetBundleLoadAssetOperation Async;
    }

    public delegate void EncounterDelegate(Encounter a_encounter);
    public delegate void PageDelegate(EncounterTree a_encounterTree, AnnouncementQueue a_announcementQueue, Page a_page);

    /// <summary>
    /// Running encounters with the innermost on top; Begin pushes, CompleteEncounter pops, and
    /// Instance peeks.
    /// </summary>
    public static Stack<Encounter> EncounterStack = new Stack<Encounter>();
    
    [SerializeField] 
    private string m_id = null;
    private Card m_card;
    private IEncounterSource m_source;
    private CardProcessor m_cardProcessor = new CardProcessor();
    private static Queue<EncounterCard> m_queuedEncounterCards = new Queue<EncounterCard>();
    
    private IPreloadScene m_preloadScene;
    private bool m_isStairCombatEncounter;

    private Page m_currentPage;
    
    /// <summary>
    /// Visit counts keyed by encounter id, held in static memory, unlike EncounterHistory, which
    /// lives in the player profile.
    /// </summary>
    private static Dictionary<string,int> m_dungeonEncounterHistory = new Dictionary<string, int>();
    private static Dictionary<string,int> m_levelEncounterHistory = new Dictionary<string, int>();

    private Shop m_shop;

    private Encounter m_parentEncounter;
    private Stack<EncounterTree> m_encounterTreeStack = new Stack<EncounterTree>();

    public string path;
    public string treePath;

    public override string DefaultPrefabDirectory
    {
        get { return "/Prefabs/Encounters"; }
    }

    public static Encounter Instance
    {
        // Null when no encounter is running.
        get { return (EncounterStack.Count > 0 ? EncounterStack.Peek() : null); }
    }

    public static Queue<EncounterCard> QueuedEncounterCards
    {
        get
        {
            return m_queuedEncounterCards;
        }
    }

    public static Dictionary<string,int> EncounterHistory
    {
        get
        {
            // Requires ProfileManager.Instance and a loaded profile on every access.
            return ProfileManager.Instance.Profile.EncounterHistory;
        }

    }

    public static Dictionary<string, int> DungeonEncounterHistory
    {
        get
        {
            return m_dungeonEncounterHistory;
        }
    }

    public static Dictionary<string, int> LevelEncounterHistory
    {
        get
        {
            return m_levelEncounterHistory;
        }
    }
    
    public static EncounterDelegate OnEncounterStart { get; set; }
    public static EncounterDelegate OnEncounterEnd { get; set; }
    
    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public EncounterCard EncounterCard
    {
        get { return Card as EncounterCard; }
    }

    public IEncounterSource Source
    {
        get { return m_source; }
    }

    /// <summary>
    /// Scans the whole graph for a CombatTask action node each call, whether or not that node ran.
    /// </summary>
    public bool HadCombat
    {
        get
        {
            List<ActionNode> list = graph.GetAllNodesOfType<ActionNode>();
            return list.Any((ActionNode a) => { return a.Action is CombatTask; });
        }
    }

    public bool IsStairCombatEncounter
    {
        get
        {
            return m_isStairCombatEncounter;
        }
        set
        {
            m_isStairCombatEncounter = value;
        }
    }

    public PageDelegate OnCurrentPageSet { get; set; }
    public EncounterDelegate OnRefresh { get; set; }

    public StringLibrary StringLibrary
    {
        get
        {
            // Looks the component up on each access; null when the object has none.
            return GetComponent<StringLibrary>();
        }
    }

    public Shop Shop
    {
        get
        {
            return m_shop;
        }
    }

    public Encounter ParentEncounter { get { return m_parentEncounter; } set { m_parentEncounter = value; } }

    /// <summary>
    /// Keyed by m_id through HistoryUtils; Begin increments this together with the dungeon and
    /// level counters.
    /// </summary>
    public int HistoryCount
    {
        get { return HistoryUtils.GetHistoryCount(EncounterHistory, m_id); }
        set { HistoryUtils.SetHistoryCount(EncounterHistory, m_id, value); }
    }

    public int DungeonHistoryCount
    {
        get { return HistoryUtils.GetHistoryCount(DungeonEncounterHistory, m_id); }
        set { HistoryUtils.SetHistoryCount(DungeonEncounterHistory, m_id, value); }
    }

    public int LevelHistoryCount
    {
        get { return HistoryUtils.GetHistoryCount(LevelEncounterHistory, m_id); }
        set { HistoryUtils.SetHistoryCount(LevelEncounterHistory, m_id, value); }
    }

    public Stack<EncounterTree> EncounterTreeStack { get { return m_encounterTreeStack; } }
    
    /// <summary>
    /// If the top tree's agent is another encounter, its current tree is used instead. Example: A's
    /// top tree belongs to B and B's stack holds T, so T is returned. A nested encounter started by
    /// RunAsNestedBehaviour has an empty stack of its own, so the parent's top tree is returned.
    /// </summary>
    public EncounterTree CurrentEncounterTree
    {
        get
        {
            if (m_encounterTreeStack.Count > 0)
            {
                EncounterTree tree = m_encounterTreeStack.Peek();
                Encounter otherEncounter = tree.agent.Object as Encounter;
                if (otherEncounter != null && otherEncounter != this)
                {
                    EncounterTree result = otherEncounter.CurrentEncounterTree;
                    if (result != null)
                    {
                        return result;
                    }
                }
                return tree;
            }
            return null;
        }
    }

    /// <summary>
    /// Yields enemy spawner cards first, then friendly ones; needs DeckManager.Instance.
    /// </summary>
    public static IEnumerable<SpawnerCard> CombatSpawnerCards
    {
        get
        {
            DeckManager deckManager = DeckManager.Instance;
            for (int i = 0; i < deckManager.EnemyContainer.Cards.Count; ++i)
            {
                SpawnerCard card = deckManager.EnemyContainer.Cards[i] as SpawnerCard;
                if (card != null)
                {
                    yield return card;
                }
            }
            for (int i = 0; i < deckManager.FriendlyContainer.Cards.Count; ++i)
            {
                SpawnerCard card = deckManager.FriendlyContainer.Cards[i] as SpawnerCard;
                if (card != null)
                {
                    yield return card;
                }
            }
        }
    }
    
    public bool IsTokenPossible
    {
        // Constant true, so Refresh's token bet depends only on its other conditions.
        get { return true; }
    }

    public List<EncounterCard> SequenceEncounterCards
    {
        get
        {
            List<EncounterCard> results = new List<EncounterCard>();
            return results;
        }
    }

    public string Summary
    {
        get
        {
            // Summary key of the first page found from the prime node; empty without a graph.
            if (graph != null)
            {
                return GetSummary(graph.primeNode);
            }
            return string.Empty;
        }
    }

    // ==================================================

    private void Update()
    {
        // Unity calls this each frame; the card processor is ticked here.
        m_cardProcessor.Update();
    }

    /// <summary>
    /// Order matters: the stack push and m_card assignment come before Refresh, which reads m_card,
    /// and before the graph starts, so Instance already returns this encounter.
    /// </summary>
    public void Begin(Card a_card, Action a_callback)
    {
        Debug.Log("Begin Encounter: " + gameObject.name);
    
        // Only the outermost encounter marks; CompleteEncounter clears once the stack is empty
        // again.
        if (EncounterStack.Count == 0)
        {
            SaveScum.Mark();
        }

        EncounterStack.Push(this);
        m_card = a_card;

        gameObject.AddComponent<DontDestroyOnLoad>();

        // Visit counts rise before the graph starts, so graph conditions on history already see
        // this visit.
        HistoryCount += 1;
        DungeonHistoryCount += 1;
        LevelHistoryCount += 1;

        Refresh();

        Analytics.CacheEncounter(this);
    
        OnEncounterStart(this);

        // m_source is null when the card does not implement IEncounterSource.
        RunBehaviour(a_card as IEncounterSource, ()=>
        { 
            CompleteEncounter(this, a_callback); 
        });
    }

    /// <summary>
    /// Page nodes are subscribed before the start. The tree is pushed before EnterPrimeNode so
    /// CurrentEncounterTree and DefaultAnnouncementsCollection already see it while the first node
    /// runs.
    /// </summary>
    public void RunBehaviour(IEncounterSource a_source, Action a_callback)
    {
        m_source = a_source;
        
        SubscribeToChoices(this, graph);

        StartBehaviour(() =>
        {
            OnEndBehaviour(this, null, a_callback);
        });

        m_encounterTreeStack.Push(behaviour);
        behaviour.EnterPrimeNode();
    }

    /// <summary>
    /// The nested graph shares the parent's source and card, and its tree goes onto the parent's
    /// stack, matching the pop in OnEndBehaviour.
    /// </summary>
    public void RunAsNestedBehaviour(Encounter a_parentEncounter, Action a_callback)
    {
        m_source = a_parentEncounter.Source;
        SubscribeToChoices(a_parentEncounter, graph);
        m_card = a_parentEncounter.Card;
        
        StartBehaviour(() =>
        {
            OnEndBehaviour(this, a_parentEncounter, a_callback);
        });
        
        a_parentEncounter.m_encounterTreeStack.Push(behaviour);
        // Moves pending announcements from the parent's own behaviour into the nested tree,
        // emptying the parent's queues.
        AnnouncementsCollection.Pass(a_parentEncounter.behaviour.Announcements, behaviour.Announcements);
        behaviour.EnterPrimeNode();
    }

    /// <summary>
    /// A nested end just pops the parent's stack. A top-level end shows End announcements only when
    /// this encounter is alone on EncounterStack.
    /// </summary>
    private void OnEndBehaviour(Encounter a_encounter, Encounter a_parentEncounter, Action a_callback)
    {
        if (a_parentEncounter != null)
        {
            RemoveBehaviour(a_parentEncounter, a_callback);
        }
        else
        {
            Encounter otherEncounter = null;

            // Example: with [outer, this] on the stack, Count is 2, so an inner encounter started
            // by Begin pops without End announcements.
            if (EncounterStack.Count == 1)
            {
                otherEncounter = EncounterStack.Peek();
            }

            if (otherEncounter != null && otherEncounter == a_encounter)
            {
                ShowEndAnnouncements(a_encounter, ()=>
                {
                    RemoveBehaviour(a_encounter, a_callback);
                });
            }
            else
            {
                RemoveBehaviour(a_encounter, a_callback);
            }
        }
    }

    /// <summary>
    /// For a nested encounter this is the parent, whose stack received the push.
    /// </summary>
    private void RemoveBehaviour(Encounter a_encounter, Action a_callback)
    {
        a_encounter.m_encounterTreeStack.Pop();
        if (a_callback != null)
        {
            a_callback();
        }
    }
    
    private void ShowEndAnnouncements(Encounter a_encounter, Action a_callback)
    {
        // Announcements are shown from the callback passed with the pre-end event.
        EventManager.Trigger<SimpleEventPreEndEncounterAnnouncements>(Agent.Make(a_encounter), (agent)=>
        {
            ShowEndAnnouncements_Show(a_encounter, a_callback);
        });
    }

    private void ShowEndAnnouncements_Show(Encounter a_encounter, Action a_callback)
    {
        //  announcements
        AnnouncementQueue announcementQueue = a_encounter.behaviour.Announcements.End;
        // Shown only while the player is alive and the End queue has entries; otherwise the flow
        // continues at once.
        if (Player.Instance.DeathType == PlayerDeathType.Alive && announcementQueue.Any)
        {
            Page page = new Page();
            // Any option index continues the end sequence.
            page.OnExecuteOption = (i) => { a_callback(); };
            OnCurrentPageSet(a_encounter.behaviour, announcementQueue, page);
        }
        else
        {
            a_callback();
        }
    }

    /// <summary>
    /// Runs after the tree is popped; listeners of OnEncounterEnd see the encounter still on
    /// EncounterStack, which is popped afterwards.
    /// </summary>
    private void CompleteEncounter(Encounter a_encounter, Action a_callback)
    {
        Debug.Log("Completed Encounter " + a_encounter.gameObject.name);
        Voice.Instance.PostTrigger(Voice.Trigger.EncounterComplete);

        if (OnEncounterEnd != null)
        {
            OnEncounterEnd(a_encounter);
        }

        EncounterStack.Pop();
        
        if (EncounterStack.Count == 0)
        {
            SaveScum.Clear();
        }

        if (a_callback != null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Handlers go to the outermost encounter so its OnCurrentPageSet sees pages from every nesting
    /// level. Calling this twice adds the handler twice, and removal needs the same encounter and
    /// graph.
    /// </summary>
    public static void SubscribeToChoices(Encounter a_encounter, NodeCanvas.Framework.Graph a_graph)
    {
        Encounter topEncounter = a_encounter;
        while (topEncounter.ParentEncounter != null)
        {
            topEncounter = topEncounter.ParentEncounter;
        }

        foreach (Node node in a_graph.allNodes)
        {
            PageNode pageNode = node as PageNode;
            if (pageNode != null)
            {
                pageNode.OnEntered += topEncounter.OnPageNodeEntered;
            }
        }
    }

    public static void UnsubscribeToChoices(Encounter a_encounter, NodeCanvas.Framework.Graph a_graph)
    {
        Encounter topEncounter = a_encounter;
        while (topEncounter.ParentEncounter != null)
        {
            topEncounter = topEncounter.ParentEncounter;
        }

        foreach (Node node in a_graph.allNodes)
        {
            PageNode pageNode = node as PageNode;
            if (pageNode != null)
            {
                pageNode.OnEntered -= topEncounter.OnPageNodeEntered;
            }
        }
    }

    private void OnPageNodeEntered(EncounterTree a_tree, PageNode a_node)
    {
        if (OnCurrentPageSet != null)
        {
            // The tree's Page queue is passed so its announcements appear with this page.
            OnCurrentPageSet(a_tree, a_tree.Announcements.Page, a_node.Page);
        }
    }

    /// <summary>
    /// Places a token bet when the card's token owner is not in play and the card allows betting,
    /// and a shard bet when a shard can be given. Then it notifies OnRefresh; m_card must already
    /// be set.
    /// </summary>
    private void Refresh()
    {
        TokenManager tokenManager = TokenManager.Instance;

        TokenOwner tokenOwner = m_card.TokenOwner;
        if (tokenOwner != null
            && !TokenOwner.IsInPlay(tokenOwner, ProfileManager.Instance.Profile)
            && IsTokenPossible
            && !m_card.DontBetToken)
        {
            tokenOwner.BuildTokenInstance();
            tokenManager.PlaceBet(Card);
        }
        
        ShardType shardType = m_card.ShardType;
        if (shardType != null
            && ShardManager.CanGiveShard(m_card, ProfileManager.Instance.Profile)
            && !m_card.DontBetToken)
        {
            ShardManager.Instance.PlaceBet(Card);
        }

        if (OnRefresh != null)
        {
            OnRefresh(this);
        }
    }

    /// <summary>
    /// Depth-first: a page node yields its summary key, a condition node tries each out connection
    /// in order and returns the first non-empty result, and any other node yields empty. Example: a
    /// condition whose first branch reaches an action node and whose second reaches a page with key
    /// K returns K.
    /// </summary>
    private string GetSummary(Node a_node)
    {
        {
            PageNode pageNode = a_node as PageNode;
            if (pageNode != null)
            {
                return pageNode.Page.SummaryKey;
            }
        }
        
        {
            ConditionNode condNode = a_node as ConditionNode;
            if (condNode != null)
            {
                foreach (var connection in condNode.outConnections)
                {
                    string result = GetSummary(connection.targetNode);
                    if (string.IsNullOrEmpty(result) == false)
                    {
                        return result;
                    }
                }
            }
        }
        
        return string.Empty;
    }

    public void CreateShop(Shop.ShopData a_shopData)
    {
        m_shop = new Shop(a_shopData);
    }
    
    public bool HasActionTask<T>() where T : ActionTask
    {
        List<ActionNode> list = graph.GetAllNodesOfType<ActionNode>();
        foreach (ActionNode node in list)
        {
            if (node.Action is T)
            {
                return true;
            }
        }
        return false;
    }
    
    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
    }

    public CardProcessor CardProcessor
    {
        get { return m_cardProcessor; }
    }

    /// <summary>
    /// Flattens keywords from every graph task that implements IKeywordOwner.
    /// </summary>
    public IEnumerable<Keyword> Keywords
    {
        get
        {
            foreach (var task in graph.Tasks)
            {
                IKeywordOwner keywordOwner = task as IKeywordOwner;
                if (keywordOwner != null)
                {
                    foreach (Keyword keyword in keywordOwner.Keywords)
                    {
                        yield return keyword;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prefers a node's live encounter instance over its prefab; nodes with neither are skipped.
    /// </summary>
    public IEnumerable<StringLibrary> ProxyStringLibraries 
    {
        get
        {
            List<EncounterNode> encounterNodes = graph.GetAllNodesOfType<EncounterNode>();
            for (int i = 0; i < encounterNodes.Count; ++i)
            {
                EncounterNode node = encounterNodes[i];
                if (node.EncounterInstance != null)
                {
                    yield return node.EncounterInstance.StringLibrary;
                }
                else if (node.EncounterPrefab != null)
                {
                    yield return node.EncounterPrefab.StringLibrary;
                }
            }
        }

    }

    /// <summary>
    /// The blackboard holder comes first, then each node that is itself a card holder.
    /// </summary>
    public IEnumerable<ICardHolder> GetCardHolders()
    {
        Blackboard blackboard = this.blackboard as Blackboard;
        if (blackboard != null)
        {
            yield return new BlackboardCardHolder(blackboard);
        }
        foreach (var node in graph.allNodes)
        {
            ICardHolder nodeHolder = node as ICardHolder;
            if (nodeHolder != null)
            {
                yield return nodeHolder;
            }
        }
    }

    public IEnumerable<ICardHolderProxy> GetCardHolderProxies()
    {
        yield break;
    }

    public IEnumerable<ITaskHolder> GetTaskHolders()
    {
        return graph.allNodes.OfType<ITaskHolder>();
    }

    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
    {
        return graph.allNodes.OfType<ITaskHolderProxy>();
    }
    
    public Card Card
    {
        get
        {
            return m_card;
        }
    }

    public IEnumerable<IValidatable> Validatables
    {
        get { return Enumerable.Empty<IValidatable>(); }
    }

    /// <summary>
    /// Calls Validate on every task of every task holder; the context and fail callback are not
    /// used.
    /// </summary>
    public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
    {
        foreach (ITaskHolder taskHolder in GetTaskHolders())
        {
            foreach (Task task in taskHolder.Tasks)
            {
                task.Validate();
            }
        }
    }

    /// <summary>
    /// An empty link gives null. Otherwise a missing prefab is loaded synchronously with a warning
    /// and cached in a_prefabLoad. a_context must be non-null on that path.
    /// </summary>
    public static Encounter ResolveEncounterPrefab(string a_assetBundleLink, PrefabLoad a_prefabLoad, UnityEngine.Object a_context)
    {
        if (string.IsNullOrEmpty(a_assetBundleLink))
        {
            return null;
        }
        if (a_prefabLoad.Prefab == null)
        {
            Debug.LogWarning(a_context.name + " is trying to resolve the encounter prefab at an unexpected time", a_context);

            GameObject encounterPrefabObject = AssetBundleManager.Instance.LoadAsset<GameObject>(a_assetBundleLink);
            a_prefabLoad.Prefab = encounterPrefabObject.GetComponent<Encounter>();
        }
        return a_prefabLoad.Prefab;
    }
    
    /// <summary>
    /// False when the asset bundle manager returned no operation.
    /// </summary>
    public static bool StartPrefabLoad(string a_assetBundleLink, PrefabLoad a_prefabLoad)
    {
        a_prefabLoad.Async = AssetBundleManager.Instance.LoadAssetAsync<GameObject>(a_assetBundleLink);
        return (a_prefabLoad.Async != null);
    }

    /// <summary>
    /// Drives the load by calling MoveNext and yields each Current, then takes the Encounter
    /// component. The callback runs even when no load was started.
    /// </summary>
    public static IEnumerator WaitForPrefabLoad(PrefabLoad a_prefabLoad, Action a_callback = null)
    {
        if (a_prefabLoad.Async != null)
        {
            while (a_prefabLoad.Async.MoveNext())
            {
                yield return a_prefabLoad.Async.Current;
            }
            GameObject encounterPrefabObject = a_prefabLoad.Async.GetAsset<GameObject>();
            a_prefabLoad.Prefab = encounterPrefabObject.GetComponent<Encounter>();
        }
        if (a_callback != null)
        {
            a_callback();
        }
    }
}
