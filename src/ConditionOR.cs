/// <summary>
/// Passes when any child passes, stopping at the first one, and an empty group also passes.
/// StimulusMode folds the children's modes pairwise through Stimulus.CombineModes, starting from
/// the first child.
/// </summary>
public class ConditionOR : ConditionGroup
{
    public override Stimulus.Mode StimulusMode
    {
        get
        {
            Condition[] conditions = Conditions;
            if (conditions.Length > 0)
            {
                Stimulus.Mode result = conditions[0].StimulusMode;
                for (int i = 1; i < conditions.Length; ++i)
                {
                    Condition condition = conditions[i];
                    result = Stimulus.CombineModes(result, condition.StimulusMode);
                }

                return result;
            }

            return Stimulus.Mode.None;
        }
    }
    
    public override bool Check()
    {
        Condition[] conditions = Conditions;

        if (conditions.Length == 0)
        {
            // An empty OR passes, so an unconfigured group never blocks.
            return true;
        }
        
        bool result = false;
        
        foreach (Condition condition in conditions)
        {
            result |= condition.Check();
            if (result)
            {
                return true;
            }
        }

        return result;
    }
}
