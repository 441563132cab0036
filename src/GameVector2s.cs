/*
 * Gives the player's grid position from the map's last selected slot, and the next position from
 * the slot being moved to, falling back to the current position.
 */
using UnityEngine;

public class GameVector2s : MonoBehaviour
{
    public Vector2 PlayerPosition
    {
        get { return (Map.Instance && Map.Instance.LastSelectedSlot ? Map.Instance.LastSelectedSlot.GridPosition : Vector2.zero); }
    }

    public Vector2 PlayerNextPosition
    {
        get
        {
            if (Map.Instance && Map.Instance.MovingToSlot)
                return Map.Instance.MovingToSlot.GridPosition;
            else
                return PlayerPosition;
        }
    }
}
