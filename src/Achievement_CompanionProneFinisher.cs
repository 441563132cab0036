/*
 * Adds one to the inherited global count for each prone finisher that hits an AI-controlled target
 * and comes from a companion whose type overlaps m_companionType.
 */
using UnityEngine;

public class Achievement_CompanionProneFinisher : Achievement_GlobalCount
{
    [SerializeField]
    private CompanionType m_companionType;

    public override void Load()
    {
        base.Load();
        PlayerCombatProne.OnFinisherHit += OnProneFinisher;
    }

    public override void Unload()
    {
        base.Unload();
        PlayerCombatProne.OnFinisherHit -= OnProneFinisher;
    }

    private void OnProneFinisher(PlayerCombatAttack a_attack, Targetable a_target)
    {
        // Targets without an AIController are skipped.
        if (!((Object)a_target != (Object)null) || !((Object)a_target.AIController != (Object)null))
            return;
        Companion companion = ((Component)a_attack.Controller).GetComponent<Companion>();
        // This is a bitwise test, so any shared flag passes, and m_companionType can name several
        // companion types at once.
        if ((Object)companion == (Object)null || (companion.CompanionType & m_companionType) == CompanionType.None)
            return;
        ++Count;
    }
}
