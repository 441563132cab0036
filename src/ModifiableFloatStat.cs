/*
 * Stores a ModifiableFloat, with base, offset and multiplier parts, as the stat value. Callers can
 * change a single part as well as the whole value. SetOffset and SetMultiplier turn a target into
 * a delta from the current part and wrap it in a FloatStatModification. They pass it through the
 * abstract TriggerFloatEvent, whose callback applies it, fires increase or decrease events,
 * reports the change in the final value and destroys the component. Whole-value writes go through
 * the Value setter, which keeps offset and multiplier and solves for the base.
 */
using NodeCanvas.Framework;
using System;
using UnityEngine;

public abstract class ModifiableFloatStat : Stat<ModifiableFloat>, IModifiableFloatStat, IModifiableIntStat, IStat<float>, IStat<int>
{
    /// <summary>
    /// Wraps one SetOffset call so a sequence can run it; Begin starts the change, and the sequence
    /// continues when the stat finishes it.
    /// </summary>
    public class SetOffsetSequencable : ISequencable
    {
        ModifiableFloatStat m_stat;
        float m_value;
        IStatModSource m_source;

        public SetOffsetSequencable(ModifiableFloatStat a_stat, float a_value, IStatModSource a_source)
        {
            m_stat = a_stat;
            m_value = a_value;
            m_source = a_source;
        }

        public void Begin(Action a_callback)
        {
            // The Agent passed back by SetOffset is dropped because the sequence callback takes no
            // arguments.
            m_stat.SetOffset(m_value, (a) => { a_callback(); }, m_source);
        }

        public bool IsValid()
        {
            // Always valid, so the sequence never skips this step.
            return true;
        }
    }

    protected override ModifiableFloat Value
    {
        get { return base.Value; }
        set
        {
            // After the first assignment the stored object is kept and only its base changes. The
            // incoming value is treated as the desired final value: base = value / multiplier -
            // offset. With multiplier 2 and offset 3, assigning 10 stores base 2.
            if(Value != null)
            {
                float baseValue = 1f;

                float mult = GetMultiplier();

                // A zero multiplier would divide by zero, so the base starts from 1 instead of
                // value / multiplier.
                if(mult != 0)
                {
                    baseValue = value / mult;
                }

                baseValue -= GetOffset();

                Value.BaseValue = baseValue;

                OnChanged();
            }
            else
            {
                // Only the first assignment, while nothing is stored yet, keeps the given object
                // itself.
                base.Value = value;
            }
        }
    }

    protected virtual void OnChanged()
    {

    }

    public float BaseValue
    {
        get
        {
            return Value.BaseValue;
        }
    }

    protected override ModifiableFloat GetDiff(ModifiableFloat a_in)
    {
        return a_in - Value;
    }
    protected override ChangeType GetChangeType(ModifiableFloat a_diff)
    {
        if ( a_diff > 0 )
        {
            return ChangeType.Increase;
        }
        else if ( a_diff < 0 )
        {
            return ChangeType.Decrease;
        }

        return ChangeType.None;
    }

    protected override StatModification<ModifiableFloat> CreateModification ( ModifiableFloat a_diff, IStatModSource a_source )
    {
        ModifiableFloatStatModification mod = gameObject.AddComponent<ModifiableFloatStatModification>();
        mod.Init(a_diff, a_source);
        return mod;
    }

    protected abstract void TriggerFloatEvent(StatModification<float> a_mod, System.Action<Agent> a_callback);

    /// <summary>
    /// Routes the Stat&lt;T&gt; apply step through the Value setter, so a full Set keeps the
    /// current offset and multiplier.
    /// </summary>
    protected override void SetValue(ModifiableFloat a_value)
    {
        Value = a_value;
    }

    // set offset
    void ApplyOffsetDiff(StatModification<float> a_mod, System.Action<Agent> a_callback)
    {
        // get the type of change it was
        ChangeType changeType = GetChangeType(a_mod.Diff);

        // call unique events
        switch (changeType)
        {
            // These events get the offset delta, while OnUpdated below gets the change in the
            // final value.
            case ChangeType.Increase: OnIncrease(a_mod, a_mod.Diff); break;
            case ChangeType.Decrease: OnDecrease(a_mod, a_mod.Diff); break;
        }

        // get the cached value
        float oldValue = Get();

        // apply change
        Value.AddOffset(a_mod.Diff);

        OnChanged();

        // determine the final diff (make sure the UI handles this correctly)
        float diff = Get() - oldValue;

        // trigger event
        if (OnUpdated != null)
        {
            OnUpdated(a_mod, diff);
        }

        if (OnStatUpdated != null)
        {
            OnStatUpdated(this, a_mod, diff);
        }

        // trigger callback
        if (a_callback != null)
        {
            a_callback(Agent.Make(a_mod.Source));
        }

        // no longer needed
        Destroy(a_mod);
    }
    // set multiplier (because the same method can't handle both)
    void ApplyMultiplierDiff(StatModification<float> a_mod, System.Action<Agent> a_callback)
    {
        // call unique events
        if ( a_mod.Diff > 0 )
        {
            OnIncrease(a_mod, a_mod.Diff);
        }
        else
        {
            OnDecrease(a_mod, a_mod.Diff);
        }

        // get the cached value
        float oldValue = Get();

        Value.AddMultiplier(a_mod.Diff);

        OnChanged();

        // determine the final diff (make sure the UI handles this correctly)
        float diff = Get() - oldValue;

        // trigger event
        if (OnUpdated != null)
        {
            OnUpdated(a_mod, diff);
        }

        if (OnStatUpdated != null)
        {
            OnStatUpdated(this, a_mod, diff);
        }

        // trigger callback
        if (a_callback != null)
        {
            a_callback(Agent.Make(a_mod.Source));
        }

        // no longer needed
        Destroy(a_mod);
    }

    // add offset (to be used by nodes)
    public void SetOffset(float a_value, System.Action<Agent> a_callback = null, IStatModSource a_source = null)
    {
        FloatStatModification mod = gameObject.AddComponent<FloatStatModification>();

        // The target becomes a delta: with offset 2, SetOffset(5) makes a +3 modification.
        float diff = a_value - GetOffset();

        mod.Init(diff, a_source);

        // TriggerFloatEvent must invoke the callback with an Agent whose Component is the
        // modification; until then nothing changes and the component stays alive.
        TriggerFloatEvent(mod, (m) =>
        {
            StatModification<float> agent = m.Component as StatModification<float>;

            ApplyOffsetDiff(agent, a_callback);
        });
    }
    public void SetMultiplier(float a_value, System.Action<Agent> a_callback, IStatModSource a_source)
    {
        FloatStatModification mod = gameObject.AddComponent<FloatStatModification>();

        // The target becomes a delta from the current multiplier, so 1.5 to 2 gives +0.5.
        float diff = a_value - GetMultiplier();

        mod.Init(diff, a_source);

        TriggerFloatEvent(mod, (m) =>
        {
            StatModification<float> agent = m.Component as StatModification<float>;

            ApplyMultiplierDiff(agent, a_callback);
        });
    }

    public override ModifiableFloat Get()
    {
        return Value;
    }
    public float GetOffset()
    {
        return Value.Offset;
    }
    public float GetMultiplier()
    {
        return Value.Multiplier;
    }

    //--

    public void SetOffset(int a_value, System.Action<Agent> a_callback, IStatModSource a_source)
    {
        SetOffset((float)a_value, a_callback, a_source);
    }

    public void SetMultiplier(int a_value, System.Action<Agent> a_callback, IStatModSource a_source)
    {
        SetMultiplier((float)a_value, a_callback, a_source);
    }

    int IModifiableIntStat.GetOffset()
    {
        // Truncates toward zero, so an offset of 1.8 reads as 1.
        return (int)GetOffset();
    }

    int IModifiableIntStat.GetMultiplier()
    {
        return (int)GetMultiplier();
    }

    public void Set(float a_value, System.Action<Agent> a_callback, IStatModSource a_source)
    {
        // This takes the usual Stat<T> path with its diff, mode check, queue and node events, not
        // the offset or multiplier path.
        base.Set((ModifiableFloat)a_value, a_callback, a_source);
    }

    float IStat<float>.Get ()
    {
        return base.Get ();
    }

    public void Set(int a_value, System.Action<Agent> a_callback, IStatModSource a_source)
    {
        base.Set((ModifiableFloat)(float)a_value, a_callback, a_source);
    }

    int IStat<int>.Get ()
    {
        // The value is read as a float first, then truncated toward zero.
        return (int)(float)base.Get();
    }
}
