/*
 * A map layout slot condition that passes when the slot lies inside any area in a list of points,
 * where each area is one consecutive pair of points.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Position Areas")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotPositionAreas : ConditionTaskMapLayoutSlot
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<Vector2>> m_positionAreas;

    #endregion Fields

    #region Properties

    protected override string info
    {
        get
        {
            string str = "position is within ";

            if (m_positionAreas == null)
            {
                str += "<b>NULL</b>";
            }
            else
            {
                str += m_positionAreas;
            }

            return str;
        }
    }

    #endregion Properties

    #region Methods

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;

        if (slot == null)
        { return false; }

        // An unset parameter, one marked none, or a null list makes the check fail rather than
        // pass.
        if (m_positionAreas == null || m_positionAreas.isNone || m_positionAreas.value == null)
        { return false; }

        // Consecutive pairs overlap: [a, b, c] tests (a, b) and then (b, c). A list with fewer
        // than two points tests nothing and fails.
        for (int i = 0; i < (m_positionAreas.value.Count - 1); i++)
        {
            Vector2 start = m_positionAreas.value[i];
            Vector2 end = m_positionAreas.value[i + 1];
            slot.IsInArea(start, end);
            if (slot.IsInArea(start, end))
            {
                return true;
            }
        }

        return false;
    }

    #endregion Methods
}
