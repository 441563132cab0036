/*
 * Sorts a list of card links by a parallel list of integers, where the value at each index is the
 * key for the card at the same index. The sorted copy goes to a separate blackboard list, together
 * with its count and last index. Missing, empty or mismatched inputs end the task early and leave
 * the final list as it was.
 */
using System.Linq;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

using System;
using System.Collections.Generic;
using UnityEngine;

[Category("Sorting"), Name("Sort List By Int")]
public class SortListByIntTask : ActionTask
{

    public enum SortDirection
    {
        Ascending,
        Descending
    }

    [SerializeField, HideInInspector]
    public BBParameter<SortDirection> m_sortDirection;

    [SerializeField, HideInInspector]
    public BBParameter<int> m_finalListCount;

    [SerializeField, HideInInspector]
    public BBParameter<int> m_finalListMaxIndex;

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_sortList = new BBParameter<List<CardLink>>();

    [SerializeField, HideInInspector]
    public BBParameter<List<int>> m_sortValues = new BBParameter<List<int>>();

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_finalList = new BBParameter<List<CardLink>>();

    protected override void OnExecute()
    {
        // Reset before the checks, so any early exit leaves both count and max index at 0.
        m_finalListCount.value = 0;
        m_finalListMaxIndex.value = 0;
        if (m_sortList.isNull || m_sortList.value.Count == 0)
        {
            EndAction();
            return;
        }
        if (m_sortValues.isNull || m_sortValues.value.Count == 0)
        {
            EndAction();
            return;
        }
        // The lists are paired by index, so differing lengths can't be matched; the mismatch is
        // only logged and the task still ends.
        if (m_sortList.value.Count != m_sortValues.value.Count)
        {
            Debug.LogFormat("SortListByNumber sort list count ({0}) does not match sort value list count({1})", m_sortList.value.Count, m_sortValues.value.Count);
            EndAction();
            return;
        }
        switch (m_sortDirection.value)
        {
            case SortDirection.Ascending:
                {
                    // Each card's key is read at the position IndexOf finds for it. Example: cards
                    // [A,B,C] with values [5,1,3] sort ascending to [B,C,A]. OrderBy is stable, so
                    // equal keys keep their input order.
                    m_finalList.value = m_sortList.value.OrderBy(x => m_sortValues.value[m_sortList.value.IndexOf(x)]).ToList();
                    break;
                }

            case SortDirection.Descending:
                {
                    m_finalList.value = m_sortList.value.OrderByDescending(x => m_sortValues.value[m_sortList.value.IndexOf(x)]).ToList();
                    break;
                }
        }
        m_finalListCount.value = m_finalList.value.Count;
        // Index of the last element, e.g. 3 sorted cards give a count of 3 and a max index of 2.
        m_finalListMaxIndex.value = m_finalList.value.Count - 1;
        EndAction();
    }

}
