/*
 * Queues actions with delays and plays them out when a map-focus event lets this listener trigger.
 * While enabled it is subscribed, and it reports itself triggerable only when entries are queued.
 * Trigger then runs a coroutine that executes each action, waits its duration, and finally reports
 * success through the callback.
 */
using Fentera;
using Action = System.Action;
using NodeCanvas.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TwitchActionHandler : MonoBehaviour, IEventListener
{
    private List<EventListener.EventBinding> m_eventBindings;
    [SerializeField] private float m_maximumDuration = 5f;

    private Queue<Entry> m_actionQueue = new Queue<Entry>();

    public GameObject GameObject
    {
        get { return this.gameObject; }
    }

    public List<EventListener.EventBinding> EventBindings
    {
        get
        {
            // Rebuilt lazily whenever the list is empty, and always holds a single binding for
            // SimpleEventOnMapFocus.
            if (m_eventBindings == null || m_eventBindings.Count == 0)
            {
                m_eventBindings = new List<EventListener.EventBinding>();
                m_eventBindings.Add(new EventListener.EventBinding(typeof(SimpleEventOnMapFocus)));
            }
            return m_eventBindings;
        }
    }

    public bool IsSilent(Agent a_agent)
    {
        return true;
    }

    private void OnEnable()
    {
        this.Subscribe();
    }

    private void OnDisable()
    {
        this.Unsubscribe();
    }

    public void Subscribe()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.Subscribe(this);
        }
    }

    public void Unsubscribe()
    {
        EventManager.Unsubscribe(this);
    }

    public bool CanTrigger(Agent a_agent)
    {
        return m_actionQueue.Count > 0;
    }

    public void Add(Action a_action, float a_duration)
    {
        // Example: with the default maximum of 5, a duration of 8 becomes 5 and a duration of -1
        // becomes 0.
        a_duration = Mathf.Clamp(a_duration, 0, m_maximumDuration);

        m_actionQueue.Enqueue(new Entry()
        {
            Action = a_action,
            Duration = a_duration
        });
    }

    public void Trigger(Agent a_agent, IEventTriggerContext a_context, Action<bool> a_callback)
    {
        StartCoroutine(DoTrigger(a_callback));
    }

    private IEnumerator DoTrigger(Action<bool> a_callback)
    {
        // The queue is checked again after each wait, so entries added while running are played in
        // the same pass. A null action still costs its wait.
        while (m_actionQueue.Count > 0)
        {
            Entry entry = m_actionQueue.Dequeue();

            if (entry.Action != null)
            {
                entry.Action();
            }

            yield return new WaitForSeconds(entry.Duration);
        }
        a_callback(true);
    }

    private class Entry
    {
        public Action Action;
        public float Duration;
    }
}
