/*
 * Spawns the necromancer templates at Start and completes once all of them are dead, reopening if
 * one is reanimated. Minions are spawned only on demand through SpawnMinions, at most once, and
 * never affect completion or Count, which is fixed at 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISpawnerNecromancer : AISpawner
{
    [SerializeField] private Template[] m_necromancers;
    [SerializeField] private Template[] m_minions;

    private List<AI> m_spawnedMinions;
    private List<AI> m_ai = new List<AI>();

    /// <summary>
    /// Fixed at 1 whatever the array lengths.
    /// </summary>
    public override int Count { get { return 1; } }
    public override IEnumerable<AI> AI { get { return m_ai; } }
    public override IEnumerable<Template> AllTemplates
    {
        get
        {
            foreach (var template in m_necromancers)
            {
                yield return template;
            }

            foreach (var template in m_minions)
            {
                yield return template;
            }
        }
    }

    private void Start()
    {
        for (int i = 0; i < m_necromancers.Length; ++i)
        {
            Template template = m_necromancers[i];
            AI ai = Spawn(template);
            Destroyable destroyable = ai.GetComponent<Destroyable>();
            destroyable.OnDestroyed += OnNecromancerAIDestroyed;
            // Reanimation is watched from the start, not only after a death.
            destroyable.OnReanimated += OnNecromancerAIReanimated;
            m_ai.Add(ai);
        }
    }

    public override void Preload()
    {
        base.Preload();

        Preload(m_necromancers);
        Preload(m_minions);
    }

    private void OnNecromancerAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnNecromancerAIDestroyed;
        // Removing before adding keeps exactly one reanimation subscription, since Start already
        // added one.
        a_destroyable.OnReanimated -= OnNecromancerAIReanimated;
        a_destroyable.OnReanimated += OnNecromancerAIReanimated;

        m_ai.Remove(a_destroyable.GetComponent<AI>());

        if (m_ai.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    private void OnNecromancerAIReanimated(Destroyable a_destroyable)
    {
        a_destroyable.OnDestroyed += OnNecromancerAIDestroyed;
        a_destroyable.OnReanimated -= OnNecromancerAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_ai.Add(ai);
        // Lets the spawner complete again after this necromancer's next death.
        IsComplete = false;
    }

    /// <summary>
    /// The first call spawns each minion template once; later calls return the same list without
    /// spawning again or removing dead entries.
    /// </summary>
    public List<AI> SpawnMinions()
    {
        if (m_spawnedMinions == null)
        {
            m_spawnedMinions = new List<AI>();
            for (int i = 0; i < m_minions.Length; ++i)
            {
                m_spawnedMinions.Add(Spawn(m_minions[i]));
            }
        }

        return m_spawnedMinions;
    }
}
