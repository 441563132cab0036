using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class StatCard<T> : StatCard
{
    public abstract IStat<T> Stat { get; }

    private const float ShowChangeInterval = 1.0f;

    public abstract int GetStatValue(IStat<T> a_stat);


    [SerializeField] private float m_statTextDelay = 0.7f;

    private List<Change> m_changes = new List<Change>();
    private float m_lastChangeTime = 0.0f;

    protected class Change
    {
        public float Time = 0.0f;
        public int Diff = 0;
        public string Text = null;
        public string Effect = null;
        public FloatingText.Category Category;
    }

    public override bool IsStatActive
    {
        get
        {
            return Stat.Active;
        }
    }

    public override void InitStat()
    {
        LastStatValue = GetStatValue(Stat);

        RefreshStatCard();
    }

    protected virtual void Update()
    {
        // Polls the stat every frame. Only a real change produces a diff, so a queued Change never
        // has a Diff of 0.
        int newValue = GetStatValue(Stat);
        if (LastStatValue != newValue)
        {
            int diff = newValue - LastStatValue;
            LastStatValue = newValue;
            // GetChange returns null without a card template. ShowStatUpdate then fires
            // OnStatUpdated at once instead of queueing anything.
            Change change = GetChange(diff);

            ShowStatUpdate(change);
        }

        ProcessChanges();
    }

    protected void ProcessChanges()
    {
        // Changes are shown oldest first, at most one per ShowChangeInterval (1 second).
        if (m_changes.Count > 0 && Time.time - m_lastChangeTime > ShowChangeInterval)
        {
            Change workItem = m_changes[0];
            m_changes.RemoveAt(0);
            ShowChange(workItem);
        }
    }

    public void RefreshStatCard()
    {
        ShowStatUpdate(null);
    }

    protected virtual void ShowStatUpdate(Change a_change)
    {
        if (a_change != null)
        {
            AddChange(a_change);
        }
        else
        {
            if (OnStatUpdated != null) OnStatUpdated(this);
        }
    }

    protected virtual Change GetChange(int a_diff)
    {
        if (CardTemplate == null)
            return null;

        Change change = new Change();
        change.Diff = a_diff;
        change.Effect = a_diff > 0 ? GetGainEffect(a_diff) : GetLoseEffect(a_diff);

        return change;
    }


    protected virtual string GetGainEffect(int a_diff)
    {
        return string.Empty;
    }

    protected virtual string GetLoseEffect(int a_diff)
    {
        return string.Empty;
    }


    private void AddChange(Change a_change)
    {
        a_change.Time = Game.RealTime;

        //This checks to see if there are any changes this frame which can be combined, such as multiple gains or losses (adding together the value)
        // When combining, it does not check the time difference, so it may potentially combine lots of changes together before ones processed values are displayed
        for (int i = m_changes.Count - 1; i >= 0; --i)
        {
            Change last = m_changes[i];
            // Only entries stamped with the same Game.RealTime can merge. For example, +2 and +3
            // in one frame become a single +5, while +2 and -1 stay separate.
            if (last.Time != a_change.Time)
                break;

            if ((last.Diff > 0 && a_change.Diff > 0) || (last.Diff < 0 && a_change.Diff < 0))
            {
                last.Diff += a_change.Diff;
                return;
            }
        }

        m_changes.Add(a_change);
    }

    // When the change is shown, the stats shown int value is updated.
    // This will cause this stat card to update its visuals (but will not perform visual effects).
    // This function will then trigger visual effects that we would want for this stat.
    private void ShowChange(Change a_change)
    {
        if (Fentera.EventManager.Silent)
        {
            if (OnStatUpdated != null)
            {
                OnStatUpdated(this);
            }
        }
        else
        {
            // In silent mode this timestamp is not updated, so queued changes drain one per frame
            // with no text or effects.
            m_lastChangeTime = Time.time;

            StartCoroutine(DisplayTextChange(a_change));
            if (!string.IsNullOrEmpty(a_change.Effect))
                TriggerEffect(a_change.Effect);

            if (CardTemplate != null)
                CardTemplate.TriggerAnimation(CardTemplate.Animation.Jump);
        }
    }

    private IEnumerator DisplayTextChange(Change a_change)
    {
        yield return new WaitForSeconds(m_statTextDelay);
        if (m_cardTemplate == null)
        {
            yield break;
        }

        Transform statTransform = m_cardTemplate.AnimatedProp.Model.FindAttachNode("stat").transform;
        Vector3 pos = statTransform.position;
        FloatingText text = FloatingTextManager.Instance.Create(a_change.Category, pos, false);

        if (text != null)
        {
            // Only positive diffs need the sign added. A diff of 3 shows "+3", and -2 shows "-2"
            // from ToString.
            string diffStr = a_change.Diff > 0 ? "+" : string.Empty;
            text.Text = a_change.Text + diffStr + a_change.Diff.ToString();

            // Both callbacks fire only after the text delay and only when a floating text was
            // created.
            if (OnStatChangeShown != null)
            {
                OnStatChangeShown(this);
            }
            if (OnStatUpdated != null)
            {
                OnStatUpdated(this);
            }
        }
    }
}
