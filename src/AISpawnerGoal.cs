/*
 * Spawns a wave that tops itself up toward a target head count for as long as at least one self AI
 * survives. Start spawns the self and initial templates once, then starts a coroutine that draws
 * from the base templates round-robin, after a delay and with an interval, until live regular plus
 * live initial AI reach m_goal. Each group has its own destroyed handler; deaths of regular AI
 * restart the coroutine while self AI remain, and Complete fires once the self, regular and
 * initial groups are all empty. Destruction of the Destroyable found by GetParent stops spawning
 * and removes the self AI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISpawnerGoal : AISpawner
{
    /// <summary>
    /// Spawned once at Start and counted toward m_goal, but never replaced when they die.
    /// </summary>
    [SerializeField] private Template[] m_initial;
    /// <summary>
    /// Spawned once at Start; the top-up loop only runs while at least one of these is alive.
    /// </summary>
    [SerializeField] private Template[] m_self;
    [SerializeField] private float m_delay;
    [SerializeField] private float m_interval;
    /// <summary>
    /// Target for live regular plus live initial AI, compared by the top-up loop.
    /// </summary>
    [SerializeField] private int m_goal;

    /// <summary>
    /// Next base template to spawn; wraps to 0 so templates repeat in order across restarts.
    /// </summary>
    private int m_currentIndex;
    /// <summary>
    /// True while the Spawn coroutine runs; death handlers check it so a second coroutine is not
    /// started.
    /// </summary>
    private bool m_isSpawning;
    private List<AI> m_ai = new List<AI>();
    private List<AI> m_deadAI = new List<AI>();
    private List<AI> m_initialAI = new List<AI>();
    private List<AI> m_deadInitialAI = new List<AI>();
    private List<AI> m_selfAI = new List<AI>();

    public override IEnumerable<AI> AI { get { return m_ai; } }
    public Template[] Initial { get { return m_initial; } }
    public Template[] Self { get { return m_self; } }
    /// <summary>
    /// Base templates first, then initial, then self.
    /// </summary>
    public override IEnumerable<Template> AllTemplates
    {
        get
        {
            foreach (var template in base.AllTemplates)
            {
                yield return template;
            }

            for (int i = 0, count = m_initial.Length; i < count; ++i)
            {
                yield return m_initial[i];
            }

            for (int i = 0, count = m_self.Length; i < count; ++i)
            {
                yield return m_self[i];
            }
        }
    }

    private void Start()
    {
        Destroyable destroyable = transform.GetParent<Destroyable>();
        if (destroyable != null)
        {
            destroyable.OnDestroyed += OnDestroyed;
        }

        // Self and initial AI exist before the coroutine starts, so its loop condition already
        // counts them.
        for (int i = 0; i < m_self.Length; ++i)
        {
            Template template = m_self[i];
            AI ai = Spawn(template);
            // Each spawned prefab needs a Destroyable, since the result is used without a null
            // check.
            Destroyable aiDestroyable = ai.GetComponent<Destroyable>();
            aiDestroyable.OnDestroyed += OnSelfAIDestroyed;
            m_selfAI.Add(ai);
        }

        for (int i = 0; i < m_initial.Length; ++i)
        {
            Template template = m_initial[i];
            AI ai = Spawn(template);
            Destroyable aiDestroyable = ai.GetComponent<Destroyable>();
            aiDestroyable.OnDestroyed += OnInitialAIDestroyed;
            m_initialAI.Add(ai);
        }

        StartCoroutine(Spawn());
    }

    public override void Preload()
    {
        base.Preload();

        Preload(m_initial);
        Preload(m_self);
    }

    public void Reset()
    {
        // Also stops showcase tracking started by ClaimShowcase on this component. m_isSpawning
        // stays true from the stopped coroutine, and the restarted one waits for the play state
        // and m_delay again.
        StopAllCoroutines();
        if (m_isSpawning)
        {
            StartCoroutine(Spawn());
        }
    }

    private void OnDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // The self AI are unsubscribed before being destroyed so OnSelfAIDestroyed does not run
        // for them; completion then follows only if no regular or initial AI is alive.
        StopAllCoroutines();

        for (int j = 0; j < m_selfAI.Count; ++j)
        {
            var aiDestroyable = m_selfAI[j].GetComponent<Destroyable>();
            aiDestroyable.OnDestroyed -= OnSelfAIDestroyed;
            Destroy(m_selfAI[j].gameObject);
        }

        m_selfAI.Clear();

        if (m_ai.Count == 0 && m_initialAI.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    private void OnAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // Swapping the subscription means a reanimation, not a second death, is what this AI
        // reports next.
        a_destroyable.OnDestroyed -= OnAIDestroyed;
        a_destroyable.OnReanimated += OnAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_ai.Remove(ai);
        m_deadAI.Add(ai);

        // With no self AI left nothing can replace the loss, so only completion is checked;
        // otherwise the top-up resumes. Example: goal 3, one of three regular AI dies while a self
        // AI lives and nothing is spawning, so the coroutine restarts and adds one after m_delay.
        if (m_selfAI.Count == 0)
        {
            if (m_ai.Count == 0 && m_initialAI.Count == 0)
            {
                Complete(a_destroyable.gameObject, a_container);
            }
        }
        else if (!m_isSpawning)
        {
            StartCoroutine(Spawn());
        }
    }

    private void OnAIReanimated(Destroyable a_destroyable)
    {
        a_destroyable.OnDestroyed += OnAIDestroyed;
        a_destroyable.OnReanimated -= OnAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_ai.Add(ai);
        m_deadAI.Remove(ai);
        // A reanimated unit reopens the wave, clearing the flag Complete may have set.
        IsComplete = false;
    }

    private void OnInitialAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnInitialAIDestroyed;
        a_destroyable.OnReanimated += OnInitialAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_initialAI.Remove(ai);
        m_deadInitialAI.Add(ai);

        // Losing initial AI can complete the wave but never restarts spawning.
        if (m_selfAI.Count == 0 && m_ai.Count == 0 && m_initialAI.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    private void OnInitialAIReanimated(Destroyable a_destroyable)
    {
        a_destroyable.OnDestroyed += OnInitialAIDestroyed;
        a_destroyable.OnReanimated -= OnInitialAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_initialAI.Add(ai);
        m_deadInitialAI.Remove(ai);
        IsComplete = false;
    }

    private void OnSelfAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // Self AI get no reanimation handler, so once removed they stay out of m_selfAI.
        a_destroyable.OnDestroyed -= OnSelfAIDestroyed;

        m_selfAI.Remove(a_destroyable.GetComponent<AI>());

        if (m_selfAI.Count == 0 && m_ai.Count == 0 && m_initialAI.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    private IEnumerator Spawn()
    {
        m_isSpawning = true;

        GameState_Level_Play gameStateLevelPlay = Game.Instance.ActiveGameState as GameState_Level_Play;

        // Polls each frame until the active state is GameState_Level_Play.
        while (gameStateLevelPlay == null)
        {
            gameStateLevelPlay = Game.Instance.ActiveGameState as GameState_Level_Play;
            yield return null;
        }

        yield return new WaitForSeconds(m_delay);

        // Example: goal 4 with one initial AI alive and no regular AI spawns three, with
        // m_interval between them, then stops. An empty m_templates never enters the loop.
        while (m_ai.Count + m_initialAI.Count < m_goal && m_currentIndex < m_templates.Length && m_selfAI.Count > 0)
        {
            Template template = m_templates[m_currentIndex++];
            AI ai = Spawn(template);
            Destroyable destroyable = ai.GetComponent<Destroyable>();
            destroyable.OnDestroyed += OnAIDestroyed;

            if (m_currentIndex >= m_templates.Length)
            {
                m_currentIndex = 0;
            }

            m_ai.Add(ai);

            // Breaks right after reaching the goal, so the last spawn is not followed by an
            // interval wait.
            if (m_ai.Count + m_initialAI.Count >= m_goal)
            {
                break;
            }

            yield return new WaitForSeconds(m_interval);
        }

        m_isSpawning = false;
    }
}
