/*
 * Shows a deck-builder mode's status badge: its title, its card count against the limit, and
 * ready, not-ready, locked or unlocked markers. The badge is placed along a row by the mode's
 * position among its active sibling tabs. It subscribes to the mode's OnDisplay in Awake, shows or
 * hides through its Transition, and refreshes on enable or when shown while already active.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckBuilderModeStatus : MonoBehaviour
{
    [SerializeField]
    private DeckBuilderMode m_deckBuilderMode;

    [SerializeField]
    private Transform m_pivot;

    [SerializeField]
    private UILabel m_title;

    [SerializeField]
    private UILabel m_counter;

    [SerializeField]
    private UILabel m_total;

    [SerializeField]
    private UITable m_counterTable;

    [SerializeField]
    private GameObject m_ready;

    [SerializeField]
    private GameObject m_notReady;

    [SerializeField]
    private GameObject m_locked;

    [SerializeField]
    private GameObject m_unlocked;

    [SerializeField]
    private float m_offset = 10f;

    private void Awake()
    {
        m_deckBuilderMode.OnDisplay += OnModeDisplay;

        Transition xition = GetComponent<Transition>();
        xition.DeactivateOnHide = true;
    }

    private void OnEnable()
    {
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (Challenge.Instance != null)
        {
            Transform parent = m_deckBuilderMode.transform.parent;
            List<Transform> tabs = new List<Transform>();
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform tab = parent.GetChild(i);
                if (tab.gameObject.activeSelf)
                {
                    tabs.Add(tab);
                }
            }

            for (int i = 0; i < tabs.Count; ++i)
            {
                Transform tab = tabs[i];
                if (tab == m_deckBuilderMode.transform)
                {
                    // Centres the row of active tabs on zero and mirrors it. With 3 tabs, index 0
                    // gives x = -1 and a pivot x of +m_offset, while index 2 gives -m_offset.
                    float x = i - (tabs.Count - 1) * 0.5f;
                    Vector3 v = Vector3.zero;
                    v.x = x * -m_offset;
                    m_pivot.transform.localPosition = v;
                    break;
                }
            }

            bool locked = m_deckBuilderMode.Locked;
            bool ready = m_deckBuilderMode.IsReady;

            // A locked mode shows neither the ready marker nor the not-ready marker.
            m_ready.SetActive((locked ? false : ready));
            m_notReady.SetActive(!locked && !ready);

            UIUtils.SetLabelText(m_title, m_deckBuilderMode.Title, UIManager.StringLibrary);
            if (locked)
            {
                m_locked.SetActive(true);
                m_unlocked.SetActive(false);
            }
            else
            {
                m_counter.text = m_deckBuilderMode.Source.Count.ToString();
                m_total.text = m_deckBuilderMode.CardLimit.ToString();

                m_counterTable.Reposition();
                m_locked.SetActive(false);
                m_unlocked.SetActive(true);
            }
        }
    }

    private void OnModeDisplay(DeckBuilderMode a_mode, bool a_visible)
    {
        Transition xition = GetComponent<Transition>();
        if (a_visible)
        {
            // If the object was already active, OnEnable does not run again, so the UI is
            // refreshed here instead.
            bool active = xition.gameObject.activeSelf;
            xition.SetAutoShow();
            if (active)
            {
                RefreshUI();
            }
        }
        else
        {
            xition.SetAutoHide(false);
        }
    }
}
