/*
 * Passes when the actor of the action containing this condition has a StimulusAntiBully as its
 * active stimulus. That stimulus must also name this same action.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Specific Action From StimulusAntiBully")]
public class ConditionStimulusAntiBully : Condition
{
    public override Stimulus.Mode StimulusMode
    {
        get { return Stimulus.Mode.Exclusive; }
    }

    public override bool Check()
    {
        Fentera.Action thisAction = BehaviourUtils.GetAction(this);
        if (object.ReferenceEquals(thisAction, null))
        {
            return false;
        }

        StimulusAntiBully stimulusAB = thisAction.Actor.ActiveStimulus as StimulusAntiBully;
        if (stimulusAB == null)
        {
            return false;
        }

        // Reference identity, so another instance of the same action type does not match.
        return object.ReferenceEquals(thisAction, stimulusAB.Action);
    }
}
