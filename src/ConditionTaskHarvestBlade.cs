/*
 * Counts the player's prone finisher entries whose creature type shares no flag with the ignore
 * mask, and passes when that count reaches the threshold.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Category( "Bespoke" )]
[Name( "Harvest Blade" )]
public class ConditionTaskHarvestBlade : ConditionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_finisherThreshold;

    [SerializeField]
    [HideInInspector]
    public BBParameter<CreatureType> m_creatureTypesToIgnore;

    protected override bool OnCheck()
    {
        CreatureType ignoreMask = m_creatureTypesToIgnore.value;

        int count = 0;
        foreach( int creatureType in CombatStats.Instance.PlayerProneFinisher )
        {
            // The ignore value is used as a bit mask, so an entry sharing any bit with it is
            // skipped: mask 6 skips 2 but counts 1.
            if( ( creatureType & (int) ignoreMask ) != 0 )
            {
                continue;
            }

            count++;
        }

        return count >= m_finisherThreshold.value;
    }
}
