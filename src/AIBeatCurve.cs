/*
 * Picks a beat curve by weighted random choice over a list of transitions. NextBeat applies this
 * to the curve's own transitionTo list, and AIBeatData uses the same method for its starting
 * curves.
 */
using System;
using UnityEngine;

public class AIBeatCurve : MonoBehaviour
{
    public AIBeatCurve NextBeat()
    {
        return AIBeatCurve.GetBeat(this.transitionTo);
    }

    public static AIBeatCurve GetBeat(AIBeatData.AIBeatTransition[] a_transitions)
    {
        float totalWeight = 0f;
        foreach (AIBeatData.AIBeatTransition aibeatTransition in a_transitions)
        {
            totalWeight += aibeatTransition.weight;
        }
        float roll = UnityEngine.Random.Range(0f, totalWeight);
        foreach (AIBeatData.AIBeatTransition aibeatTransition2 in a_transitions)
        {
            // Example: weights 1 and 3 give a roll in [0,4]; a roll of 2.5 drops to 1.5, then to
            // -1.5, so the second curve wins, about three times in four.
            roll -= aibeatTransition2.weight;
            if (roll <= 0f)
            {
                return aibeatTransition2.curve;
            }
        }
        // Catches a roll left just above zero by float rounding; an empty array throws here.
        return a_transitions[a_transitions.Length - 1].curve;
    }

    public AIBeatData.AIBeatTransition[] transitionTo;

    public float length = 4f;

    public AnimationCurve curve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
}
