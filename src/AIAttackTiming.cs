/*
 * Maps each faction to an attack cooldown range set in the inspector. Awake builds a dictionary
 * from the timings array so GetTiming can look entries up, and any faction without its own entry
 * receives the Empire entry.
 */
using System;
using System.Collections.Generic;
using Fentera;
using UnityEngine;

public class AIAttackTiming : MonoBehaviour
{
    private void Awake()
    {
        this.m_timingLookup = new Dictionary<CreatureType, AIAttackTiming.FactionBeatTiming>();
        foreach (AIAttackTiming.FactionBeatTiming factionBeatTiming in this.timings)
        {
            // Add throws if two entries share the same faction.
            this.m_timingLookup.Add(factionBeatTiming.faction, factionBeatTiming);
        }
    }

    public AIAttackTiming.FactionBeatTiming GetTiming(CreatureType a_faction)
    {
        AIAttackTiming.FactionBeatTiming result;
        if (this.m_timingLookup.TryGetValue(a_faction, out result))
        {
            return result;
        }
        // If Empire itself has no entry, this indexer throws KeyNotFoundException.
        return this.m_timingLookup[CreatureType.Empire];
    }

    private Dictionary<CreatureType, AIAttackTiming.FactionBeatTiming> m_timingLookup;

    public AIAttackTiming.FactionBeatTiming[] timings;

    [Serializable]
    public class FactionBeatTiming
    {
        public CreatureType faction;

        public IntRange numAttackCooldown;
    }
}
