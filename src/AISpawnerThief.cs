using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns thieves one wave at a time, a template a wave: the next comes when the last is killed or escapes with
/// its loot. Completes when every wave is gone.
/// </summary>
public class AISpawnerThief : AISpawner
{
    [SerializeField] private float m_delay;

    private List<AI> m_ai = new List<AI>();
    private int m_nextTemplate;

    /// <summary>
    /// Called when a thief is killed.
    /// </summary>
    public Destroyable.DestroyDelegate OnDestroyed;

    /// <summary>
    /// Called when a thief escapes.
    /// </summary>
    public ThiefController.EscapeDelegate OnEscaped;

    public override IEnumerable<AI> AI { get { return m_ai; } }

    private void Start()
    {
        // Invoke finds the method by name, so renaming SpawnNextWave breaks the first wave without
        // a compile error.
        Invoke("SpawnNextWave", m_delay);
    }

    private void SpawnNextWave()
    {
        // With no templates left, or none at all, the spawner completes with no object or
        // container to pass on.
        if (m_nextTemplate >= m_templates.Length)
        {
            Complete(null, null);
            return;
        }

        AI ai = Spawn(m_templates[m_nextTemplate++]);
        m_ai.Add(ai);

        ai.GetComponent<Destroyable>().OnDestroyed += OnAIDestroyed;
        // Only thieves with a ThiefController can escape; the rest end their wave by being
        // destroyed.
        ThiefController thief = ai.GetComponent<ThiefController>();
        if (thief != null)
            thief.OnEscape += OnAIEscaped;
    }

    private void OnAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnAIDestroyed;
        m_ai.Remove(a_destroyable.GetComponent<AI>());

        if (OnDestroyed != null)
            OnDestroyed(a_destroyable, a_container);

        SpawnNextWave();
    }

    private void OnAIEscaped(ThiefController a_controller)
    {
        a_controller.OnEscape -= OnAIEscaped;
        // An escaped thief no longer reports destruction, so it cannot start a second wave or
        // count as killed.
        a_controller.GetComponent<Destroyable>().OnDestroyed -= OnAIDestroyed;
        m_ai.Remove(a_controller.GetComponent<AI>());

        if (OnEscaped != null)
            OnEscaped(a_controller);

        SpawnNextWave();
    }
}
