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
        float num = 0f;
        foreach (AIBeatData.AIBeatTransition aibeatTransition in a_transitions)
        {
            num += aibeatTransition.weight;
        }
        float num2 = UnityEngine.Random.Range(0f, num);
        foreach (AIBeatData.AIBeatTransition aibeatTransition2 in a_transitions)
        {
            num2 -= aibeatTransition2.weight;
            if (num2 <= 0f)
            {
                return aibeatTransition2.curve;
            }
        }
        return a_transitions[a_transitions.Length - 1].curve;
    }

    public AIBeatData.AIBeatTransition[] transitionTo;

    public float length = 4f;

    public AnimationCurve curve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
}
