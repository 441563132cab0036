/*
 * Copies a monster card's MonsterCategory number into the blackboard. Any other card leaves the
 * stored value unchanged, and the task ends either way.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Monster Card's Category.</summary>
[Category("✫ Blackboard/Card")]
public class PutMonsterCategoryInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<int> m_value = new BBParameter<int>();

    protected override void OnExecute()
    {
        var monster = Card as MonsterCard;
        if (monster != null)
        {
            m_value.value = monster.MonsterCategory;
        }

        EndAction();
    }
}
