/*
 * Initialises the credit lists once in Start with the profile's good-ending flag, which is 0 when
 * there is no profile or key data. On every later enable it re-anchors each list, resetting the
 * scroll view before and after. Each frame, every list updates its visibility against the clipping
 * panel.
 */
using InControl;
using UnityEngine;

public class Credits : MonoBehaviour
{
    [SerializeField]
    private CreditsList[] m_creditsLists;

    [SerializeField]
    private CreditsList m_ksCreditsPrefab;

    [SerializeField]
    private int m_ksListLimit;

    [SerializeField]
    private UIPanel m_clippingPanel;

    private bool m_initialised;

    private void Start()
    {
        int goodEndingFlag = 0;
        if (ProfileManager.Instance.Profile != null && ProfileManager.Instance.Profile.KeyData != null)
        {
            goodEndingFlag = ProfileManager.Instance.Profile.KeyData.GetInt("BossBattle_GoodEnding", 0);
        }

        foreach (CreditsList c in m_creditsLists)
        {
            c.Init(goodEndingFlag);
        }


        m_initialised = true;
    }

    private void OnEnable()
    {
        // Start has not run at the first enable, so this block runs only on enables after it.
        if (m_initialised)
        {
            // The view is reset both before and after re-anchoring, so it ends at its start
            // position for the updated layout.
            CreditsControls controls = GetComponent<CreditsControls>();
            if (controls != null)
            {
                controls.ResetScrollView();
            }

            foreach (CreditsList list in m_creditsLists)
            {
                list.RefreshAnchors();
            }

            if (controls != null)
            {
                controls.ResetScrollView();
            }
        }
    }

    private void Update()
    {
        foreach (CreditsList list in m_creditsLists)
        {
            list.UpdateVisibility(m_clippingPanel);
        }
    }
}
