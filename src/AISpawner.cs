/*
 * Provides the shared machinery for spawner components that create AI units from serialized
 * templates, each pairing a Source transform with a resolvable AIRef. Create places a spawner
 * taken from LevelPool when one is available, otherwise instantiates it, then stamps the team and
 * card. Subclasses call Spawn per template, which likewise prefers the pool, initialises the AI
 * and its optional components, assigns the team and raises OnAISpawned. When a subclass judges its
 * wave finished it calls Complete, which sets IsComplete and raises OnAISpawnerCompleted.
 * ClaimShowcase starts a coroutine that keeps a darkening light under a template's Source on an
 * actor until the level-in state can proceed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses supply the AI property and decide when to call Complete; nothing in this base class
/// calls Complete on its own.
/// </summary>
public abstract class AISpawner : MonoBehaviour, IValidatable
{
    public delegate void OnAISpawnedHandler(AI a_ai);
    public delegate void OnAISpawnerCompletedHandler(AISpawner a_aiSpawner, GameObject a_finalObject, ICombatEffectContainer a_finalEffectContainer);

    [Serializable]
    public class Template : IValidatable
    {
        public Transform Source;
		[SerializeField] private AIRefLink m_refLink = new AIRefLink();

        /// <summary>
        /// Resolves through m_refLink on every read, so the result is not cached on the template.
        /// </summary>
        public AIRef Ref
        {
            get { return m_refLink.Resolve(); }
        }

		public IEnumerable<IValidatable> Validatables
		{
			get { yield return Ref; }
		}

		/// <summary>
		/// Checks both fields independently, so a template missing both reports two failures.
		/// </summary>
		public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
		{
			AIRef @ref = Ref;
			if (@ref == null)
			{
				string message = "AISpawner.Template is missing an AIRef";
				a_failCallback(a_context, message);
			}

			if (Source == null)
			{
				string message = "AISpawner.Template is missing a Source";
				a_failCallback(a_context, message);
			}
		}
    }

    [SerializeField] protected Template[] m_templates;

    public OnAISpawnerCompletedHandler OnAISpawnerCompleted;
    public OnAISpawnedHandler OnAISpawned;

    /// <summary>
    /// Set by Complete and through the IsComplete setter; subclasses set it back to false when a
    /// dead AI is reanimated.
    /// </summary>
    private bool m_complete;
    public bool IsComplete
    {
        get { return m_complete; }
        set { m_complete = value; }
    }

#region Team and Special AIRef
    private AIRef m_specialRef = null;
    public AIRef SpecialRef
    {
        get { return m_specialRef; }
        // Assigning a non-null ref turns HasShowcase on, but assigning null, as ClaimShowcase
        // does, leaves it on.
        set
        {
            m_specialRef = value;

            if (m_specialRef != null)
            {
                m_hasShowcase = true;
            }
        }
    }


    private bool m_hasShowcase;
    public bool HasShowcase
    {
        get { return m_hasShowcase; }
    }

    private TeamType m_team;
    public TeamType Team
    {
        get { return m_team; }
    }

    private SpawnerCard m_card;
    public SpawnerCard Card
    {
        get { return m_card; }
    }

    public bool Brimstone { get; set; }

    /// <summary>
    /// Defaults to the number of base templates; subclasses that spawn from other arrays override
    /// it.
    /// </summary>
    public virtual int Count
    {
        get { return m_templates.Length; }
    }

    public Template[] Templates
    {
        get { return m_templates; }
    }

#endregion

    public abstract IEnumerable<AI> AI { get; }
    public virtual IEnumerable<Template> AllTemplates { get { return m_templates; } }
    
    /// <summary>
    /// Team and card are written on both the pooled and the instantiated path, so a reused spawner
    /// always carries the values from this call.
    /// </summary>
    public static AISpawner Create(AISpawner a_prefab, SpawnerCard a_card, TeamType a_team, Transform a_parent, Vector3 a_position, Quaternion a_rotation)
    {
        AISpawner spawner = null;
        if (LevelPool.Instance != null)
        {
            spawner = LevelPool.Instance.Get(a_prefab);
            if (spawner != null)
            {
                // This path reads a_parent.gameObject, so a_parent must be non-null whenever the
                // pool returns a spawner.
                ObjectUtils.SetParent(spawner, a_parent);
                ObjectUtils.SetLayerRecursively(spawner.gameObject, LayerMask.NameToLayer("Default"), a_parent.gameObject.layer);

                spawner.transform.position = a_position;
                spawner.transform.rotation = a_rotation;
                spawner.gameObject.SetActive(true);
            }
        }

        // Reached when there is no pool or the pool returned null.
        if (spawner == null)
        {
            spawner = ObjectUtils.Instantiate(a_prefab, a_parent, a_position, a_rotation, true);
        }

        spawner.m_team = a_team;
        spawner.m_card = a_card;
        return spawner;
    }

    public virtual void Preload()
    {
        Preload(m_templates);
    }

    protected void Preload(Template[] a_templates)
    {
        foreach (var template in a_templates)
        {
            template.Ref.Preload();
        }
    }

    /// <summary>
    /// Same loop as Preload(Template[]), but params lets callers pass single templates, such as one
    /// serialized field.
    /// </summary>
    protected void PreloadMultiple(params Template[] a_templates)
    {
        foreach (Template template in a_templates)
        {
            template.Ref.Preload();
        }
    }

    protected void Complete(GameObject a_finalObject, ICombatEffectContainer a_finalEffectContainer)
    {
        // Set before the event fires, so handlers that read IsComplete already see true.
        m_complete = true;

        if (OnAISpawnerCompleted != null)
        {
            OnAISpawnerCompleted(this, a_finalObject, a_finalEffectContainer);
        }
    }

    protected AI Spawn(Template a_template, bool a_skipPool = false)
    {
        return Spawn(a_template, a_skipPool, a_template.Source.position, a_template.Source.rotation);
    }

    /// <summary>
    /// Passing a_skipPool as true forces a fresh Instantiate even when a pool exists.
    /// </summary>
    protected AI Spawn(Template a_template, bool a_skipPool, Vector3 a_position, Quaternion a_rotation)
    {
        AI prefab = a_template.Ref.ResolveAIPrefab();
        AI ai = null;

        if (LevelPool.Instance != null && !a_skipPool)
        {
            ai = LevelPool.Instance.Get(prefab);
            if (ai != null)
            {
                Transform aiTransform = ai.transform;
                // Pooled instances are detached from any parent; fresh ones from Instantiate are
                // created without a parent too.
                aiTransform.parent = null;
                aiTransform.SetPositionAndRotation(a_position, a_rotation);
                ai.gameObject.SetActive(true);
            }
        }

        if (ai == null)
        {
            ai = Instantiate(prefab, a_position, a_rotation);
        }
        // Init and OnSpawned run on pooled and fresh instances alike, binding the AI to this
        // template's ref and spawner before the optional components react.
        ai.Init(a_template.Ref, this);
        ai.OnSpawned();

        Companion companion = ai.GetComponent<Companion>();
        if (companion != null)
        {
            companion.OnSpawned();
        }

        Actor actor = ai.GetComponent<Actor>();
        if (actor != null)
        {
            actor.PostStimulus(new StimulusSpawn(null));
        }

        Targetable targetAble = ai.GetComponent<Targetable>();
        if (targetAble != null)
        {
            // The team comes from Create; a spawner that never went through Create leaves the
            // default TeamType.
            targetAble.InitialTeam = m_team;
        }

        if (OnAISpawned != null)
        {
            // Raised last, after every initialisation step above.
            OnAISpawned(ai);
        }

        return ai;
    }

    public void ClaimShowcase(AIRef a_aiRef, Transform a_actorTransform)
    {
        // The special ref is cleared even when no template matches and the method returns early.
        SpecialRef = null;

        Transform unitTransform = null;

        for (int i = 0; i < m_templates.Length; ++i)
        {
            // The first matching template wins; later templates with the same ref are ignored.
            if (m_templates[i].Ref == a_aiRef)
            {
                unitTransform = m_templates[i].Source;
                break;
            }
        }

        if (unitTransform == null)
        {
            return;
        }

        StartCoroutine(TransformTrackUnit(unitTransform, a_actorTransform));
    }

    /// <summary>
    /// a_transform is the template Source searched for the light; a_unit is the actor it follows.
    /// </summary>
    private IEnumerator TransformTrackUnit(Transform a_transform, Transform a_unit)
    {
        Fentera.PostProcess.WorldDarkenLight worldDarkenLight = a_transform.GetComponentInChildren<Fentera.PostProcess.WorldDarkenLight>();
        GameState_Level_In gameStateLevelIn = Game.Instance.ActiveGameState as GameState_Level_In;

        // Ends immediately unless the active state is GameState_Level_In and a WorldDarkenLight
        // exists under the Source.
        if (gameStateLevelIn == null || worldDarkenLight == null)
        {
            yield break;
        }

        while (!gameStateLevelIn.CanProceed)
        {
            // Updated every frame, so the light trails a moving actor until CanProceed becomes
            // true.
            worldDarkenLight.transform.position = a_unit.position;
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Yields null templates as they are; Validate below is what reports them.
    /// </summary>
    public IEnumerable<IValidatable> Validatables
    {
        get
        {
            for (int i = 0; i < Templates.Length; i++)
            {
                yield return Templates[i];
            }
        }
    }

    public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
    {
        // Only m_templates is checked here, through Templates; arrays added by subclasses are not
        // part of this loop.
        for (int i = 0; i < Templates.Length; i++)
        {
            Template template = Templates[i];
            if (template == null)
            {
                string message = "AISpawner has a null template";
                a_failCallback(a_context, message);
            }
        }
    }
}
