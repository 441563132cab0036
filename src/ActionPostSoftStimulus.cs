/*
 * Posts a named soft stimulus with a time offset to the actor behind the target chosen by
 * ActionPostStimulus, at most once per run.
 */
#pragma warning disable 108
using Fentera;
using UnityEngine;

public class ActionPostSoftStimulus : ActionPostStimulus
{
    [SerializeField]
    private string m_softStimulus;
    [SerializeField]
    private float m_softStimulusTimeOffset;

    protected override void PostStimulus()
    {
        if (!StimulusPosted)
        {
            // Raising the flag makes the base class complete on this same Process call.
            StimulusPosted = true;

            Actor otherActor = StimulusTarget.Controller.GetComponent<Actor>();
            otherActor.PostSoftStimulus(m_softStimulus, m_softStimulusTimeOffset);
        }
    }
}
