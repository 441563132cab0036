/*
 * Integer gold stat that is clamped at zero and broadcasts gold-specific EventManager events when
 * it is modified. It also supplies the gold icon names, display name, fortune titles and
 * announcement text parameters.
 */
using System;
using UnityEngine;
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion;

public class PlayerGoldStat : IntStat, IFortuneStat, IAnnouncementStat<int>
{
    /// <summary>
    /// Icon name for the stat, overriding the base one; the announcement icon further down is a
    /// separate asset.
    /// </summary>
    public override string IconName
    {
        get { return "icon_gold_coin"; }
    }

    protected override int GetFinalValue(int a_diff)
    {
        // Gold cannot go into debt: spending 30 with only 20 leaves 0.
        return Mathf.Max(Value + a_diff, 0);
    }

    protected override void TriggerModifyEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyGold>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifiedGold>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifiedGold>(Agent.Make(a_mod), a_callback);
    }

    public IStringLibraryReader GetName()
    {
        return GlobalStrings.Instance.Gold;
    }

    /// <summary>
    /// Gain and Pain choose the gold-specific fortune titles; any other type throws.
    /// </summary>
    public IStringLibraryReader GetFortuneTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_fortuneStringLib)
    {
        switch (a_type)
        {
            case FortuneCard.FortuneType.Gain:
                return a_fortuneStringLib.GoldGain;
            case FortuneCard.FortuneType.Pain:
                return a_fortuneStringLib.GoldPain;
            default:
                throw new ArgumentOutOfRangeException("a_type", a_type, null);
        }
    }

    public string AnnouncementIcon
    {
        get { return "gui_trait_gold_icon"; }
    }

    public Announcement GetAnnouncement(int a_diff, OperationMethod a_operation)
    {
        return GetAnnouncement(this, a_diff, a_operation);
    }

    public IStringLibraryReader GetAnnouncementReader(int a_diff, OperationMethod a_operation)
    {
        return GetAnnouncementReader(UIStrings.Instance.StatGain, UIStrings.Instance.StatLose, a_diff, a_operation);
    }

    /// <summary>
    /// Arguments for the shared StatGain or StatLose reader: the diff, then the gold name read
    /// through the global string library.
    /// </summary>
    public object[] GetAnnouncementParams(int a_diff)
    {
        return new object[]
        {
            a_diff,
            new StringReaderParam(GlobalStrings.Instance.Gold, GlobalStringLibrary.Instance)
        };
    }
}
