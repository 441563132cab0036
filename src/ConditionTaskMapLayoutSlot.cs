/*
 * Condition tasks whose agent is a map layout slot, each testing one property of it against the
 * current Map. They test whether the slot shares the player's column, is actionable or complete,
 * is the entry or exit, is the player's slot, or sits at a given grid position. The abstract base
 * supplies LastSelectedSlot, which is null when no Map instance exists, so the column and
 * player-slot checks then fail. Most of the checks return false for a null agent before touching
 * the map.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

public abstract class ConditionTaskMapLayoutSlot : ConditionTask<MapLayoutSlot>
{
    /// <summary>
    /// The slot the map last recorded as selected, treated as the player's position by the column
    /// and player-slot checks.
    /// </summary>
    protected MapLayoutSlot LastSelectedSlot
    {
        get
        {
            Map map = Map.Instance;
            if (map == null)
                return null;

            return map.LastSelectedSlot;
        }
    }
}

//-----------------------

[Name("Column")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotColumn : ConditionTaskMapLayoutSlot
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "slot is in the player's column";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot lastSlot = LastSelectedSlot;
        if (lastSlot == null)
            return false;

        // Columns come from the y component of GridPosition rounded to whole numbers; a slot at y
        // 2.4 and a player slot at y 1.6 both round to 2 and match.
        int column = Mathf.RoundToInt(agentObject.GridPosition.y);
        int playerColumn = Mathf.RoundToInt(lastSlot.GridPosition.y);
        return column == playerColumn;
    }
}

//-----------------------

[Name("Is Actionable")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotIsActionable : ConditionTaskMapLayoutSlot
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "is Actionable";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;
        // Actionability is judged against the layout of the current Map instance.
        return (slot != null && slot.IsActionable(Map.Instance.MapLayout));
    }
}

//-----------------------

[Name("Is Complete")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotIsComplete : ConditionTaskMapLayoutSlot
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "is Complete";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;
        return (slot != null && slot.IsComplete);
    }
}

//-----------------------

[Name("Is Entry")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotIsEntry : ConditionTaskMapLayoutSlot
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "is Entry Slot";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;
        if (slot == null)
            return false;

        // The agent is compared with == against the layout's entry slot.
        return (Map.Instance.MapLayout.Entry == slot);
    }
}

//-----------------------

[Name("Is Exit")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotIsExit : ConditionTaskMapLayoutSlot
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "is Exit Slot";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;
        if (slot == null)
            return false;

        // The agent is compared with == against the layout's exit slot.
        return (Map.Instance.MapLayout.ExitSlot == slot);
    }
}

//-----------------------

[Name("Is Player Slot")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotIsPlayerSlot : ConditionTaskMapLayoutSlot
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "is Player Slot";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;
        if (slot == null)
            return false;

        // With no map, LastSelectedSlot is null, and since the agent is non-null here the check
        // fails.
        return (slot == LastSelectedSlot);
    }
}

//-----------------------

[Name("Position")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotPosition : ConditionTaskMapLayoutSlot
{
    /// <summary>
    /// Target grid position, which may be bound to a blackboard variable.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<Vector2> m_position;

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            string result = "position is ";
            // Prints NULL in bold when the parameter object itself is missing.
            if (m_position == null)
                result += "<b>NULL</b>";
            else
                result += m_position;

            return result;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = agentObject;
        if (slot == null)
            return false;

        // A missing or unset parameter fails the check instead of comparing against a default
        // position.
        if (m_position == null || m_position.isNone)
            return false;

        return (slot.GridPosition == m_position);
    }
}
