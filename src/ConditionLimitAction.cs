/*
 * Counts begin events of the parent action and passes while that count stays below a limit drawn
 * once at Start.
 */
using UnityEngine;

public class ConditionLimitAction : Condition
{
    [SerializeField]
    private int m_maxBeginEventsLowerBound = default(int);

    [SerializeField]
    private int m_maxBeginEventsUpperBound = default(int);

    private Fentera.Action m_action = null;
    private int m_maxActionBeginEvents = 0;
    private int m_currActionBeginEvents = 0;

    protected override void Start()
    {
        base.Start();
        // The int overload of Random.Range excludes the upper bound: bounds 2 and 5 give 2, 3 or
        // 4. Equal bounds return the lower bound, so with both left at 0 the limit is 0 and Check
        // never passes.
        m_maxActionBeginEvents = Random.Range(m_maxBeginEventsLowerBound, m_maxBeginEventsUpperBound);
        m_action = ObjectUtils.GetParent<Fentera.Action>(transform.parent);
        // Begins that happen before this subscription are not counted.
        m_action.OnBegin += OnActionBegin;
    }

    private void OnActionBegin(Fentera.Action a_action)
    {
        ++m_currActionBeginEvents;
    }

    public override bool Check()
    {
        return m_currActionBeginEvents < m_maxActionBeginEvents;
    }
}
