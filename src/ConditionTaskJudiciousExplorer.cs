/*
 * Rolls a chance first. It then counts walls on the four sides of the player's current map slot
 * and passes when at least the configured number are present.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category( "Bespoke" )]
[Name( "Judicious Explorer" )]
public class ConditionTaskJudiciousExplorer : ConditionTask
{
    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<int> m_walls;

    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<float> m_chance;

    protected override bool OnCheck()
    {
        // Random.value lies between 0 and 1 inclusive, so a chance of 1 always goes on to the wall
        // count and 0.25 goes on about a quarter of the time.
        if( UnityEngine.Random.value > m_chance.value )
        {
            return false;
        }

        MapLayout map = Map.Instance.MapLayout;
        MapLayoutSlot slot = Map.Instance.PlayerCounter.CurrentSlot;

        int walls = 0;
        if( map.GetWallInDirection( slot, Vector2.up ) != null )
        {
            walls++;
        }

        if( map.GetWallInDirection( slot, Vector2.down ) != null )
        {
            walls++;
        }

        if( map.GetWallInDirection( slot, Vector2.left ) != null )
        {
            walls++;
        }

        if( map.GetWallInDirection( slot, Vector2.right ) != null )
        {
            walls++;
        }

        // Each of up, down, left and right adds at most one wall, so the count runs from 0 to 4
        // and a threshold above 4 never passes.
        return walls >= m_walls.value;
    }
}
