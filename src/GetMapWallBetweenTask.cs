/*
 * Looks up a wall of the current map layout and writes it to a blackboard variable. The selection
 * mode picks one of four lookups: between two slots, between two grid positions, in a direction
 * from a slot, or in a direction from a position. For the directional modes, GetDirection turns
 * the Direction value into a one-step grid offset before the layout is queried. The info text
 * follows the same mode switch, so the graph shows only the inputs the chosen mode reads.
 */
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Category("Walls")]
[Name("Get Map Wall Between")]
public class GetMapWallBetweenTask : ActionTask
{
    public enum Direction { Up, Down, Left, Right }

    /// <summary>
    /// MapLayoutSlots and Vector2 read both the A and B inputs. The two directional modes read only
    /// input A plus m_direction.
    /// </summary>
    public enum SelectionMode { MapLayoutSlots, Vector2 , Directional_MapLayout , Directional_Vec2 }

    [SerializeField, HideInInspector]
    public BBParameter<SelectionMode> m_selectionMode = new BBParameter<SelectionMode>();

    [SerializeField, HideInInspector]
    public BBParameter<Vector2> m_positionA = new BBParameter<Vector2>();

    [SerializeField, HideInInspector]
    public BBParameter<Vector2> m_positionB = new BBParameter<Vector2>();

    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutSlot> m_slotA = new BBParameter<MapLayoutSlot>();
           
    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutSlot> m_slotB = new BBParameter<MapLayoutSlot>();

    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutMapWall> m_mapLayoutMapWall = new BBParameter<MapLayoutMapWall>();

    /// <summary>
    /// Read only by the two directional modes.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<Direction> m_direction = new BBParameter<Direction>();
    protected override string info
    {
        get
        {
            string output = base.info;
            // The mode name goes on its own line, and a description of the inputs that mode uses
            // follows it.
            output += "\n" + m_selectionMode.value + "\n";
            switch (m_selectionMode.value)
            {
                case SelectionMode.MapLayoutSlots:
                    // A null slot or position input prints as a dash, so the summary can be drawn
                    // before inputs are assigned.
                    output += m_slotA.isNull == false ? m_slotA.value.GridPosition.ToString() : "-";
                    output += " and ";
                    output += m_slotB.isNull == false ? m_slotB.value.GridPosition.ToString() : "-";
                    break;
                case SelectionMode.Vector2:
                    output += m_positionA.isNull == false ? m_positionA.value.ToString() : "-";
                    output += " and ";
                    output += m_positionB.isNull == false ? m_positionB.value.ToString() : "-";
                    break;
                case SelectionMode.Directional_MapLayout:
                    output += m_direction.isNull == false ? m_direction.value.ToString() : "-";
                    output += " from " + (m_slotA.isNull == false ? m_slotA.value.GridPosition.ToString() : "-");
                    break;
                case SelectionMode.Directional_Vec2:
                    output += m_direction.isNull == false ? m_direction.value.ToString() : "-";
                    output += " from " + (m_positionA.isNull == false ? m_positionA.value.ToString() : "-");
                    break;
            }
            return output;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Map.Instance is dereferenced without a check, so a map must exist when this runs. In
        // each of the four modes, the layout's answer overwrites the output variable.
        switch (m_selectionMode.value)
        {
            case SelectionMode.MapLayoutSlots:
                m_mapLayoutMapWall.value = Map.Instance.MapLayout.GetWallBetween(m_slotA.value, m_slotB.value);
                break;
            case SelectionMode.Vector2:
                m_mapLayoutMapWall.value = Map.Instance.MapLayout.GetWallBetween(m_positionA.value, m_positionB.value);
                break;
            case SelectionMode.Directional_MapLayout:
                m_mapLayoutMapWall.value = Map.Instance.MapLayout.GetWallInDirection(m_slotA.value, GetDirection(m_direction.value));
                break;
            case SelectionMode.Directional_Vec2:
                m_mapLayoutMapWall.value = Map.Instance.MapLayout.GetWallInDirection(m_positionA.value, GetDirection(m_direction.value));
                break;
        }
        EndAction();
    }

    /// <summary>
    /// Converts a Direction to a one-step grid offset. Down is +1 on y and Up is -1, so y grows
    /// downward in these grid coordinates; for example, Left from (3,2) points at (2,2). Any
    /// unlisted value yields Vector2.zero.
    /// </summary>
    Vector2 GetDirection(Direction a_direction)
    {
        switch (a_direction)
        {
            case Direction.Down:
                return new Vector2(0, 1);
            case Direction.Up:
                return new Vector2(0, -1);
            case Direction.Left:
                return new Vector2(-1, 0);
            case Direction.Right:
                return new Vector2(1, 0);
        }
        return Vector2.zero;
    }
}
