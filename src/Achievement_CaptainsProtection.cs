/*
 * Counts enemies destroyed after being damaged by the artifact card m_card, adding one to the
 * inherited global count per enemy. Damage events tag a destroyable, and a later destruction event
 * removes the tag and counts it. Ending an encounter, by completion or failure, clears the tags so
 * none carry into the next fight.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievement_CaptainsProtection : Achievement_GlobalCount
{
    [SerializeField]
    private CardLink m_card;
    private List<Destroyable> m_destroyables = new List<Destroyable>();

    public override void Load()
    {
        base.Load();
        Destroyable.OnDestroyableDamaged += OnDestroyableDamaged;
        Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
        CombatEncounter.OnComplete += OnCombatEncounterEnd;
        CombatEncounter.OnFailed += OnCombatEncounterEnd;
    }

    public override void Unload()
    {
        Destroyable.OnDestroyableDamaged -= OnDestroyableDamaged;
        Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;
        CombatEncounter.OnComplete -= OnCombatEncounterEnd;
        CombatEncounter.OnFailed -= OnCombatEncounterEnd;
        base.Unload();
    }

    private void OnDestroyableDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage, bool a_kill)
    {
        // A target is tagged at most once, so the later single Remove clears it completely.
        if (m_destroyables.Contains(a_destroyable))
            return;
        // The damage source is traced to its top container, which must be a Component carrying an
        // Artifact whose card asset id matches m_card.
        ICombatEffectContainer topContainer = CombatUtils.GetTopContainer(a_damage.Container);
        if (topContainer == null)
            return;
        Component containerComponent = topContainer as Component;
        if (!(containerComponent != (Object)null))
            return;
        Artifact artifact = containerComponent.GetComponent<Artifact>();
        if (!((Object)artifact != (Object)null) || (Object)artifact.Card == (Object)null || !(artifact.Card.AssetId == m_card.Id))
            return;
        m_destroyables.Add(a_destroyable);
    }

    private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // Remove returns false for untagged targets, so only artifact-damaged kills count, and
        // each counts once.
        if (!m_destroyables.Remove(a_destroyable))
            return;
        ++Count;
    }

    private void OnCombatEncounterEnd(CombatEncounter a_combatEncounter)
    {
        // Clearing here drops targets that were damaged but survived the encounter.
        m_destroyables.Clear();
    }
}
