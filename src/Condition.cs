/*
 * Abstract base for tree conditions. Subclasses implement Check and may override the cost and
 * stimulus mode. The owner is looked up from the parent transform in Start, so it is null before
 * Start.
 */
using UnityEngine;

[RequireComponent(typeof(ConditionRef))]
public abstract class Condition : MonoBehaviour
{
	private IConditionOwner m_owner;

	public virtual int CheckCost
	{
		get { return 1; }
	}

	public virtual Stimulus.Mode StimulusMode
	{
		get { return Stimulus.Mode.None; }
	}

	public IConditionOwner Owner
	{
		get { return m_owner; }
	}

	protected virtual void Start()
	{
		m_owner = ObjectUtils.GetParent<IConditionOwner>(transform.parent);
	}

	public abstract bool Check();
}
