/*
 * Passes when the player's companion card is among the encounter's combat spawner cards and there
 * are at least two enemy monsters, not all of them non-regular. A monster counts as non-regular if
 * it has Brimstone rarity, a goal spawner, or a spawner with an elite or boss template.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;

// Local imports.

[Category( "Bespoke" )]
[Name( "Heroic Sacrifice" )]
public class ConditionTaskHeroicSacrifice : ConditionTask
{
    protected override bool OnCheck()
    {
        var monsters = Encounter.CombatSpawnerCards.ToList();

        if( !monsters.ContainsRef( Player.Instance.CompanionCard ) )
        {
            return false;
        }

        int numEnemies = 0;
        int numNonRegulars = 0;
        for( int i = 0; i < monsters.Count; ++i )
        {
            MonsterCard card = monsters[i] as MonsterCard;
            if( card == null )
            {
                continue;
            }

            if( card.Team != TeamType.Enemy )
            {
                continue;
            }

            // The branches exclude each other, so a card counts as non-regular at most once. Every
            // enemy card is counted as an enemy.
            if( card.Rarity == CardRarity.Brimstone )
            {
                numNonRegulars++;
            }
            else if( card.AISpawnerPrefab is AISpawnerGoal )
            {
                numNonRegulars++;
            }
            else if( card.AISpawnerPrefab.Templates.Any( t => t.Ref.Class == AIClassType.Elite || t.Ref.Boss ) )
            {
                numNonRegulars++;
            }

            numEnemies++;
        }

        // For example, 3 enemies with 2 non-regular pass, while 2 enemies with 2 non-regular fail.
        return numEnemies >= 2 && numEnemies > numNonRegulars;
    }
}
