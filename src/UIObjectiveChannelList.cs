/*
 * Builds the objectives HUD in a UITable, with one UIObjectiveChannel for each objective channel
 * of the current challenge and of each equipped trial or utility card. Challenge init tears down
 * the previous challenge's channels and builds the new ones. A scored challenge also gets a
 * scoring element and moves the table down. While the challenge is scored, card and card-group
 * queue events are counted, and Update uses that count to switch the transition between auto-hide
 * and auto-show while the menu is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIObjectiveChannelList : MonoBehaviour
{
    [SerializeField]
    private UIObjectiveChannel m_uiObjectiveChannelPrefab = null;

    [SerializeField]
    private UIScoringHUDElement m_scoringHUDElementPrefab = null;

    [SerializeField]
    private UITable m_table = null;

    [SerializeField]
    private Transition m_transition = null;

    [SerializeField]
    private Vector3 m_defaultTablePosition = new Vector3(0f, -50f, 0f);

    [SerializeField]
    private Vector3 m_scoredTablePosition = new Vector3(0f, -230f, 0f);

    [SerializeField]
    private Vector3 m_scoreItemPosition = new Vector3(-90f, -120f, 0f);

    /// <summary>
    /// A channel present here is also subscribed to OnObjectiveSet, so the entry and the
    /// subscription are added and removed together; Add throws if the same channel is added twice.
    /// </summary>
    private Dictionary<ObjectiveChannel, UIObjectiveChannel> m_uiChannelsByChannel = new Dictionary<ObjectiveChannel, UIObjectiveChannel>();

    private Challenge m_challenge = null;

    private UIScoringHUDElement m_scoringElement = null;

    /// <summary>
    /// Number of card and card-group event queues still processing; DetachHideEvents resets it to
    /// 0.
    /// </summary>
    private int m_eventCounter = 0;

    private void Awake()
    {
        Challenge.OnChallengeInit += OnChallengeInit;

        // Handles a challenge that was initialised before this Awake ran.
        if (Challenge.Instance)
        {
            OnChallengeInit(Challenge.Instance);
        }

        PlayerTrials.OnEquip += OnTrialCardEquipped;
        PlayerTrials.OnUnequip += OnTrialCardUnequipped;
        PlayerUtilities.OnEquip += OnUtilityCardEquipped;
        PlayerUtilities.OnUnequip += OnUtilityCardUnequipped;
        
        m_transition.OnEnabled += OnTransitionEnabled;
    }

    private void OnEnable()
    {
        m_table.Reposition();
    }

    private void OnDestroy()
    {
        // Passing null runs the usual switch-over path, which tears down the current challenge's
        // channels and scoring element.
        OnChallengeInit(null);

        Challenge.OnChallengeInit -= OnChallengeInit;

        PlayerTrials.OnEquip -= OnTrialCardEquipped;
        PlayerTrials.OnUnequip -= OnTrialCardUnequipped;
        PlayerUtilities.OnEquip -= OnUtilityCardEquipped;
        PlayerUtilities.OnUnequip -= OnUtilityCardUnequipped;

        DetachHideEvents();
    }

    private void Update()
    {
        if (m_transition.MenuShow)
        {
            // While any queue is processing, auto-show is dropped; once the count is 0 or below,
            // auto-show is restored.
            if (m_eventCounter > 0 && m_transition.AutoShow)
            {
                m_transition.SetAutoHide(false);
            }
            else if (m_eventCounter <= 0 && !m_transition.AutoShow)
            {
                m_transition.SetAutoShow();
            }
        }
    }

    #region Events

    private void OnChallengeInit(Challenge a_challenge)
    {
        // Detaching first keeps a scored challenge from subscribing twice and restarts the counter
        // at zero.
        DetachHideEvents();

        if (m_challenge)
        {
            // Remove all channels
            for (int i = 0; i < m_challenge.ObjectiveChannels.Count; i++)
            {
                ObjectiveChannel channel = m_challenge.ObjectiveChannels[i];
                channel.OnObjectiveSet -= OnObjectiveSet;

                UIObjectiveChannel uiChannel = null;
                if (m_uiChannelsByChannel.TryGetValue(channel, out uiChannel))
                {
                    // Destroy UI objective channel
                    if (uiChannel)
                    {
                        DestroyImmediate(uiChannel.gameObject);
                    }

                    m_uiChannelsByChannel.Remove(channel);
                }
            }

            if (m_table)
            {
                m_table.transform.localPosition = m_defaultTablePosition;
            }

            // An element left from a scored challenge is cleared and reused, and the table stays
            // at the scored position.
            if (!m_challenge.IsScored && m_scoringElement)
            {
                DestroyImmediate(m_scoringElement.gameObject);
                m_scoringElement = null;
            }
            else if (m_scoringElement)
            {
                m_scoringElement.Clear();

                if (m_table)
                {
                    m_table.transform.localPosition = m_scoredTablePosition;
                }
            }
        }

        m_challenge = a_challenge;
        
        // A new element is created only when none exists; otherwise the existing one is kept and
        // the hide events are re-attached for a scored challenge.
        if (m_challenge != null && m_scoringElement == null)
        {
            if (m_challenge.IsScored)
            {
                m_scoringElement = ObjectUtils.Instantiate(m_scoringHUDElementPrefab, m_transition.transform);
                m_scoringElement.transform.localPosition = m_scoreItemPosition;

                if (m_table)
                {
                    m_table.transform.localPosition = m_scoredTablePosition;
                }
                
                AttachHideEvents();
            }
        }
        else if (m_challenge != null && m_challenge.IsScored)
        {
            AttachHideEvents();
        }

        // Add new channels
        if (m_challenge != null && m_challenge.ObjectiveChannels.Count > 0)
        {
            for (int i = 0; i < m_challenge.ObjectiveChannels.Count; i++)
            {
                ObjectiveChannel channel = m_challenge.ObjectiveChannels[i];
                CreateUIChannel(channel);
            }
        }

        if (m_table)
        {
            m_table.Reposition();
        }
    }

    private void OnTrialCardEquipped(TrialCard a_card)
    {
        ObjectiveChannel objectiveChannel = a_card.Trial.ObjectiveChannel;

        if (objectiveChannel != null)
        {
            OnTrialObjectiveInitialised(a_card.Trial, objectiveChannel);
        }
        else
        {
            // The channel does not exist yet, so this waits for the trial's init event; the
            // handler unsubscribes itself so it runs once per equip.
            a_card.Trial.OnObjectiveChannelInit += OnTrialObjectiveInitialised;
        }
    }

    private void OnTrialObjectiveInitialised(Trial a_trial, ObjectiveChannel a_channel)
    {
        a_trial.OnObjectiveChannelInit -= OnTrialObjectiveInitialised;
        CreateUIChannel(a_channel);
        m_table.Reposition();
    }

    private void OnTrialCardUnequipped(TrialCard a_card)
    {
        // Drops any pending init subscription in case the card is removed before its channel is
        // created.
        a_card.Trial.OnObjectiveChannelInit -= OnTrialObjectiveInitialised;

        ObjectiveChannel objectiveChannel = a_card.Trial.ObjectiveChannel;
        UIObjectiveChannel uiChannel = null;

        if (objectiveChannel != null && m_uiChannelsByChannel.TryGetValue(objectiveChannel, out uiChannel))
        {
            objectiveChannel.OnObjectiveSet -= OnObjectiveSet;
            m_uiChannelsByChannel.Remove(objectiveChannel);
            DestroyImmediate(uiChannel.gameObject);
        }

        m_table.Reposition();
    }

    private void OnUtilityCardEquipped(UtilityCard a_card)
    {
        ObjectiveChannel objectiveChannel = a_card.ObjectiveChannel;

        if (objectiveChannel != null)
        {
            OnUtilityCardObjectiveInitialised(a_card, objectiveChannel);
        }
        else
        {
            // Same deferred pattern as for trial cards: the handler removes itself after creating
            // the channel.
            a_card.OnObjectiveChannelInit += OnUtilityCardObjectiveInitialised;
        }
    }

    private void OnUtilityCardObjectiveInitialised(UtilityCard a_utilityCard, ObjectiveChannel a_channel)
    {
        a_utilityCard.OnObjectiveChannelInit -= OnUtilityCardObjectiveInitialised;
        CreateUIChannel(a_channel);
        m_table.Reposition();
    }

    private void OnUtilityCardUnequipped(UtilityCard a_card)
    {
        a_card.OnObjectiveChannelInit -= OnUtilityCardObjectiveInitialised;

        ObjectiveChannel objectiveChannel = a_card.ObjectiveChannel;

        if (objectiveChannel != null)
        {
            UIObjectiveChannel uiChannel = null;

            if (m_uiChannelsByChannel.TryGetValue(objectiveChannel, out uiChannel))
            {
                objectiveChannel.OnObjectiveSet -= OnObjectiveSet;
                m_uiChannelsByChannel.Remove(objectiveChannel);
                DestroyImmediate(uiChannel.gameObject);
            }

            m_table.Reposition();
        }
    }

    private UIObjectiveChannel CreateUIChannel(ObjectiveChannel a_channel)
    {
        // New channel UIs are parented to the table so that Reposition lays them out.
        UIObjectiveChannel uiObjectiveChannel = ObjectUtils.Instantiate(m_uiObjectiveChannelPrefab, m_table.transform);
        a_channel.OnObjectiveSet += OnObjectiveSet;
        m_uiChannelsByChannel.Add(a_channel, uiObjectiveChannel);
        uiObjectiveChannel.SetChannel(a_channel, a_channel.StringLibrary);

        return uiObjectiveChannel;
    }

    private void OnObjectiveSet(ObjectiveChannel a_channel, ObjectiveChannel.Objective a_objective)
    {
        UIObjectiveChannel uiChannel = null;
        
        if (m_uiChannelsByChannel.TryGetValue(a_channel, out uiChannel))
        {
            // Passes the table's Reposition as a callback, so the layout is redone after the new
            // entry appears and again when the old one is destroyed.
            uiChannel.OnObjectiveSet(a_channel, a_objective, m_table.Reposition);
        }
    }

    private void AttachHideEvents()
    {
        Fentera.CardEvent.OnProcessQueueStart += OnCardEventStart;
        Fentera.CardEvent.OnProcessQueueEnd += OnCardEventEnd;

        Fentera.CardGroupEvent.OnProcessQueueStart += OnCardGroupEventStart;
        Fentera.CardGroupEvent.OnProcessQueueEnd += OnCardGroupEventEnd;
    }

    private void DetachHideEvents()
    {
        Fentera.CardEvent.OnProcessQueueStart -= OnCardEventStart;
        Fentera.CardEvent.OnProcessQueueEnd -= OnCardEventEnd;

        Fentera.CardGroupEvent.OnProcessQueueStart -= OnCardGroupEventStart;
        Fentera.CardGroupEvent.OnProcessQueueEnd -= OnCardGroupEventEnd;

        m_eventCounter = 0;
    }

    private void OnCardEventStart(Fentera.CardEvent a_cardEvent)
    {
        IncrementEventCounter();
    }

    private void OnCardEventEnd(Fentera.CardEvent a_cardEvent)
    {
        DecrementEventCounter();
    }

    private void OnCardGroupEventStart(Fentera.CardGroupEvent a_cardGroupEvent)
    {
        IncrementEventCounter();
    }

    private void OnCardGroupEventEnd(Fentera.CardGroupEvent a_cardGroupEvent)
    {
        DecrementEventCounter();
    }

    private void IncrementEventCounter()
    {
        m_eventCounter++;
    }

    private void DecrementEventCounter()
    {
        // No lower bound; Update treats any count of 0 or less as idle.
        m_eventCounter--;
    }

    private void OnTransitionEnabled(Transition a_transition)
    {
        m_table.Reposition();
    }

    #endregion
}
