/*
 * A condition that passes when fewer than four monster cards on the player's team are among the
 * encounter's combat spawner cards. It also needs the running combat to have no exit-trigger
 * objective.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Bespoke")]
[Name("Estrella's Allegiance")]
public class ConditionTaskEstrellasAllegiance : ConditionTask
{
    protected override bool OnCheck()
    {
        if( IsTrapLevel )
        {
            return false;
        }

        // Only MonsterCard entries on the player team are counted and other spawner cards are
        // skipped, so three player monsters pass and four fail.
        int numPlayerIdolCards = 0;
        foreach( SpawnerCard card in Encounter.CombatSpawnerCards )
        {
            MonsterCard monster = card as MonsterCard;
            if( monster == null )
            {
                continue;
            }

            if( monster.Team != TeamType.Player )
            {
                continue;
            }

            numPlayerIdolCards++;
        }

        return numPlayerIdolCards < 4;
    }

    private bool IsTrapLevel
    {
        // A level counts as a trap level when any objective of the running combat task is a
        // CombatObjectiveExitTrigger. With no running combat it is not a trap level.
        get
        {
            CombatTask task = CombatTask.RunningTask;
            if( task == null )
            {
                return false;
            }

            var objectives = task.Objectives;
            for( int i = 0; i < objectives.Count; ++i )
            {
                var objective = objectives[i] as CombatObjectiveExitTrigger;
                if( objective != null )
                {
                    return true;
                }
            }

            return false;
        }
    }
}
