/*
 * Integer fame stat that is clamped at zero, whose changes are broadcast as fame-specific
 * EventManager events, and which supplies the fame strings and icon for fortune cards and gain or
 * loss announcements. It counts as active only once a set challenge has been completed.
 */
using System;
using System.Linq;
using UnityEngine;
using Fentera;
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion;

public class PlayerFameStat : IntStat, IFortuneStat, IAnnouncementStat<int>
{
    [SerializeField]
    private ChallengeCard m_requiredChallengeCard;

    public override string IconName
    {
        get { return "icon_fame"; }
    }

    public override bool Active
    {
        get
        {
            // Looks up this profile's record for the challenge behind the serialized card by
            // matching ids; no record means the challenge was never started, so fame stays
            // inactive.
            var challengeData = ProfileManager.Instance.Profile.ChallengeData.FirstOrDefault(c => c.Id == m_requiredChallengeCard.ChallengePrefab.Id);
            if (challengeData == null)
            {
                return false;
            }

            // A record alone is not enough: the challenge must have been finished at least once,
            // so TimesCompleted of 0 keeps fame hidden.
            if (challengeData.TimesCompleted < 1)
            {
                return false;
            }

            return true;
        }
    }

    protected override int GetFinalValue(int a_diff)
    {
        // Fame never drops below zero: with Value 3 and a_diff -5 the result is 0, not -2.
        return Mathf.Max(Value + a_diff, 0);
    }

    protected override void TriggerModifyEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyFame>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifiedFame>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<int> a_mod, Action<Agent> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifiedFame>(Agent.Make(a_mod), a_callback);
    }

    public IStringLibraryReader GetFortuneTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_fortuneStringLib)
    {
        // Only Gain and Pain have titles; any other fortune type throws rather than returning a
        // null reader.
        switch (a_type)
        {
            case FortuneCard.FortuneType.Gain:
                return a_fortuneStringLib.FameGain;
            case FortuneCard.FortuneType.Pain:
                return a_fortuneStringLib.FamePain;
            default:
                throw new ArgumentOutOfRangeException("a_type", a_type, null);
        }
    }

    public IStringLibraryReader GetName()
    {
        return GlobalStrings.Instance.Fame;
    }

    public string AnnouncementIcon
    {
        get { return "gui_trait_fame_full_icon"; }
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
    /// The first entry is the raw diff and the second wraps the fame name together with the global
    /// string library it is read from.
    /// </summary>
    public object[] GetAnnouncementParams(int a_diff)
    {
        return new object[]
        {
            a_diff,
            new StringReaderParam(GlobalStrings.Instance.Fame, GlobalStringLibrary.Instance)
        };
    }
}
