/*
 * Spawns AI when triggered and fires follow-up Triggerables once every spawned AI is destroyed.
 * Trigger creates a spawner from the m_spawner template at this transform. OnAiSpawned records
 * each spawned Destroyable and listens for its destruction. OnDestroyed removes the entry and,
 * when none remain, triggers and disables the configured lists. A reanimated AI is added back and
 * watched again. Start preloads the spawner once an AssetBundleManager instance exists.
 */
namespace Fentera.Traps
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class TrapTriggerableSpawner : Triggerable
    {
        [SerializeField] private TeamType m_teamType = TeamType.Enemy;
        [SerializeField] private bool m_oneShot = true;
        [SerializeField] private AISpawner m_spawner;

        [SerializeField] private Triggerable[] m_onDestroyedTrigger;
        [SerializeField] private Triggerable[] m_onDestroyedDisable;


        /// <summary>
        /// Holds the spawned AI that are currently alive. The follow-up lists fire each time this
        /// count drops to zero.
        /// </summary>
        private List<Destroyable> m_aliveSpawnedDestroyables = new List<Destroyable>();
        private bool m_hasTriggered = false;


        // Triggerable interface.
        public override void Trigger()
        {
            if (!m_oneShot || (m_hasTriggered == false && m_oneShot))
            {
                if (m_spawner != null)
                {
                    Debug.Log("Triggerable spawner spawning AI: " + m_spawner.name);
                    // The newly created spawner, not the template, raises OnAISpawned.
                    AISpawner spawner = AISpawner.Create(m_spawner, null, m_teamType, transform, transform.position, transform.rotation);
                    spawner.OnAISpawned += OnAiSpawned;
                }
                m_hasTriggered = true;

                // Set on every accepted trigger, even when no spawner is assigned.
                CombatEffectReanimate.DisableReanimate = 1;
            }
        }

        private void OnAiSpawned(AI a_ai)
        {
            Destroyable destroyable = a_ai.GetComponent<Destroyable>();
            this.m_aliveSpawnedDestroyables.Add(destroyable);
            destroyable.OnDestroyed += this.OnDestroyed;
        }

        private void OnDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
        {
            // Swapping the subscriptions means each AI is watched for only one of destruction or
            // reanimation at a time.
            a_destroyable.OnDestroyed -= this.OnDestroyed;
            a_destroyable.OnReanimated += this.OnAIReanimated;

            m_aliveSpawnedDestroyables.Remove(a_destroyable);
            if (m_aliveSpawnedDestroyables.Count == 0)
            {
                Triggerable.TriggerTriggers(m_onDestroyedTrigger);
                Triggerable.DisableTriggers(m_onDestroyedDisable);
            }
        }

        private void OnAIReanimated(Destroyable a_destroyable)
        {
            a_destroyable.OnDestroyed += this.OnDestroyed;
            a_destroyable.OnReanimated -= this.OnAIReanimated;

            this.m_aliveSpawnedDestroyables.Add(a_destroyable);
        }

        // Triggerable interface.
        public override void Disable()
        {
        }


        private IEnumerator Start()
        {
            while (AssetBundleManager.Instance == null)
            {
                yield return null;
            }

            if (m_spawner != null)
            {
                m_spawner.Preload();
            }
        }
    }
}
