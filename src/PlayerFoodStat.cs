/*
 * Integer food stat that is clamped at zero, posts a voice line when it drops, broadcasts
 * food-specific EventManager events for each change, and supplies the food strings and icon for
 * fortune cards and announcements.
 */
using System;
using UnityEngine;
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion;

public class PlayerFoodStat : IntStat, IFortuneStat, IAnnouncementStat<int>
{
    protected override int GetFinalValue(int a_diff)
    {
        // Food never goes negative: Value 2 with a_diff -4 yields 0.
        return Mathf.Max(Value + a_diff, 0);
    }

    protected override void OnDecrease(StatModification a_mod, int a_diff)
    {
        // The voice line is skipped while saved progress is being loaded, so restoring a lower
        // food value is silent; it also needs a Voice instance.
        if (Voice.Instance != null && !ProfileManager.Instance.IsLoadingProgress)
        {
            Voice.Instance.PostTrigger(Voice.Trigger.FoodReduced);
        }

        // The base decrease handling still runs after the voice trigger, whether or not the line
        // was posted.
        base.OnDecrease(a_mod, a_diff);
    }

    protected override void TriggerModifyEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyFood>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifiedFood>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifiedFood>(Agent.Make(a_mod), a_callback);
    }

    public IStringLibraryReader GetName()
    {
        return GlobalStrings.Instance.Food;
    }

    public IStringLibraryReader GetFortuneTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_fortuneStringLib)
    {
        // Only Gain and Pain map to titles; any other fortune type throws.
        switch (a_type)
        {
            case FortuneCard.FortuneType.Gain:
                return a_fortuneStringLib.FoodGain;
            case FortuneCard.FortuneType.Pain:
                return a_fortuneStringLib.FoodPain;
            default:
                throw new ArgumentOutOfRangeException("a_type", a_type, null);
        }
    }

    public string AnnouncementIcon
    {
        get { return "gui_trait_food_icon"; }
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
    /// The raw diff comes first, followed by the food name bound to the global string library.
    /// </summary>
    public object[] GetAnnouncementParams(int a_diff)
    {
        return new object[]
        {
            a_diff,
            new StringReaderParam(GlobalStrings.Instance.Food, GlobalStringLibrary.Instance)
        };
    }
}
