/*
 * Spawns every template once at Start and tracks each in a list. Complete fires when the last of
 * them is destroyed. Ghost and life drain minions are spawned on request at a given pose but never
 * join that list, so killing them never counts toward completion.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the wraith (its templates) and, when the wraith's action calls for them, its ghost and life drain
/// minions. Completes when the wraith is killed.
/// </summary>
public class AISpawnerWraith : AISpawner
{
    [SerializeField] private Template m_ghostMinion;
    [SerializeField] private Template m_lifeDrainMinion;

    private List<AI> m_ai = new List<AI>();

    public override IEnumerable<AI> AI { get { return m_ai; } }

    private void Start()
    {
        for (int i = 0; i < m_templates.Length; ++i)
        {
            AI ai = Spawn(m_templates[i]);
            ai.GetComponent<Destroyable>().OnDestroyed += OnWraithDestroyed;
            m_ai.Add(ai);
        }
    }

    public AI SpawnGhostMinion(Vector3 a_position, Quaternion a_rotation)
    {
        return SpawnMinion(m_ghostMinion, a_position, a_rotation);
    }

    public AI SpawnLifeDrainMinion(Vector3 a_position, Quaternion a_rotation)
    {
        return SpawnMinion(m_lifeDrainMinion, a_position, a_rotation);
    }

    private AI SpawnMinion(Template a_template, Vector3 a_position, Quaternion a_rotation)
    {
        // Returns null instead of spawning when the minion template or its reference is unset, so
        // callers must check the result.
        if (a_template == null || a_template.Ref == null)
            return null;

        return Spawn(a_template, false, a_position, a_rotation);
    }

    private void OnWraithDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnWraithDestroyed;
        m_ai.Remove(a_destroyable.GetComponent<AI>());

        // With two templates, the first death leaves a count of 1 and nothing happens; the second
        // empties the list, and Complete gets that wraith's object and the container passed with
        // its destruction.
        if (m_ai.Count == 0)
            Complete(a_destroyable.gameObject, a_container);
    }
}
