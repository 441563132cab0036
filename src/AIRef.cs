/*
 * Describes one AI asset for spawning and showcasing: the bundle names of its AI prefab, an
 * optional intro showcase and an optional showcase theme, plus boss, health-bar and intro flags
 * and localized name and description. Loading happens in two phases. Preload starts the
 * asset-bundle operations, and the WaitForPreload coroutine drives them one after another and
 * stores each result in its PrefabLoad holder; only then do the Resolve methods return objects.
 * ClearPreload drops both the operations and the results. Showcase title and description switch by
 * flag between a fixed StringLink and a VariableString, both read through the LocalStringLibrary
 * on the same GameObject.
 */
using NodeCanvas.Framework;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIRef : MonoBehaviour, IStringLibraryOwner, IAsset, ISerializationCallbackReceiver, IShowcaseable, IValidatable
{
    [SerializeField, HideInInspector]
    private string m_assetId;
    [SerializeField, HideInInspector]
    private string m_assetGuid;
    [SerializeField, AssetBundleLink(typeof(AI), "ai_{0}", true)]
    private string m_ai;
    [SerializeField]
    private string m_id;
    [SerializeField]
    private StringLink m_name = new StringLink();
    [SerializeField]
    private bool m_boss;
    [SerializeField]
    private bool m_showBossOnce;
    [SerializeField]
    private bool m_showHealthBar;
    [SerializeField]
    private bool m_combineHealthBar;
    [SerializeField]
    private bool m_skipIntro;
    [SerializeField]
    private bool m_sharedShowcase;
    [SerializeField, AssetBundleLink(typeof(ShowCaseDefinition), "showcases", false)]
    private string m_intro;
    [SerializeField]
    private AIClassType m_class;
    [SerializeField, AssetBundleLink(typeof(EncounterMusicConfig), "shared_music", false)]
    private string m_combatMusic;
    [SerializeField]
    private CreatureRefLink m_creatureRefLink;
    [SerializeField, AssetBundleLink(typeof(ShowcaseTheme), "showcaseThemes", false)]
    private string m_showcaseTheme;
    /// <summary>
    /// Makes ShowcaseTitle return m_variableName instead of m_name.
    /// </summary>
    [SerializeField]
    private bool m_useVariableName;
    [SerializeField, IncludeParseVariables, HideInInspector]
    private VariableString m_variableName = new VariableString();
    [SerializeField]
    private StringLink m_showCaseDescription = new StringLink();
    [SerializeField]
    private bool m_useVariableDescription;
    [SerializeField, IncludeParseVariables, HideInInspector]
    private VariableString m_variableShowcaseDescription = new VariableString();
    [SerializeField]
    private bool m_assetVisible;
    /// <summary>
    /// StringLibrary caches this on the first successful lookup.
    /// </summary>
    private LocalStringLibrary m_stringLibrary;
    /// <summary>
    /// Each holder keeps its load operation and the resolved object until ClearPreload.
    /// </summary>
    private AIRef.PrefabLoad<AI> m_aiPrefabLoad = new AIRef.PrefabLoad<AI>();
    private AIRef.PrefabLoad<ShowCaseDefinition> m_introLoad = new AIRef.PrefabLoad<ShowCaseDefinition>();
    private AIRef.PrefabLoad<ShowcaseTheme> m_showcaseThemeLoad = new AIRef.PrefabLoad<ShowcaseTheme>();

    public string Id
    {
        get
        {
            return m_id;
        }
    }

    public StringLink Name
    {
        get
        {
            return m_name;
        }
    }

    public bool Boss
    {
        get
        {
            return m_boss;
        }
    }

    public bool ShowBossOnce
    {
        get
        {
            return m_showBossOnce;
        }
    }

    public bool ShowHealthBar
    {
        get
        {
            return m_showHealthBar;
        }
    }

    public bool CombineHealthBar
    {
        get
        {
            return m_combineHealthBar;
        }
    }

    public bool SkipIntro
    {
        get
        {
            return m_skipIntro;
        }
    }

    public bool SharedShowcase
    {
        get
        {
            return m_sharedShowcase;
        }
    }

    public AIClassType Class
    {
        get
        {
            return m_class;
        }
    }

    public string Music
    {
        get
        {
            return m_combatMusic;
        }
    }

    public VariableString VariableName
    {
        get
        {
            return m_variableName;
        }
    }

    public VariableString VariableDescription
    {
        get
        {
            return m_variableShowcaseDescription;
        }
    }

    public AIRef.PrefabLoad<AI> AIPrefabAsyncLoad
    {
        get
        {
            return m_aiPrefabLoad;
        }
    }

    public AIRef.PrefabLoad<ShowCaseDefinition> IntroAsyncLoad
    {
        get
        {
            return m_introLoad;
        }
    }

    public AIRef.PrefabLoad<ShowcaseTheme> ShowcaseThemeAsyncLoad
    {
        get
        {
            return m_showcaseThemeLoad;
        }
    }

    public CreatureRef CreatureRef
    {
        get
        {
            // Resolved on every read, with nothing cached.
            return m_creatureRefLink.Resolve();
        }
    }

    public void Preload()
    {
        StartPreload();
    }

    public void ClearPreload()
    {
        m_aiPrefabLoad.Clear();
        m_introLoad.Clear();
        m_showcaseThemeLoad.Clear();
    }

    /// <summary>
    /// Null until WaitForPreload has run to completion after Preload, and null again after
    /// ClearPreload.
    /// </summary>
    public AI ResolveAIPrefab()
    {
        return m_aiPrefabLoad.Prefab;
    }

    /// <summary>
    /// Also null whenever no intro name is set, whatever the load state.
    /// </summary>
    public ShowCaseDefinition ResolveIntro()
    {
        if (!string.IsNullOrEmpty(m_intro))
            return m_introLoad.Prefab;
        return null;
    }

    public ShowcaseTheme ResolveShowcaseTheme()
    {
        if (!string.IsNullOrEmpty(m_showcaseTheme))
            return ShowcaseThemeAsyncLoad.Prefab;
        return null;
    }

    /// <summary>
    /// All requested operations start here together. WaitForPreload calls MoveNext on these Async
    /// values, so Preload must come first.
    /// </summary>
    private void StartPreload()
    {
        AIPrefabAsyncLoad.Async = AssetBundleManager.Instance.LoadAssetAsync<GameObject>(m_ai);
        if (!string.IsNullOrEmpty(m_intro))
            IntroAsyncLoad.Async = AssetBundleManager.Instance.LoadAssetAsync<GameObject>(m_intro);
        if (string.IsNullOrEmpty(m_showcaseTheme))
            return;
        ShowcaseThemeAsyncLoad.Async = AssetBundleManager.Instance.LoadAssetAsync<ShowcaseTheme>(m_showcaseTheme);
    }

    /// <summary>
    /// Waits on each operation in turn, AI then intro then theme, yielding each step's Current so
    /// an enclosing coroutine can pass it on. AI and intro bundles load as GameObjects and their
    /// component is taken, so a prefab without that component stores null. The theme loads directly
    /// as a ShowcaseTheme.
    /// </summary>
    public IEnumerator WaitForPreload()
    {
        while (AIPrefabAsyncLoad.Async.MoveNext())
            yield return AIPrefabAsyncLoad.Async.Current;
        GameObject aiPrefab = AIPrefabAsyncLoad.Async.GetAsset<GameObject>();
        AIPrefabAsyncLoad.SetPrefab(aiPrefab.GetComponent<AI>());
        if (!string.IsNullOrEmpty(m_intro))
        {
            while (IntroAsyncLoad.Async.MoveNext())
                yield return IntroAsyncLoad.Async.Current;
            GameObject gameObject = IntroAsyncLoad.Async.GetAsset<GameObject>();
            IntroAsyncLoad.SetPrefab(gameObject.GetComponent<ShowCaseDefinition>());
        }
        if (string.IsNullOrEmpty(m_showcaseTheme))
            yield break;
        while (ShowcaseThemeAsyncLoad.Async.MoveNext())
            yield return ShowcaseThemeAsyncLoad.Async.Current;
        ShowcaseThemeAsyncLoad.SetPrefab(ShowcaseThemeAsyncLoad.Async.GetAsset<ShowcaseTheme>());
    }

    public StringLibrary StringLibrary
    {
        get
        {
            // A missing component leaves the field null, so the lookup repeats on the next read.
            if (m_stringLibrary == null)
                m_stringLibrary = GetComponent<LocalStringLibrary>();
            return m_stringLibrary;
        }
    }

    public string AssetId
    {
        get
        {
            return m_assetId;
        }
        set
        {
            m_assetId = value;
        }
    }

    public string AssetGuid
    {
        get
        {
            return m_assetGuid;
        }
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }

    public string ShowcaseId
    {
        get
        {
            return Id;
        }
    }

    public IStringLibraryReader ShowcaseTitle
    {
        get
        {
            if (m_useVariableName)
                return m_variableName;
            else
                return m_name;
        }
    }

    public StringLibrary ShowcaseTitleStringLibrary
    {
        get
        {
            return StringLibrary;
        }
    }

    public IStringLibraryReader ShowcaseDescription
    {
        get
        {
            if (m_useVariableDescription)
                return m_variableShowcaseDescription;
            else
                return m_showCaseDescription;
        }
    }

    public StringLibrary ShowcaseDescriptionStringLibrary
    {
        get
        {
            return StringLibrary;
        }
    }

    public ShowcaseTheme ShowcaseTheme
    {
        get
        {
            return ResolveShowcaseTheme();
        }
    }

    public IEnumerable<IValidatable> Validatables
    {
        get
        {
            return Enumerable.Empty<IValidatable>();
        }
    }

    /// <summary>
    /// Reports a failure only when the intro is not skipped and no LocalStringLibrary is found on
    /// this GameObject.
    /// </summary>
    public void Validate(Object a_context, System.Action<Object, string> a_failCallback)
    {
        if (SkipIntro || !(StringLibrary == null))
            return;
        string str = "AIRef has no reference to a StringLibrary";
        a_failCallback(this, str);
    }

    /// <summary>
    /// Base holder that lets loads of different asset types be handled alike; Clear nulls the load
    /// operation.
    /// </summary>
    public abstract class PrefabLoad
    {
        public AssetBundleLoadAssetOperation Async;

        public abstract void SetPrefab(Object a_object);

        protected PrefabLoad()
        {
        }

        public virtual void Clear()
        {
            Async = null;
        }
    }

    /// <summary>
    /// Typed holder. SetPrefab casts with as, so an object of another type stores null instead of
    /// throwing. Clear also resets the stored object.
    /// </summary>
    public class PrefabLoad<T> : AIRef.PrefabLoad where T : Object
    {
        private T m_prefab;

        public PrefabLoad()
        {
        }

        public T Prefab
        {
            get
            {
                return m_prefab;
            }
        }

        public override void SetPrefab(Object a_object)
        {
            m_prefab = a_object as T;
        }

        public override void Clear()
        {
            base.Clear();
            m_prefab = default(T);
        }
    }
}
