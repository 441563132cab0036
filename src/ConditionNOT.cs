/// <summary>
/// Negates a group: Check passes only when none of the children pass, and an empty group passes.
/// StimulusMode returns Mixed as soon as any child is Mixed; otherwise it returns Exclusive if any
/// child is Exclusive, and None otherwise.
/// </summary>
public class ConditionNOT : ConditionGroup
{
    public override Stimulus.Mode StimulusMode
    {
        get
        {
            Stimulus.Mode result = Stimulus.Mode.None;
            
            foreach (Condition condition in Conditions)
            {
                switch (condition.StimulusMode)
                {
                    case Stimulus.Mode.Exclusive:
                        result = Stimulus.Mode.Exclusive;
                        break;
                    case Stimulus.Mode.Mixed:
                        return Stimulus.Mode.Mixed;
                    default:
                        break;
                }
            }

            return result;
        }
    }

    public override bool Check()
    {
        Condition[] conditions = Conditions;
        
        if (conditions.Length == 0)
        {
            return true;
        }
        
        bool result = true;
        
        foreach (Condition condition in conditions)
        {
            // The loop stops at the first child that passes. For children [false, true, X], X is
            // never evaluated.
            result &= (condition.Check() == false);
            if (result == false)
            {
                break;
            }
        }

        return result;
    }
}
