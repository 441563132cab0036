/*
 * Spawns each base template once after m_delay, spacing them by m_interval, and completes when no
 * spawned AI is alive, reopening if one is reanimated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISpawnerSimple : AISpawner
{
    [SerializeField] private float m_delay;
    [SerializeField] private float m_interval;

    private List<AI> m_ai = new List<AI>();
    private List<AI> m_deadAI = new List<AI>();

    public override IEnumerable<AI> AI { get { return m_ai; } }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(m_delay);

        for (int i = 0; i < m_templates.Length; ++i)
        {
            Template template = m_templates[i];
            AI ai = Spawn(template);
            Destroyable destroyable = ai.GetComponent<Destroyable>();
            destroyable.OnDestroyed += OnAIDestroyed;
            m_ai.Add(ai);

            // A zero or negative interval spawns every template in one frame; a positive one also
            // waits after the last spawn.
            if (m_interval > 0.0f)
            {
                yield return new WaitForSeconds(m_interval);
            }
        }
    }

    private void OnAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnAIDestroyed;
        a_destroyable.OnReanimated += OnAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_ai.Remove(ai);
        m_deadAI.Add(ai);

        if (m_ai.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    /// <summary>
    /// Swaps the subscriptions back and clears IsComplete so a later death can complete the spawner
    /// again.
    /// </summary>
    private void OnAIReanimated(Destroyable a_destroyable)
    {
        a_destroyable.OnDestroyed += OnAIDestroyed;
        a_destroyable.OnReanimated -= OnAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_ai.Add(ai);
        m_deadAI.Remove(ai);
        IsComplete = false;
    }
}
