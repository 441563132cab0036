/*
 * Holds a companion's current health as a stat, clamped to the player's companion max health, and
 * raises companion-specific health events when it changes. The announcement members supply the
 * icon, text reader and parameters for on-screen messages. Each int overload converts to float and
 * reuses the float path, except GetAnnouncement, which goes through IntStat.
 */
using System;

using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class CompanionHealthStat : FloatStat, IAnnouncementStat<float>, IAnnouncementStat<int>
{
    protected override float GetFinalValue(float a_diff)
    {
        float returnValue = Value + a_diff;

        // The clamp is skipped while a profile is loading progress, so the raw sum is kept
        // whatever the max is at that point. Otherwise, with value 80 and max 100, a diff of +50
        // gives 100 and a diff of -100 gives 0.
        if (ProfileManager.Instance == null || !ProfileManager.Instance.IsLoadingProgress)
            returnValue = Mathf.Clamp(returnValue, 0.0f, (float)Player.Instance.CompanionCard.Stats.MaxHealth.Get());

        return returnValue;
    }

    protected override void TriggerModifyEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        // Each trigger wraps the modification in an Agent and passes the callback through to the
        // event manager.
        Fentera.EventManager.Trigger<Fentera.CompanionStatEventOnModifyHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        Fentera.EventManager.Trigger<Fentera.CompanionStatEventOnModifiedHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        Fentera.EventManager.Trigger<Fentera.SimpleEventOnModifiedCompanionHealth>(Agent.Make(a_mod), a_callback);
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
        // The parameters are the companion's name, the change amount and the life label, in that
        // order.
        return new object[] { new StringReaderParam(card.PrimaryAIRef.Name, card.PrimaryAIRef.StringLibrary), a_diff, new StringReaderParam(GlobalStrings.Instance.Life, GlobalStringLibrary.Instance) };
    }

    public object[] GetAnnouncementParams(int a_diff)
    {
        return GetAnnouncementParams((float)a_diff);
    }
}
