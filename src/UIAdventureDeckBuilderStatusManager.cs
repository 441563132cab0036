/*
 * Keeps one status panel shown to match the adventure deck builder's current mode. A trials mode
 * gets the trial panel, any other non-null mode gets the basic one, and a null mode hides
 * whichever is shown. Mode changes arrive through OnModeSet, and the mode is checked again
 * whenever the menu starts transitioning in. Start hides both panels, and m_current records the
 * one now shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAdventureDeckBuilderStatusManager : MonoBehaviour
{
    [SerializeField]
    Menu m_menu;

    [SerializeField]
    UIAdventureDeckBuilderStatusBasic m_basic;

    [SerializeField]
    UIAdventureDeckBuilderStatusTrial m_trial;


    IEnumerable<UIAdventureDeckBuilderStatus> Statuses
    {
        get
        {
            yield return m_basic;
            yield return m_trial;
        }
    }


    AdventureDeckBuilder m_deckBuilder;


    UIAdventureDeckBuilderStatus m_current;


    void Awake()
    {
        m_menu.OnTransitionStart += OnMenuTransitionStart;
    }


    void OnEnable()
    {
        // OnEnable can run many times, so the subscription is made only on the first call;
        // OnDestroy removes it.
        if (m_deckBuilder == null)
        {
            m_deckBuilder = UI3D.Instance.AdventureDeckBuilder;
            m_deckBuilder.OnModeSet += OnDeckBuilderModeSet;
        }
    }


    void Start()
    {
        foreach (UIAdventureDeckBuilderStatus status in Statuses)
        {
            status.Hide();
        }
    }


    void OnDestroy()
    {
        if (m_deckBuilder != null)
        {
            m_deckBuilder.OnModeSet -= OnDeckBuilderModeSet;
        }

        if (m_menu != null)
        {
            m_menu.OnTransitionStart -= OnMenuTransitionStart;
        }
    }


    void OnMenuTransitionStart(Menu a_menu, bool a_in)
    {
        if (a_in)
        {
            // Re-applies the current mode on a transition in, since mode changes may have happened
            // while the menu was hidden.
            OnDeckBuilderModeSet(m_deckBuilder.CurrentMode);
        }
    }


    void OnDeckBuilderModeSet(AdventureDeckBuilderMode a_mode)
    {
        UIAdventureDeckBuilderStatus status = GetStatus(a_mode);

        // Hide and Show run only when the panel changes; moving from one trials mode to another
        // keeps the trial panel and does not call Show with the new mode.
        if (m_current != status)
        {
            if (m_current != null)
            {
                m_current.Hide();
            }

            m_current = status;

            if (m_current != null)
            {
                m_current.Show(a_mode);
            }
        }
    }


    UIAdventureDeckBuilderStatus GetStatus(AdventureDeckBuilderMode a_mode)
    {
        if (a_mode != null)
        {
            if (a_mode is AdventureDeckBuilderModeTrials)
            {
                return m_trial;
            }
            else
            {
                return m_basic;
            }
        }
        else
        {
            return null;
        }
    }
}
