/*
 * Picks boss and support monster cards for a trial from the trial boss manager, based on a
 * faction, a support faction and a difficulty. One faction is chosen at random from the bits set
 * in the support faction, or in the main faction when the support faction is zero. The boss card
 * and support cards are written to blackboard targets. The boss names are stored on the trial that
 * owns the current encounter, when there is one.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

[Category("Adventure")]
[Name("Create Trial Boss Cards")]
public class CreateTrialBossCardsTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<CreatureType> m_faction = new BBParameter<CreatureType>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<CreatureType> m_supportFaction = new BBParameter<CreatureType>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_difficulty = new BBParameter<int>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<CardLink> m_bossCardTarget = new BBParameter<CardLink>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_supportCardsTarget = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<CreatureType> m_supportFactionOutput = new BBParameter<CreatureType>();

    protected override string info {
        get {
            return String.Format("Create Trial Boss Cards\nFaction: {0}\nSupport Faction: {1}\nDifficulty: {2}",
                                 this.m_faction,
                                 this.m_supportFaction,
                                 this.m_difficulty);
        }
    }

    /// <summary>
    /// Null unless the graph's owner is an encounter whose source is a trial card.
    /// </summary>
    private Trial Trial {
        get {
            Encounter encounter = Task.GetOwner<Encounter>(this.ownerSystem);
            if(encounter != null) {
                TrialCard card = encounter.Source as TrialCard;
                if(card != null) {
                    return card.Trial;
                }
            }
            return null;
        }
    }

    protected override void OnExecute()
    {
        // Cleared first, so the output reads zero when no enum member overlaps the chosen value.
        m_supportFactionOutput.value = 0;
        CreatureType value = m_supportFaction.value;
        if(value == 0) {
            value = m_faction.value;
        }
        List<CreatureType> values = new List<CreatureType>(); 
        // Collects every declared enum member that shares a bit with the value; a zero member
        // never matches. For example, if the support faction is 0 and the faction holds two flags,
        // both flags are collected and Random.Range(0, 2) picks one of them.
        foreach(var item in Enum.GetValues(typeof(CreatureType))) {
            CreatureType enumValue = (CreatureType)item;
            if((enumValue & value) != 0) {
                values.Add(enumValue);
            }
        }

        if(values.Count > 0) {
            int index = UnityEngine.Random.Range(0, values.Count);
            value = values[index];

            TrialBossManager manager = CardManager.Instance.TrialBossManager;
            int numCardsCreated = 0;
            MonsterCard card = manager.GetBossCard(m_faction.value,
                                                   value,
                                                   m_difficulty.value,
                                                   out numCardsCreated);
            if(card != null) {
                m_bossCardTarget.value = new CardLink(card);

                StringLink shortName;
                StringLink longName;
                // The count of cards created, returned by GetBossCard, is passed to the name
                // lookup for the main faction.
                BossNames.Instance.GetCreatureName(m_faction.value,
                                                   numCardsCreated,
                                                   out shortName,
                                                   out longName);
                Trial trial = this.Trial;
                if(trial != null) {
                    trial.BossStrings.ShortName = shortName;
                    trial.BossStrings.LongName = longName;
                }
            }

            List<MonsterCard> supportCards = manager.GetSupportCards(m_faction.value,
                                                                     value,
                                                                     m_difficulty.value);
            // The support list target is left untouched when the manager returns null.
            if(supportCards != null) {
                m_supportCardsTarget.value = supportCards.Select(c => new CardLink(c)).ToList();
            }

            if(!this.m_supportFactionOutput.isNone)
            {
                m_supportFactionOutput.value = value;
            }
        }

        EndAction();
    }
}
