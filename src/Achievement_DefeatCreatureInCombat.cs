/*
 * Adds one to the inherited global count for each destroyed enemy creature of exactly
 * m_creatureType.
 */
using UnityEngine;

public class Achievement_DefeatCreatureInCombat : Achievement_GlobalCount
{
    [SerializeField]
    private CreatureType m_creatureType;

    public override void Load()
    {
        base.Load();
        Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
    }

    public override void Unload()
    {
        Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;
        base.Unload();
    }

    private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        Targetable targetable = a_destroyable.GetComponent<Targetable>();
        // Only objects on the Enemy team count, so allies of the same creature type are skipped.
        if (!((Object)targetable != (Object)null) || targetable.Team != TeamType.Enemy)
            return;
        Creature creature = a_destroyable.GetComponent<Creature>();
        if ((Object)creature == (Object)null || creature.CreatureType != m_creatureType)
            return;
        ++Count;
    }
}
