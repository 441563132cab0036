/*
 * Acts as an if/else node: it checks one condition task and runs either the true or the false
 * action task, and finishes when that child reports its result. A missing condition, or a missing
 * chosen branch, ends the action at once with the default result. For tooling, Keywords collects
 * keywords from the condition and both branches, looking one level into ConditionList and
 * ActionList containers. Tasks lists each child followed by its nested tasks.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Branch")]
public class BranchTask : ActionTask, IKeywordOwner, ITaskHolder
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public ConditionTask m_condition;
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public ActionTask m_trueAction;
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public ActionTask m_falseAction;

	public ConditionTask Condition
	{
		get { return m_condition; }
	}
	public ActionTask TrueAction
	{
		get { return m_trueAction; }
	}
	public ActionTask FalseAction
	{
		get { return m_falseAction; }
	}

	protected override string info
	{
		get 
		{
			// Null parts show placeholders, e.g. a null condition with only a true action set
			// reads "<no condition> ? X : <do nothing>".
			string condition = "<no condition>";
			if (m_condition != null)
			{
				condition = m_condition.summaryInfo;
			}

			string trueAction = "<do nothing>";
			if (m_trueAction != null)
			{
				trueAction = m_trueAction.summaryInfo;
			}

			string falseAction = "<do nothing>";
			if (m_falseAction != null)
			{
				falseAction = m_falseAction.summaryInfo;
			}

			return string.Format("{0} ? {1} : {2}", condition, trueAction, falseAction); 
		}
	}

	protected override void OnExecute()
	{
		if (m_condition != null)
		{
			// The condition is evaluated with this task's own agent and blackboards, so the child
			// sees the same context as the branch.
			if (m_condition.CheckCondition(agent, blackboard, nestedBlackboards))
			{
				if (m_trueAction != null)
				{
					// Passes the child's success flag on, so a failed branch also fails this task;
					// the child may finish later, so this task stays running until the callback
					// fires.
					m_trueAction.ExecuteAction(agent, blackboard, nestedBlackboards, (bool s) => { EndAction(s); });
				}
				else
				{
					EndAction();
				}
			}
			else
			{
				if (m_falseAction != null)
				{
					m_falseAction.ExecuteAction(agent, blackboard, nestedBlackboards, (bool s)=> { EndAction(s); });
				}
				else
				{
					EndAction();
				}
			}
		}
		else
		{
			// With no condition, neither branch runs.
			EndAction();
		}
	}

	public IEnumerable<Keyword> Keywords
	{
		get
		{
			if (m_condition != null)
			{
				// Each member of a ConditionList is checked on its own for keywords; the list
				// itself is not queried as a keyword owner.
				ConditionList conditions = m_condition as ConditionList;
				if (conditions != null)
				{
					foreach (ConditionTask c in conditions.conditions)
					{
						IKeywordOwner keywordOwner = c as IKeywordOwner;
						if (keywordOwner != null)
						{
							foreach (Keyword k in keywordOwner.Keywords)
							{
								yield return k;
							}
						}
					}
				}
				else
				{
					IKeywordOwner keywordOwner = m_condition as IKeywordOwner;
					if (keywordOwner != null)
					{
						foreach (Keyword k in keywordOwner.Keywords)
						{
							yield return k;
						}
					}
				}
			}
			// Keywords from both branches are yielded, whichever branch the condition would pick.
			if (m_trueAction != null)
			{
				ActionList actions = m_trueAction as ActionList;
				if (actions != null)
				{
					foreach (ActionTask c in actions.actions)
					{
						IKeywordOwner keywordOwner = c as IKeywordOwner;
						if (keywordOwner != null)
						{
							foreach (Keyword k in keywordOwner.Keywords)
							{
								yield return k;
							}
						}
					}
				}
				else
				{
					IKeywordOwner keywordOwner = m_trueAction as IKeywordOwner;
					if (keywordOwner != null)
					{
						foreach (Keyword k in keywordOwner.Keywords)
						{
							yield return k;
						}
					}
				}
			}
			if (m_falseAction != null)
			{
				ActionList actions = m_falseAction as ActionList;
				if (actions != null)
				{
					foreach (ActionTask c in actions.actions)
					{
						IKeywordOwner keywordOwner = c as IKeywordOwner;
						if (keywordOwner != null)
						{
							foreach (Keyword k in keywordOwner.Keywords)
							{
								yield return k;
							}
						}
					}
				}
				else
				{
					IKeywordOwner keywordOwner = m_falseAction as IKeywordOwner;
					if (keywordOwner != null)
					{
						foreach (Keyword k in keywordOwner.Keywords)
						{
							yield return k;
						}
					}
				}
			}
		}
	}

	public IEnumerable<Task> Tasks
	{
		get
		{
            if (m_condition != null)
            {
                // Each child is yielded before its own sub-tasks, so the order is condition, its
                // sub-tasks, true branch, its sub-tasks, false branch, its sub-tasks.
                yield return m_condition;
                foreach (Task t in Task.GetTasks(m_condition))
                {
                    yield return t;
                }
            }
            if (m_trueAction != null)
            {
                yield return m_trueAction;
                foreach (Task t in Task.GetTasks(m_trueAction))
                {
                    yield return t;
                }
            }
			if (m_falseAction != null)
			{
                yield return m_falseAction;
				foreach (Task t in Task.GetTasks(m_falseAction))
				{
					yield return t;
				}
			}
		}
	}
}
