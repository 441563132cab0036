/*
 * Spawns a fixed set of lobbers and lets callers request gnomes up to a cap, recycling dead
 * gnomes. Start waits for the end of the first frame before spawning the lobbers. A gnome that
 * dies is held in a pending list with its death time; Update moves it to a reusable list once
 * m_deathDelayTime has passed, and SpawnGnome reanimates from that list before spawning a new one.
 * Complete fires when no lobber and no live gnome remains; pending and recyclable gnomes do not
 * hold it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISpawnerGoblinLobber : AISpawner
{
    [SerializeField] private Template[] m_lobbers;
    [SerializeField] private Template m_gnome;
    [SerializeField] private int m_gnomeCount;
    /// <summary>
    /// Seconds a dead gnome stays pending before SpawnGnome may recycle it.
    /// </summary>
    [SerializeField] private float m_deathDelayTime = 5.0f;

    private List<AI> m_spawnedLobbers = new List<AI>();
    private List<AI> m_spawnedGnomes = new List<AI>();
    /// <summary>
    /// Dead gnomes still inside the delay, each with the Time.time of its death.
    /// </summary>
    private List<PendingDeath> m_pendingGnomes = new List<PendingDeath>();
    /// <summary>
    /// Dead gnomes past the delay, reused first by SpawnGnome.
    /// </summary>
    private List<AI> m_destroyedGnomes = new List<AI>();

    /// <summary>
    /// Counts lobbers only; gnomes are not included.
    /// </summary>
    public override int Count { get { return m_lobbers.Length; } }
    public override IEnumerable<AI> AI { get { return m_spawnedLobbers; } }
    public List<AI> SpawnedLobbers { get { return m_spawnedLobbers; } }
    public List<AI> SpawnedGnomes { get { return m_spawnedGnomes; } }
    /// <summary>
    /// Recyclable gnomes do not count against the cap. Example: cap 3 with two alive and one
    /// pending gives 3 &lt; 3, false; once the pending one moves to the reusable list it is true
    /// again.
    /// </summary>
    public bool CanSpawnGnome { get { return m_spawnedGnomes.Count + m_pendingGnomes.Count < m_gnomeCount; } }
    /// <summary>
    /// Lists m_gnome once per allowed gnome, in place of the base templates.
    /// </summary>
    public override IEnumerable<Template> AllTemplates
    {
        get
        {
            foreach (var template in m_lobbers)
            {
                yield return template;
            }

            for (int i = 0; i < m_gnomeCount; ++i)
            {
                yield return m_gnome;
            }
        }
    }

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < m_lobbers.Length; ++i)
        {
            Template template = m_lobbers[i];
            AI ai = Spawn(template);
            Destroyable destroyable = ai.GetComponent<Destroyable>();
            destroyable.OnDestroyed += OnLobberAIDestroyed;
            m_spawnedLobbers.Add(ai);
        }
    }

    private void Update()
    {
        // Removing an entry steps i and length back so the next entry is not skipped. Example:
        // with a delay of 5, a gnome that died at t=10 moves on in the first frame after t=15.
        for (int i = 0, length = m_pendingGnomes.Count; i < length; ++i)
        {
            PendingDeath pendingDeath = m_pendingGnomes[i];
            if (Time.time - pendingDeath.Time > m_deathDelayTime)
            {
                m_pendingGnomes.RemoveAt(i);
                m_destroyedGnomes.Add(pendingDeath.AI);
                --i;
                --length;
            }
        }
    }

    public override void Preload()
    {
        base.Preload();

        Preload(m_lobbers);
        PreloadMultiple(m_gnome);
    }

    /// <summary>
    /// The cap from CanSpawnGnome is not checked here; callers decide whether to call.
    /// </summary>
    public AI SpawnGnome(Vector3 a_position, Quaternion a_rotation)
    {
        if (m_destroyedGnomes.Count > 0)
        {
            AI ai = m_destroyedGnomes[0];
            ai.transform.SetPositionAndRotation(a_position, a_rotation);
            Destroyable destroyable = ai.GetComponent<Destroyable>();
            // OnGnomeAIReanimated is what takes the gnome out of m_destroyedGnomes, so the
            // Contains check tells whether reanimation took effect; if it is still listed, a new
            // gnome is spawned below.
            destroyable.Reanimate(0.0f);

            if (!m_destroyedGnomes.Contains(ai))
            {
                return ai;
            }
        }

        {
            // A fresh gnome may still come from LevelPool, since skipPool is false.
            AI ai = Spawn(m_gnome, false, a_position, a_rotation);
            Destroyable destroyable = ai.GetComponent<Destroyable>();
            destroyable.OnDestroyed += OnGnomeAIDestroyed;
            m_spawnedGnomes.Add(ai);
            return ai;
        }
    }

    private void OnLobberAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnLobberAIDestroyed;
        m_spawnedLobbers.Remove(a_destroyable.GetComponent<AI>());

        if (m_spawnedLobbers.Count == 0 && m_spawnedGnomes.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    private void OnGnomeAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        a_destroyable.OnDestroyed -= OnGnomeAIDestroyed;
        // This reanimation subscription is what lets SpawnGnome's reuse path move the gnome back
        // to the live list.
        a_destroyable.OnReanimated += OnGnomeAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_spawnedGnomes.Remove(ai);
        m_pendingGnomes.Add(new PendingDeath() { AI = ai, Time = Time.time });

        if (m_spawnedLobbers.Count == 0 && m_spawnedGnomes.Count == 0)
        {
            Complete(a_destroyable.gameObject, a_container);
        }
    }

    private void OnGnomeAIReanimated(Destroyable a_destroyable)
    {
        a_destroyable.OnDestroyed += OnGnomeAIDestroyed;
        a_destroyable.OnReanimated -= OnGnomeAIReanimated;

        AI ai = a_destroyable.GetComponent<AI>();
        m_destroyedGnomes.Remove(ai);
        m_spawnedGnomes.Add(ai);

        // Walks backwards so RemoveAt does not shift unchecked entries, dropping any pending
        // record for a gnome that came back before its delay ran out.
        for (int i = m_pendingGnomes.Count - 1; i >= 0; --i)
        {
            if (m_pendingGnomes[i].AI == ai)
            {
                m_pendingGnomes.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Death record read by Update to decide when a gnome becomes reusable.
    /// </summary>
    private struct PendingDeath
    {
        public AI AI;
        public float Time;
    }
}
