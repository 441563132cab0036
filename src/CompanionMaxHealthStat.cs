/*
 * Holds a companion's max health as a modifiable stat with a floor of 1, and keeps the player's
 * companion current health within it. OnChanged lowers the current health stat whenever it exceeds
 * the new maximum. The event hooks raise the companion max-health events, and the announcement
 * members mirror CompanionHealthStat apart from using the max-life label.
 */
using System;

using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

[Serializable]
public class CompanionMaxHealthStat : ModifiableFloatStat, IAnnouncementStat<float>, IAnnouncementStat<int>
{
    protected override ModifiableFloat GetFinalValue(ModifiableFloat a_diff)
    {
        // Never below 1: a value of 5 with a diff of -10 gives 1.
        return (ModifiableFloat)Mathf.Max(((float)Value + (float)a_diff), 1.0f);
    }

    protected override void OnChanged()
    {
        base.OnChanged();

        float maxHealth = (float)Get();
        // Adjusts the stats on the player's companion card rather than through a reference held by
        // this stat.
        CompanionHealthStat health = Player.Instance.CompanionCard.Stats.Health;
        // Health only ever goes down here: at 80 health, a max dropping to 60 sets health to 60,
        // while a rising max leaves health as it is.
        if (health.Get() > maxHealth)
        {
            health.Set(maxHealth);
        }
    }

    protected override void TriggerModifyEvent(StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback)
    {
        Fentera.EventManager.Trigger<Fentera.CompanionStatEventOnModifyMaxHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerFloatEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        // Plain float modifications raise the same on-modify event as ModifiableFloat ones.
        Fentera.EventManager.Trigger<Fentera.CompanionStatEventOnModifyMaxHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback)
    {
        Fentera.EventManager.Trigger<Fentera.CompanionStatEventOnModifiedMaxHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback)
    {
        Fentera.EventManager.Trigger<Fentera.SimpleEventOnModifiedCompanionMaxHealth>(Agent.Make(a_mod), a_callback);
    }

    public string AnnouncementIcon
    {
        get { return Announcement.IconData.defaultIcon; }
    }

    public Announcement GetAnnouncement(float a_diff, OperationMethod a_operation)
    {
        return FloatStat.GetAnnouncement(this, a_diff, a_operation);
    }

    public Announcement GetAnnouncement(int a_diff, OperationMethod a_operation)
    {
        return IntStat.GetAnnouncement(this, a_diff, a_operation);
    }

    public IStringLibraryReader GetAnnouncementReader(float a_diff, OperationMethod a_operation)
    {
        return FloatStat.GetAnnouncementReader(UIStrings.Instance.CompanionStatGain, UIStrings.Instance.CompanionStatLose, a_diff, a_operation);
    }

    public IStringLibraryReader GetAnnouncementReader(int a_diff, OperationMethod a_operation)
    {
        return GetAnnouncementReader((float)a_diff, a_operation);
    }

    public object[] GetAnnouncementParams(float a_diff)
    {
        CompanionCard card = Player.Instance.CompanionCard;
        return new object[] { new StringReaderParam(card.PrimaryAIRef.Name, card.PrimaryAIRef.StringLibrary), a_diff, new StringReaderParam(GlobalStrings.Instance.MaxLife, GlobalStringLibrary.Instance) };
    }

    public object[] GetAnnouncementParams(int a_diff)
    {
        return GetAnnouncementParams((float)a_diff);
    }
}
