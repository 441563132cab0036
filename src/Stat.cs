using NodeCanvas.Framework;
using ParadoxNotion;
using System.Collections.Generic;
using UnityEngine;

// This Class is the base for all stats.
// Stats are values that can be changed in scenes, and we need to do
// it in a consistent and managable way.
// Stats are used by everything from character health to weather changes.
public abstract class Stat<T> : MonoBehaviour, IStat<T>
{	
	// types of stat changes
	public enum ChangeType
	{
		None,
		Increase,
		Decrease,
	}

	// event delegates
	public delegate void DiffHandler(StatModification a_mod, T a_diff);
    public delegate void StatDiffHandler(Stat<T> a_stat, StatModification a_mod, T a_diff);

    /// <summary>
    /// This is static, so it fires for every Stat&lt;T&gt; with the same T, after the instance's
    /// OnUpdated.
    /// </summary>
    public static StatDiffHandler OnStatUpdated;

	// events
	public DiffHandler OnUpdated { get; set; }
	public DiffHandler OnQueueUpdated { get; set; }
	public DiffHandler OnIncreased { get; set; }
	public DiffHandler OnDecreased { get; set; }

    // data values
    private T m_value;
    protected virtual T Value
    {
        get { return m_value; }
        set { m_value = value; }
    }
    private StatMode m_mode;

	// what the stat is actually changed by - abstract should be used because this is dependent on the stat type
	protected abstract T GetDiff ( T a_in );
	protected abstract ChangeType GetChangeType ( T a_diff );

	protected abstract T GetFinalValue (T a_diff);

	protected abstract StatModification<T> CreateModification ( T a_diff, IStatModSource a_source );

	// node event triggers
	protected abstract void TriggerModifyEvent(StatModification<T> a_mod, System.Action<Agent> a_callback);
	protected abstract void TriggerModifiedEvent(StatModification<T> a_mod, System.Action<Agent> a_callback);
	protected abstract void TriggerSimpleEvent( StatModification<T> a_mod, System.Action<Agent> a_callback);

	// read-only getter
	public virtual bool Active
	{
		get { return true; }
	}

	// name of the stat's icon
	public virtual string IconName
	{
		get { return string.Empty; }
	}

	public void SetMode ( StatMode a_mode )
	{
		m_mode = a_mode;
	}

	public virtual T Get ()
	{
		return m_value;
	}

	void Set ( StatModification<T> a_mod, System.Action<Agent> a_callback )
	{
		TriggerModifyEvent(a_mod, (a) => 
		{
			// Continues with the modification carried by the Agent, not the captured a_mod.
			StatModification<T> mod = a.Component as StatModification<T>;

			ApplyDiff(mod, a_callback);
		});
	}

	public void Set(T a_value, System.Action<Agent> a_callback, IStatModSource a_source)
	{
		// The diff is taken against Value at call time, so diffs queued later do not see earlier
		// queued ones.
		StatModification<T> mod = CreateModification(GetDiff(a_value), a_source);

		// A mode other than Direct or Queue applies nothing.
		switch (m_mode)
		{
			case StatMode.Direct:
				Set(mod, a_callback);
				break;
			case StatMode.Queue:
				Queue(mod, a_callback);
				break;
		}
	}

	public void Set ( T a_value )
	{
		Set(a_value, null, null);
	}

	public void Init ( T a_value )
	{
		// Init writes the field directly: no modification is created, no events fire, and SetValue
		// is bypassed.
		m_value = a_value;
	}

	// queue version
	private Queue<StatModification<T>> m_modificationQueue = new Queue<StatModification<T>>();
	// add
	void Queue ( StatModification<T> a_mod, System.Action<Agent> a_callback )
	{
		m_modificationQueue.Enqueue(a_mod);

		// trigger event
		if ( OnQueueUpdated != null )
		{
			// Queue fires events and the callback at once, but Value is unchanged until
			// ApplyQueue.
			OnQueueUpdated(a_mod, a_mod.Diff);
		}

		// trigger callback
		if ( a_callback != null )
		{
			a_callback(Agent.Make(a_mod.Source));
		}
	}
	// apply
	public void ApplyQueue (System.Action a_callback)
	{
		// Modifications apply one at a time, each waiting for its node events to finish.
		// a_callback runs once the queue is empty, or at once if it is already empty.
		ApplyNextModification(a_callback);
	}
	//--
	void ApplyNextModification(System.Action a_callback)
	{
		if (m_modificationQueue.Count > 0)
		{
			StatModification<T> mod = m_modificationQueue.Dequeue();

			Set(mod, (a) => 
			{
				ApplyNextModification(a_callback);
			});
		}
		else if (a_callback != null)
		{
			a_callback();
		}
	}

	// apply change
	protected void ApplyDiff (StatModification<T> a_mod, System.Action<Agent> a_callback)
	{
		// get the type of change it was
		ChangeType changeType = GetChangeType(a_mod.Diff);

		// call unique events
		switch ( changeType )
		{
			// The increase and decrease events fire before the value changes and receive the
			// requested diff.
			case ChangeType.Increase: OnIncrease(a_mod, a_mod.Diff); break;
			case ChangeType.Decrease: OnDecrease(a_mod, a_mod.Diff); break;
		}

        // This is the value to be set. The diff below is measured against the value before
        // SetValue, so it is the change actually applied, which can differ from a_mod.Diff.
        T oldValue = GetFinalValue(a_mod.Diff);
        T diff = GetDiff(oldValue);

        // apply change
        SetValue(oldValue);

		// trigger event
		if ( OnUpdated != null )
		{
			OnUpdated(a_mod, diff);
		}

        if(OnStatUpdated != null)
        {
            OnStatUpdated(this, a_mod, diff);
        }

		// trigger node event - type
		TriggerModifiedEvent(a_mod, (c) => 
		{
			StatModification<T> mod = c.Component as StatModification<T>;

			ContinueModification(mod, a_callback);
		});
	}

	void ContinueModification (StatModification<T> a_mod, System.Action<Agent> a_callback)
	{
		// trigger node event - apply
		TriggerSimpleEvent(a_mod, (c) => 
		{
			StatModification<T> mod = c.Component as StatModification<T>;

			CompleteModification(mod, a_callback);
		});
	}

	void CompleteModification (StatModification<T> a_mod, System.Action<Agent> a_callback)
	{
		// trigger callback
		if ( a_callback != null )
		{
			a_callback(Agent.Make(a_mod.Source));
		}

		// no longer needed
		Destroy(a_mod);
	}

	protected virtual void SetValue ( T a_value )
	{
		m_value = a_value;
	}

	protected virtual void OnIncrease ( StatModification a_mod, T a_diff )
	{
		if ( OnIncreased != null )
		{
			OnIncreased(a_mod, a_diff);
		}
	}

	protected virtual void OnDecrease ( StatModification a_mod, T a_diff )
	{
		if ( OnDecreased != null )
		{
			OnDecreased(a_mod, a_diff);
		}
	}
}
