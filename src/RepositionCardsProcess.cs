/*
 * Runs a delayed card reposition. Once Delay seconds have passed since construction, Update calls
 * OnReposition and triggers the container effect named by GetContainerEffect. It returns true once
 * no MotionTarget in Targets is still incomplete. Complete only invokes Callback and does not
 * check Update's result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RepositionCardsProcess
{
    public class Data
    {
        public CardContainer Container;
        public float Delay;
        public Action<CardContainer> OnReposition;
        public Func<CardContainer, string> GetContainerEffect;
        public Action Callback;
    }

    private Data m_data;
    private float m_startTime = -1f;

    public List<MotionTarget> Targets = new List<MotionTarget>();

    public RepositionCardsProcess(Data a_data)
    {
        m_data = a_data;
        m_startTime = Time.time;
    }

    public bool Update()
    {
        // Setting m_startTime to -1 afterwards marks the delayed step as done, so it runs at most
        // once.
        if(m_startTime > -1f && Time.time - m_startTime >= m_data.Delay)
        {
            if (m_data.OnReposition != null)
                m_data.OnReposition(m_data.Container);

            if (m_data.GetContainerEffect != null)
            {
                string effect = m_data.GetContainerEffect(m_data.Container);
                // A null or empty effect name skips the trigger.
                if (string.IsNullOrEmpty(effect) == false)
                {
                    m_data.Container.TriggerEffect(effect);
                }
            }

            m_startTime = -1f;
        }

        for(int i = 0; i < Targets.Count; i++)
        {
            MotionTarget t = Targets[i];
            // Null targets are ignored. Targets are checked even while the delay is pending, so
            // with no unfinished targets Update returns true before OnReposition has run.
            if(t != null && !t.Completed)
            {
                return false;
            }
        }

        return true;
    }

    public void Complete()
    {
        if(m_data.Callback != null)
        {
            m_data.Callback();
        }
    }
}
