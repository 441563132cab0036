/*
 * Runs a nested condition on each element of a blackboard list, making the element that
 * condition's agent, and passes when any or all elements succeed according to the mode. Tasks
 * exposes the nested condition and the tasks inside it.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("✫ Blackboard/Lists")]
[Description("Check if an element for the attached condition")]
public class ListCondition<T> : ConditionTask, ITaskHolder where T : class
{

    /// <summary>
    /// Must be a blackboard variable, not a fixed value.
    /// </summary>
    [RequiredField, BlackboardOnly]
    public BBParameter<List<T>> targetList;
    public Mode mode;
    public ConditionTask condition;

    public enum Mode { Any, All }

    protected override string info
    {
        get
        {
            if (targetList == null) { return "SELECT LIST"; }
            return string.Format("{0} {1}s in {2} fulfill condition:\n{3}", mode, typeof(T), targetList.name, condition == null ? string.Empty : condition.summaryInfo);
        }
    }

    //Check for individual elements based on mode
    protected override bool OnCheck()
    {
		// LINQ All and Any stop at the first element that decides the result; on an empty list,
		// All passes and Any fails.
		if (mode == Mode.All) {
			return targetList.value.All((obj) => condition.CheckCondition(Agent.Make(obj), blackboard, nestedBlackboards));
		} else if (mode == Mode.Any) {
			return targetList.value.Any((obj) => condition.CheckCondition(Agent.Make(obj), blackboard, nestedBlackboards));
		}
		return false;
    }

    public IEnumerable<Task> Tasks{
        get
        {
            if (condition != null){
                // Yields the nested condition first, then what Task.GetTasks finds inside it;
                // nothing when no condition is set.
                yield return condition;
                foreach (Task nt in Task.GetTasks(condition)){
                    yield return nt;
                }
            }
        }
    }
}
