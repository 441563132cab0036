/*
 * Combines the card's keywords into one flag value and, when a list is bound, also appends each
 * keyword to that blackboard list.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store card's keywords.</summary>
[Category("✫ Blackboard/Card")]
public class PutKeywordsInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<Keyword> m_value = new BBParameter<Keyword>();

    [SerializeField, HideInInspector, RequiredField, BlackboardOnly]
    public BBParameter<List<Keyword>> m_bbField = new BBParameter<List<Keyword>>();

    protected override string info { get { return "Put " + ( OverrideAgent != null ? OverrideAgent.ToString() : "Card" ) + "'s keywords in " + ( m_bbField != null && m_bbField.value != null ? m_bbField.ToString() : "<b>?</b>" ); } }

    protected override void OnExecute()
    {
        // The combined value starts with Keyword.Gold set, and each of the card's keywords is
        // OR-ed onto it.
        Keyword keywords = Keyword.Gold;

        foreach (Keyword keyword in Card.Keywords)
        {
            keywords |= keyword;

            // The list is appended to, not cleared, so entries from earlier runs stay; a null list
            // is skipped.
            if (m_bbField.value != null)
                m_bbField.value.Add(keyword);
        }

        m_value.value = keywords;
        EndAction();
    }
}
