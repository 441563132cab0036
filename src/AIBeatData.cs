/*
 * Supplies per-faction beat time windows and the weighted starting beat curve. Awake copies the
 * per-faction windows into an int-keyed dictionary. GetBeatTime picks the Kallas window for Empire
 * while a Kallas fight is active, otherwise the faction's own window, or the default if it has
 * none. It then scales x by the faction multiplier's Min and y by its Max from AIManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIBeatData : MonoBehaviour
{
    private void Awake()
    {
        for (int i = 0; i < this.factionBeats.Length; i++)
        {
            // Add throws if a faction appears twice.
            this.m_factionBeatLookup.Add((int)this.factionBeats[i].faction, this.factionBeats[i].beat);
        }
    }

    public AIBeatCurve GetStartBeat()
    {
        return AIBeatCurve.GetBeat(this.startingCurves);
    }

    public Vector2 GetBeatTime(CreatureType a_faction)
    {
        Vector2 beatTime = this.beat;
        if (CombatEffectKallasFight.KallasFight > 0 && a_faction == CreatureType.Empire)
        {
            beatTime = this.kallasBeat;
        }
        else
        {
            Vector2 factionBeat;
            if (this.m_factionBeatLookup.TryGetValue((int)a_faction, out factionBeat))
            {
                beatTime = factionBeat;
            }
        }
        AIManager.BeatMultiplier factionBeatMultiplier = AIManager.Instance.GetFactionBeatMultiplier(a_faction);
        if (factionBeatMultiplier != null)
        {
            // Example: the default (1,6) with Min 2 and Max 3 becomes (2,18).
            beatTime.x *= (float)factionBeatMultiplier.Min;
            beatTime.y *= (float)factionBeatMultiplier.Max;
        }
        return beatTime;
    }

    public AIBeatData.FactionBeat[] factionBeats;

    public Vector2 beat = new Vector2(1f, 6f);

    public Vector2 kallasBeat = new Vector2(1f, 5f);

    public AIBeatData.AIBeatTransition[] startingCurves;

    private Dictionary<int, Vector2> m_factionBeatLookup = new Dictionary<int, Vector2>();

    [Serializable]
    public class FactionBeat
    {
        public CreatureType faction;

        public Vector2 beat;
    }

    [Serializable]
    public class AIBeatTransition
    {
        public AIBeatCurve curve;

        public float weight = 1f;
    }
}
