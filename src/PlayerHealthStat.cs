/*
 * Float health stat that is clamped between zero and the player's current maximum health, except
 * while saved progress is loading. It broadcasts health-specific EventManager events on
 * modification and supplies the strings and icon for fortune cards and announcements. It
 * implements both the float and int announcement interfaces, and the int members delegate to float
 * ones or to IntStat's shared helper.
 */
using System;
using UnityEngine;
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion;

public class PlayerHealthStat : FloatStat, IFortuneStat, IAnnouncementStat<float>, IAnnouncementStat<int>
{
    protected override float GetFinalValue(float a_diff)
    {
        // Clamping is skipped only while a profile is loading progress, so restored values are
        // kept as saved. Otherwise health is held within 0 to MaxHealth: 80 plus 30 with a maximum
        // of 100 gives 100.
        float val = Value + a_diff;
        if (ProfileManager.Instance == null || !ProfileManager.Instance.IsLoadingProgress)
        {
            val = Mathf.Clamp(val, 0, Player.Instance.MaxHealth.Get());
        }

        return val;
    }

    protected override void TriggerModifyEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifiedHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<float> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifiedHealth>(Agent.Make(a_mod), a_callback);
    }
     
    public IStringLibraryReader GetName()
    {
        return GlobalStrings.Instance.Life;
    }

    public IStringLibraryReader GetFortuneTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_fortuneStringLib)
    {
        switch (a_type)
        {
            case FortuneCard.FortuneType.Gain:
                return a_fortuneStringLib.HealthGain;
            case FortuneCard.FortuneType.Pain:
                return a_fortuneStringLib.HealthPain;
            default:
                throw new ArgumentOutOfRangeException("a_type", a_type, null);
        }
    }

    public string AnnouncementIcon
    {
        get { return "gui_trait_health_icon"; }
    }

    public Announcement GetAnnouncement(float a_diff, OperationMethod a_operation)
    {
        return GetAnnouncement(this, a_diff, a_operation);
    }

    /// <summary>
    /// Integer announcements reuse IntStat's static builder instead of the inherited float one.
    /// </summary>
    public Announcement GetAnnouncement(int a_diff, OperationMethod a_operation)
    {
        return IntStat.GetAnnouncement(this, a_diff, a_operation);
    }

    public IStringLibraryReader GetAnnouncementReader(float a_diff, OperationMethod a_operation)
    {
        return GetAnnouncementReader(UIStrings.Instance.StatGain, UIStrings.Instance.StatLose, a_diff, a_operation);
    }

    /// <summary>
    /// Integer diffs are widened to float so both overloads share one reader choice.
    /// </summary>
    public IStringLibraryReader GetAnnouncementReader(int a_diff, OperationMethod a_operation)
    {
        return GetAnnouncementReader((float) a_diff, a_operation);
    }

    public object[] GetAnnouncementParams(float a_diff)
    {
        return new object[]
        {
            a_diff,
            new StringReaderParam(GlobalStrings.Instance.Life, GlobalStringLibrary.Instance)
        };
    }

    /// <summary>
    /// Forwards to the float overload, so the diff is boxed as a float even when an int was given.
    /// </summary>
    public object[] GetAnnouncementParams(int a_diff)
    {
        return GetAnnouncementParams((float)a_diff);
    }
}
