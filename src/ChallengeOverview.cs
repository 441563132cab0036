/*
 * When enabled, fills this panel from the running Challenge's card: the title is set through the
 * card's string library, the description is set directly, and the trait entries under the grid are
 * rebuilt with one TraitOverview per card trait. If no Challenge instance exists, the panel keeps
 * whatever it showed before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeOverview : MonoBehaviour
{
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UILabel m_description;
    [SerializeField]
    private TraitOverview m_traitOverviewPrefab;
    [SerializeField]
    private UIGrid m_traitGrid;

    private List<TraitOverview> m_traits = new List<TraitOverview>();

    private void OnEnable()
    {
        Challenge challengeInstance = Challenge.Instance;
        if (challengeInstance != null)
        {
            ChallengeCard cc = challengeInstance.ChallengeCard;
            UIUtils.SetLabelText(m_title, cc.Title, cc.StringLibrary);
            m_description.text = cc.Description;

            // Clear existing
            for (int i = 0; i < m_traits.Count; i++)
            {
                // DestroyImmediate removes the old entries at once, so the Reposition below lays
                // out an empty grid; m_traits is the only record of spawned entries, so it is
                // cleared right after.
                UnityEngine.Object.DestroyImmediate(m_traits[i].gameObject);
            }
            m_traits.Clear();
            m_traitGrid.Reposition();

            // Create fresh
            foreach (Card.CardTrait cardTrait in cc.CardTraits)
            {
                TraitOverview to = ObjectUtils.Instantiate(m_traitOverviewPrefab, m_traitGrid.transform);
                to.Set(cc, cardTrait.Trait);
                m_traits.Add(to);
            }
            m_traitGrid.Reposition();
        }
    }
}
