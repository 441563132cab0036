/*
 * Passes when the path distance from the last selected slot to this slot lies within an inclusive
 * step range; with no last selected slot it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Steps")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotSteps : ConditionTaskMapLayoutSlot
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_minSteps;

    /// <summary>
    /// Upper bound, inclusive, with a starting value of 5.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_maxSteps = 5;

    #endregion Fields

    #region Properties

    protected override string info
    {
        get
        {
            return "slot is between " + m_minSteps + " and " + m_maxSteps + " of the active one";
        }
    }

    #endregion Properties

    #region Methods

    protected override bool OnCheck()
    {
        MapLayoutSlot last = LastSelectedSlot;
        if (last == null)
        {
            return false;
        }

        var data = new SimplePath.SearchData()
        {
            Origin = last.SimplePathNode,
            Target = this.agentObject.SimplePathNode,
        };

        // The map's path finder measures the distance between the two slots' path nodes. With min
        // 1 and max 3, a distance of 3 passes and 4 fails.
        int steps = Map.Instance.PathFinder.FindPath(data).Distance;

        return steps >= m_minSteps && steps <= m_maxSteps;
    }

    #endregion Methods
}
