/*
 * Forwards physics and input messages received on this collider's object to a list of subscriber
 * objects through SendMessage, using the same message names and arguments. Each category
 * (collision, trigger, click, select, hover, scroll) has its own serialized switch that turns
 * forwarding off for that category. Subscribe and Unsubscribe manage the list, and subscribers
 * receive messages in list order.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (Collider))]
public class ColliderProxy : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> m_subscribers = new List<GameObject>();

    [SerializeField]
    private bool m_collision = true;
    [SerializeField]
    private bool m_trigger = true;
    [SerializeField]
    private bool m_click = true;
    [SerializeField]
    private bool m_select = true;
    [SerializeField]
    private bool m_hover = true;
    [SerializeField]
    private bool m_scroll = true;

    public void Subscribe(GameObject a_go)
    {
        m_subscribers.Add(a_go);
    }

    public void Unsubscribe(GameObject a_go)
    {
        m_subscribers.Remove(a_go);
    }

    private void SendEvent(string a_eventName, object a_object = null)
    {
        for (int i = 0; i < m_subscribers.Count; i++)
        {
            GameObject subscriber = m_subscribers[i];
            // DontRequireReceiver means a subscriber with no matching method is skipped without an
            // error.
            subscriber.SendMessage(a_eventName, a_object, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnCollisionEnter(Collision a_collision)
    {
        if (m_collision)
        {
            SendEvent("OnCollisionEnter", a_collision);
        }
    }

    private void OnCollisionExit(Collision a_collision)
    {
        if (m_collision)
        {
            SendEvent("OnCollisionExit", a_collision);
        }
    }

    private void OnCollisionStay(Collision a_collision)
    {
        if (m_collision)
        {
            SendEvent("OnCollisionStay", a_collision);
        }
    }

    private void OnTriggerEnter(Collider a_collider)
    {
        if (m_trigger)
        {
            SendEvent("OnTriggerEnter", a_collider);
        }
    }

    private void OnTriggerExit(Collider a_collider)
    {
        if (m_trigger)
        {
            SendEvent("OnTriggerExit", a_collider);
        }
    }
    private void OnTriggerStay(Collider a_collider)
    {
        if (m_trigger)
        {
            SendEvent("OnTriggerStay", a_collider);
        }
    }

    /// <summary>
    /// OnClick has no argument, so subscribers receive the message with a null parameter.
    /// </summary>
    private void OnClick()
    {
        if (m_click)
        {
            SendEvent("OnClick");
        }
    }

    private void OnSelect(bool a_selected)
    {
        if (m_select)
        {
            SendEvent("OnSelect", a_selected);
        }
    }

    private void OnHover(bool a_hover)
    {
        if (m_hover)
        {
            SendEvent("OnHover", a_hover);
        }
    }

    private void OnScroll(float a_delta)
    {
        if (m_scroll)
        {
            SendEvent("OnScroll", a_delta);
        }
    }
}
