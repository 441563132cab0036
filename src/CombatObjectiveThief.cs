/*
 * Thief objective built on the kill-all objective. Prepare rolls whether a piece of equipment is
 * stolen and sizes the food and gold theft from the player's stock. It lets card events rewrite
 * that data, runs the base prepare, and then pulls any stolen card out of the inventory. Setup
 * deducts the resources, splits them across the thief spawners' waves and, once the combat
 * transition ends, hooks the spawners' kill and escape events. At the end of combat a recovered
 * card is restored and an unrecovered one is discarded. On exit the kill and escape counts go to
 * blackboard parameters.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

[Name("Thief")]
[Serializable]
public class CombatObjectiveThief : CombatObjectiveKillAll
{
    #region Inspector
    //NOTE: The equipment stolen amount describes the initial chance that the thief will try to steal something.
    //      If it is successful, then it means that a random piece of equipment will be stolen.
    [SerializeField]
    public float m_equipmentStolen;
    #endregion

    /// <summary>
    /// Set in Setup only on dev runs, when no card was actually stolen but the steal roll passes;
    /// exposed through DevStealEquipment.
    /// </summary>
    private bool m_devStealEquipment;
    /// <summary>
    /// Reset in OnPrepare and set from outside through HasRecoveredEquipment; TryRecoverEquipment
    /// reads it to choose between restoring and discarding the card.
    /// </summary>
    private bool m_hasRecoveredEquipment;
    private bool m_hasStolenEquipmentBeenAssigned;

    //Data
    public class ThiefData
    {
        /// <summary>
        /// Null when nothing was stolen; the steal, recovery and Setup paths all branch on this.
        /// </summary>
        public EquipmentCard EquipmentCard;
        public int Gold;
        public int Food;
        /// <summary>
        /// True when the card was equipped at theft time, so recovery swaps it back into the
        /// equipment rather than the reserve.
        /// </summary>
        public bool EquipOnRecover;
    }

    /// <summary>
    /// Tallied by the spawner event handlers and copied into m_numKilled and m_numEscaped in
    /// OnExitCombat.
    /// </summary>
    private int m_numAIKilled;
    private int m_numAIEscaped;

    [SerializeField]
    public BBParameter<int> m_numKilled = new BBParameter<int>();

    [SerializeField]
    public BBParameter<int> m_numEscaped = new BBParameter<int>();

    [SerializeField]
    public BBParameter<bool> m_wasEquipmentStolen = new BBParameter<bool>();

    [SerializeField]
    public BBParameter<bool> m_wasEquipmentRecovered = new BBParameter<bool>();

    [SerializeField]
    public BBParameter<CardLink> m_stolenCard = new BBParameter<CardLink>();

    /// <summary>
    /// Fraction of the player's current food and gold to take, scaled by the player's thief
    /// resource multiplier.
    /// </summary>
    [SerializeField]
    public float m_resourcesStolen = 0.25f;

    /// <summary>
    /// The minimums apply per wave in Setup, and only when the stolen amount is already above zero.
    /// </summary>
    [SerializeField]
    public int m_minFoodStolen = 1;

    [SerializeField]
    public int m_minGoldStolen = 5;

    /// <summary>
    /// When true, reserved cards are skipped, so only the equipped weapon or shield can be chosen.
    /// </summary>
    [SerializeField]
    public BBParameter<bool> m_onlyStealEquipped = new BBParameter<bool>();

    private ThiefData m_thiefData;

    /// <summary>
    /// Filled at transition-in so the handlers can be removed from the same spawners in
    /// OnExitCombat.
    /// </summary>
    private List<AISpawnerThief> m_spawners = new List<AISpawnerThief>();

    //Accessors
    public EquipmentCard StolenEquipmentCard { get { return m_thiefData.EquipmentCard; } }
    /// <summary>
    /// These accessors read m_thiefData, which is only created in OnPrepare.
    /// </summary>
    public int StolenFood { get { return m_thiefData.Food; } }
    public int StolenGold { get { return m_thiefData.Gold; } }
    public bool DevStealEquipment { get { return m_devStealEquipment; } }
    public bool HasStolenEquipmentBeenAssigned { get { return m_hasStolenEquipmentBeenAssigned; } set { m_hasStolenEquipmentBeenAssigned = value; } }
    public bool HasRecoveredEquipment { get { return m_hasRecoveredEquipment; } set { m_hasRecoveredEquipment = value; } }

    public override string Summary
    {
        get
        {
            string summary = "A thief could steal: ";

            if (m_resourcesStolen > 0)
            {
                summary += "Resources, ";
            }

            if (m_equipmentStolen > 0)
            {
                summary += "Equipment, ";
            }

            // TrimEnd drops the trailing ", ", e.g. both enabled gives "A thief could steal:
            // Resources, Equipment"; with neither, the result ends at the colon.
            return summary.TrimEnd(new char[] { ',', ' ' });
        }
    }

    protected override void OnPrepare(System.Action a_callback)
    {
        // Fresh data for each prepare, so a theft from an earlier encounter is not carried over.
        m_thiefData = new ThiefData();

        m_hasRecoveredEquipment = false;

        // The multiplier is clamped at zero; e.g. m_equipmentStolen 0.3 with multiplier 2 gives a
        // 0.6 chance that a steal is attempted.
        float equipmentMultiplier = Mathf.Max(0, Player.Instance.ThiefEquipmentMultiplier);
        float equipmentStolen = m_equipmentStolen * equipmentMultiplier;
        if (UnityEngine.Random.value < equipmentStolen)
        {
            EquipmentCard stolen = GetEquipmentToSteal();
            // With no eligible card the roll's success has no effect and nothing is stolen.
            if (null != stolen)
            {
                m_thiefData.EquipmentCard = stolen;

                // Equipped status is recorded now, because the card is moved out of the inventory
                // before any recovery.
                if (Inventory.IsEquipped(Player.Instance.InventoryData, stolen))
                {
                    m_thiefData.EquipOnRecover = true;
                }
            }
        }

        //Calculate resources to steal.
        float resourcesMultiplier = Mathf.Max(0, Player.Instance.ThiefResourceMultiplier);
        float resourcesStolen = m_resourcesStolen * resourcesMultiplier;

        // Totals are floored, e.g. 0.25 of 10 food and 37 gold gives Food 2 and Gold 9; Setup
        // later splits them per wave.
        if (resourcesStolen > 0)
        {
            PlayerFoodStat playerFood = Player.Instance.Food;
            m_thiefData.Food = Mathf.FloorToInt(resourcesStolen * playerFood.Get());

            PlayerGoldStat playerGold = Player.Instance.Gold;
            m_thiefData.Gold = Mathf.FloorToInt(resourcesStolen * playerGold.Get());
        }

        // Chain order: card event handlers modify the data, then base.OnPrepare runs with this
        // lambda as its callback, then the stolen card is removed, and only then is a_callback
        // called.
        ModifyThiefData(() =>
        {
            OnStolenEquipmentProcessed(a_callback);
        });

        // These resets run after the chain has been started, not after it finishes.
        m_numAIKilled = 0;
        m_numAIEscaped = 0;
    }

    /// <summary>
    /// Candidates are reserved weapons and shields that are neither default nor locked, unless only
    /// equipped cards may be stolen. Only when that list is empty do the equipped weapon and shield
    /// join, excluding default cards. One candidate is picked at random, or null if there are none.
    /// </summary>
    private EquipmentCard GetEquipmentToSteal()
    {
        Inventory.Data inventory = Player.Instance.InventoryData;

        List<EquipmentCard> equipment = new List<EquipmentCard>();

        if (!m_onlyStealEquipped.value)
        {
            //Add reserved weapon cards.
            IEnumerable<EquipmentCard> weapons = Inventory.GetReservedCards(inventory, Equipment.EquipmentType.Weapon);
            foreach (EquipmentCard weapon in weapons)
            {
                if (!weapon.CardData.Default && !weapon.CardData.Locked)
                {
                    equipment.Add(weapon);
                }
            }

            //Add reserved shield cards.
            IEnumerable<EquipmentCard> shields = Inventory.GetReservedCards(inventory, Equipment.EquipmentType.Shield);
            foreach (EquipmentCard shield in shields)
            {
                if (!shield.CardData.Default && !shield.CardData.Locked)
                {
                    equipment.Add(shield);
                }
            }
        }

        if (equipment.Count == 0)
        {
            //Also add equipped weapon card to the list.
            EquipmentCard weapon = Inventory.GetEquippedCard(inventory, Equipment.EquipmentType.Weapon);
            if (null != weapon && !weapon.CardData.Default)
            {
                equipment.Add(weapon);
            }

            //Also add equipped shield card to the list.
            EquipmentCard shield = Inventory.GetEquippedCard(inventory, Equipment.EquipmentType.Shield);
            if (null != shield && !shield.CardData.Default)
            {
                equipment.Add(shield);
            }
        }

        if (equipment.Count > 0)
        {
            // The integer Range excludes its upper bound, so the index stays within 0 to Count -
            // 1.
            int stolenIdx = UnityEngine.Random.Range(0, equipment.Count);
            return equipment[stolenIdx];
        }

        return null;
    }

    private void OnStolenEquipmentProcessed(System.Action a_callback)
    {
        // With no stolen card the callback runs at once; otherwise it waits until the card has
        // been moved.
        if (null != m_thiefData.EquipmentCard)
        {
            StealEquipmentCard(m_thiefData.EquipmentCard, (c) => 
            {
                a_callback();
            });
        }
        else
        {
            a_callback();
        }
    }

    private void ModifyThiefData(System.Action a_callback)
    {
        // The agent is loaded with the current data so that card event handlers can change it
        // before it is read back.
        ThiefDataAgent thiefDataAgent = EventManager.GetAgent<ThiefDataAgent>();
        thiefDataAgent.Set(m_thiefData);

        EventManager.Trigger<CardEventOnModifyThiefData>(Agent.Make(thiefDataAgent), (a) =>
        {
            OnModifiedThiefData(thiefDataAgent, a_callback);
        });
    }

    private void OnModifiedThiefData(ThiefDataAgent a_thiefDataAgent, System.Action a_callback)
    {
        // Whatever the agent holds after the event replaces the locally computed theft.
        m_thiefData = a_thiefDataAgent.Get();
        OnPrepareComplete(a_callback);
    }

    private void OnPrepareComplete(System.Action a_callback)
    {
        base.OnPrepare(a_callback);
    }


    protected override void Setup(System.Action a_callback)
    {
        m_wasEquipmentStolen.value = false;
        m_wasEquipmentRecovered.value = false;

        // Setup needs OnPrepare to have run first, because m_thiefData is dereferenced here.
        if (null != m_thiefData.EquipmentCard)
        {
            m_stolenCard.value = new CardLink(m_thiefData.EquipmentCard);
            m_wasEquipmentStolen.value = true;
        }
        else if (Game.IsDevRun)
        {
            // Dev runs repeat the prepare roll only to flag DevStealEquipment; no card is taken on
            // this path.
            float equipmentMultiplier = Mathf.Max(0, Player.Instance.ThiefEquipmentMultiplier);
            float equipmentStolen = m_equipmentStolen * equipmentMultiplier;
            if (UnityEngine.Random.value < equipmentStolen)
            {
                m_devStealEquipment = true;
            }
        }

        PlayerFoodStat playerFoodStat = Player.Instance.Food;
        // The full stolen totals are deducted here, clamped so food and gold never go below zero.
        playerFoodStat.Set(Mathf.Max(0, playerFoodStat.Get() - m_thiefData.Food));

        PlayerGoldStat goldStat = Player.Instance.Gold;
        goldStat.Set(Mathf.Max(0, goldStat.Get() - m_thiefData.Gold));

        m_spawners.Clear();

        // Waves are counted as the sum of template counts over the thief spawners in the encounter
        // data.
        int wavesPerSpawner = 0;
        List<AISpawner> spawners = CombatEncounterDescriptor.Instance.CombatEncounterData.EnemySpawners;
        foreach (AISpawner spawner in spawners)
        {
            AISpawnerThief thiefSpawner = spawner as AISpawnerThief;
            if (null != thiefSpawner)
            {
                wavesPerSpawner += thiefSpawner.Templates.Length;
            }
        }

        if (null != m_thiefData.EquipmentCard)
        {
            // When a card was stolen, one fewer wave shares the resources.
            --wavesPerSpawner;
        }

        // Keeps the divisor at least 1, e.g. a single template with a stolen card would otherwise
        // give 0.
        wavesPerSpawner = Mathf.Max(1, wavesPerSpawner);

        //Divide stolen resources by the number of waves, and make sure that each wave has the minimum amount of resources to steal.
        if (m_thiefData.Food > 0)
        {
            // This turns each total into a per-wave amount, e.g. Food 2 over 3 waves gives 2 / 3 =
            // 0, raised to 1 and then to m_minFoodStolen. Gold 9 over 3 waves gives 3, raised to
            // m_minGoldStolen 5.
            m_thiefData.Food = Mathf.Max(m_minFoodStolen, Mathf.Max(1, m_thiefData.Food / wavesPerSpawner));
        }

        if (m_thiefData.Gold > 0)
        {
            m_thiefData.Gold = Mathf.Max(m_minGoldStolen, Mathf.Max(1, m_thiefData.Gold / wavesPerSpawner));
        }

        // Spawner events are hooked only once the transition-in finishes, using the live
        // encounter's spawners.
        CombatEncounter.OnTransitionInComplete += OnCombatTransitionInComplete;

        base.Setup(a_callback);
    }

    //NOTE: This has to be bound to the combat's celebration state.
    public override void OnEndCombatTask(System.Action a_callback)
    {
        // Recovery or discard must finish before the base end-of-combat task continues.
        TryRecoverEquipment(() =>
        {
            base.OnEndCombatTask(a_callback);
        });
    }

    private void OnCombatTransitionInComplete(CombatEncounter a_combatEncounter)
    {
        // The handler removes itself, so the spawners are registered once per Setup.
        CombatEncounter.OnTransitionInComplete -= OnCombatTransitionInComplete;

        foreach (AISpawner spawner in CombatEncounter.Instance.EnemySpawners)
        {
            AISpawnerThief thiefSpawner = spawner as AISpawnerThief;
            if (null != thiefSpawner)
            {
                m_spawners.Add(thiefSpawner);

                thiefSpawner.OnDestroyed += OnAIDestroyed;
                thiefSpawner.OnEscaped += OnAIEscape;
            }
        }
    }

    private void OnAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // Every destroyed event from any registered thief spawner counts as a kill.
        m_numAIKilled += 1;
    }

    private void OnAIEscape(ThiefController a_controller)
    {
        m_numAIEscaped += 1;
    }

    private void StealEquipmentCard(EquipmentCard a_card, Action<Card> a_callback)
    {
        // The card is parked in the offscreen hand container; an equipped card is unequipped and a
        // reserved one unreserved.
        CardContainer container = DeckManager.Instance.OffscreenHandContainer;

        //Move the card to a temporary offscreen container.
        if (Inventory.IsEquipped(Player.Instance.InventoryData, a_card))
        {
            PlayerEquipment.Unequip(a_card, container, true, (c, cc) => 
            {
                OnCardUnequipped(c, cc, a_callback);
            }, 0.5f);
        }
        else if(Inventory.IsReserved(Player.Instance.InventoryData, a_card))
        {
            PlayerEquipment.Unreserve(a_card, container, (c, cc) => 
            {
                OnCardUnequipped(c, cc, a_callback);
            });
        }
    }

    /// <summary>
    /// Only the card is forwarded; the container argument is not used.
    /// </summary>
    private void OnCardUnequipped(Card a_card, CardContainer a_container, Action<Card> a_callback)
    {
        if (null != a_callback)
        {
            a_callback(a_card);
        }
    }

    private void TryRecoverEquipment(System.Action a_callback)
    {
        // The null checks let this run even when no theft data or stolen card exists.
        if (null != m_thiefData && null != m_thiefData.EquipmentCard)
        {
            if (m_hasRecoveredEquipment)
            {
                m_wasEquipmentRecovered.value = true;

                if (m_thiefData.EquipOnRecover)
                {
                    // A recovered card that was equipped is swapped back into the equipment;
                    // otherwise it returns to the reserve deck.
                    PlayerEquipment.SwapEquip(m_thiefData.EquipmentCard, DeckManager.Instance.InventoryContainer, (c, cc) =>
                    {
                        OnRecoverEquipmentComplete(a_callback);
                    }, 0.5f);
                }
                else
                {
                    PlayerEquipment.Reserve(m_thiefData.EquipmentCard, DeckManager.Instance.ReserveDeck, (c, cc) =>
                    {
                        OnRecoverEquipmentComplete(a_callback);
                    }, 0.5f);
                }
            }
            else
            {
                // If the card was not recovered, it is discarded.
                Card.Discard(m_thiefData.EquipmentCard, (c, cc) => 
                {
                    OnRecoverEquipmentComplete(a_callback);
                });
            }
        }
        else
        {
            // With nothing stolen, the callback is reached directly.
            OnRecoverEquipmentComplete(a_callback);
        }
    }

    private void OnRecoverEquipmentComplete(System.Action a_callback)
    {
        if(null != a_callback)
        {
            a_callback();
        }
    }

    public override void OnExitCombat()
    {
        // Handlers are removed from every spawner registered at transition-in before the list is
        // cleared.
        foreach(AISpawnerThief thiefSpawner in m_spawners)
        {
            thiefSpawner.OnDestroyed -= OnAIDestroyed;
            thiefSpawner.OnEscaped -= OnAIEscape;
        }

        m_spawners.Clear();

        // Tallies are written to the blackboard before the base exit runs.
        if(null != m_numKilled)
        {
            m_numKilled.value = m_numAIKilled;
        }

        if (null != m_numEscaped)
        {
            m_numEscaped.value = m_numAIEscaped;
        }

        base.OnExitCombat();
    }
}
