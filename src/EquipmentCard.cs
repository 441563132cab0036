/*
 * Equipment card that wraps an equipment reference and keeps per-card stat overrides (damage,
 * speed, defence, artifact quantity, counters) in the card's key data, falling back to the
 * reference's defaults when no override is stored. OnActivate decides between equipping,
 * reserving, or asking the player to swap with the item already equipped in the same category. It
 * uses card zoom dialogs, and its confirm paths end in OnActivatedHandled, which bumps the history
 * count and pops the activation menu if this card pushed it. OnEquip, OnUnequip and the
 * DefenceValue setter together keep the defence stat's offset in step with the card's defence
 * value. The class also supplies shop valuation, showcase data and editor validation, including
 * the nested unlock goal type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using Fentera.Data;
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Serialization;
using Object = UnityEngine.Object;

public class EquipmentCard : Card, IPurchasable, IMetaModifierOwner, IShowcaseable, IEquippableCard
{
    /// <summary>
    /// Per-profile counts keyed by card id; HistoryCount reads and writes this card's entry through
    /// HistoryUtils.
    /// </summary>
    public static Dictionary<string, int> EquipmentHistory
    {
        get
        {
            return ProfileManager.Instance.Profile.EquipmentHistory;
        }
    }

    [SerializeField] CardData m_cardData;
    [SerializeField] EquipmentRef m_equipment;
    /// <summary>
    /// Exposed through MetaModifiers for the purchasable interface.
    /// </summary>
    [SerializeField] List<MetaModifier> m_metaModifiers = new List<MetaModifier>();
    /// <summary>
    /// Gold value used by Value, except for an artifact whose quantity has reached zero.
    /// </summary>
    [SerializeField] int m_value;
    /// <summary>
    /// Gold value reported instead of m_value once an artifact's ArtifactQuantity is 0.
    /// </summary>
    [SerializeField] int m_consumedValue;
    /// <summary>
    /// Hidden in the inspector; after deserialization it is replaced whenever m_requiredFameString
    /// holds JSON.
    /// </summary>
    [SerializeField][HideInInspector] BBParameter<int> m_requiredFame = 0;
    [SerializeField]
    private string m_requiredFameString;
    [SerializeField, IncludeParseVariables] CombatUnlockGoal m_unlockGoal;
    /// <summary>
    /// Subscribed and unsubscribed only through SubscribeInventoryEventListeners and
    /// UnsubscribeInventoryEventListeners.
    /// </summary>
    [SerializeField] List<EventListener> m_inventoryEventListeners = new List<EventListener>();
    /// <summary>
    /// Asset bundle key for the showcase theme; an empty string makes ShowcaseTheme return null.
    /// </summary>
    [SerializeField, AssetBundleLink(typeof(ShowcaseTheme), "showcaseThemes", false)] string m_showcaseTheme;

    private Ability m_ability;
    /// <summary>
    /// Set when this card's activation pushed the activation menu, so OnActivatedHandled pops it
    /// once and then clears the flag.
    /// </summary>
    bool m_isActivationMenuOwner = false;

    /// <summary>
    /// Filled in Awake; CanEquip passes only if every entry's Check succeeds.
    /// </summary>
    List<CardRequirement> m_equipRequirements = new List<CardRequirement>();

    public override CardData CardData
    {
        get { return m_cardData; }
        protected set{ m_cardData= value; }
    }

    public EquipmentRef Equipment
    {
        get { return m_equipment; }
        set { m_equipment = value; }
    }

    /// <summary>
    /// With no equipment reference the category reads as Weapon, so weapon-gated properties take
    /// their weapon branch for such a card.
    /// </summary>
    public global::Equipment.EquipmentType EquipmentCategory
    {
        get
        {
            return m_equipment != null ? m_equipment.Type : global::Equipment.EquipmentType.Weapon;
        }
    }

    public Ability Ability { get { return m_ability; } set { m_ability = value; } }

    public override CardType CardType
    {
        get { return CardType.Equipment; }
    }

    public BBParameter<int> RequiredFameParameter
    {
        get { return m_requiredFame; }
        set { m_requiredFame = value; }
    }

    public CombatUnlockGoal TokenUnlockGoal
    {
        get { return m_unlockGoal; }
    }

    public override bool AlwaysSeen
    {
        get { return false; }
    }

    public override IStringLibraryReader SimpleTypeDesc
    {
        get
        {
            return GlobalStrings.Instance.Equipment;
        }
    }

    public override Type ActivationConfigType
    {
        get
        {
            return typeof(EquipmentCardActivationConfig);
        }
    }

    public override object[] DetailedTypeDescParams
    {
        get
        {
            return new object[]
            {
                new StringReaderParam(CardTypeString, GlobalStringLibrary.Instance),
                new StringReaderParam(SimpleTypeDesc, GlobalStringLibrary.Instance)
            };
        }
    }

    public override string Sting
    {
        get
        {
            string sting = base.Sting;
            // An empty or null base sting falls back to the generic equipment sting.
            return string.IsNullOrEmpty(sting) ? "sting_equipment" : sting;
        }
    }

    public override IStringLibraryReader CardTypeString
    {
        get
        {
            // Any category not listed here throws rather than returning a string.
            switch(EquipmentCategory)
            {
                case global::Equipment.EquipmentType.Weapon:
                    return GlobalStrings.Instance.WeaponType;
                case global::Equipment.EquipmentType.Shield:
                    return GlobalStrings.Instance.Shield;
                case global::Equipment.EquipmentType.Armour:
                    return GlobalStrings.Instance.Armour;
                case global::Equipment.EquipmentType.Helm:
                    return GlobalStrings.Instance.Helm;
                case global::Equipment.EquipmentType.Artifact:
                    return GlobalStrings.Instance.Artifact;
                case global::Equipment.EquipmentType.Ring:
                    return GlobalStrings.Instance.Ring;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public override object[] CardTypeStringParams
    {
        get
        {
            // Weapons add their handedness string as a format parameter; other equipment uses the
            // base parameters.
            var weapon = Equipment as WeaponRef;
            if (weapon != null)
            {
                return new object[] {
                    new StringReaderParam(GlobalStrings.Instance.GetHandednessString(weapon.Handedness), GlobalStringLibrary.Instance)
                };
            }
            return base.CardTypeStringParams;
        }
    }

    public bool CanEquip
    {
        get
        {
            // An empty requirement list, as before Awake runs, lets the card be equipped.
            foreach (CardRequirement requirement in m_equipRequirements)
            {
                if (requirement.Check(this) == false)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// The key data holds damage before the player multiplier. The getter multiplies and the setter
    /// divides, so a value written is read back unchanged. Example: multiplier 1.5 and stored 10
    /// reads 15; setting 30 stores 20.
    /// </summary>
    public float WeaponDamage
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                var weapon = Equipment as WeaponRef;
                float defaultDamage = weapon != null ? weapon.Damage : 0f;
                // Without a stored override, the reference's damage (or 0 when it is not a
                // WeaponRef) is scaled by the multiplier.
                return CardData.KeyData.GetFloat("WeaponDamage", defaultDamage) * Player.Instance.WeaponDamageMultiplier;
            }
            return 0f;
        }
        set
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                CardData.KeyData.SetFloat("WeaponDamage", value / Player.Instance.WeaponDamageMultiplier);
            }
        }
    }

    /// <summary>
    /// Like WeaponDamage but ignores any key-data override, still applying the player multiplier.
    /// </summary>
    public float DefaultWeaponDamage
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                var weapon = Equipment as WeaponRef;
                float defaultDamage = weapon != null ? weapon.Damage : 0f;
                return defaultDamage * Player.Instance.WeaponDamageMultiplier;
            }
            return 0f;
        }
    }

    /// <summary>
    /// Unlike damage, speed is stored and returned without any multiplier.
    /// </summary>
    public float WeaponSpeed
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                var weapon = Equipment as WeaponRef;
                float defaultSpeed = weapon != null ? weapon.Speed : 0f;
                return CardData.KeyData.GetFloat("WeaponSpeed", defaultSpeed);
            }
            return 0f;
        }
        set
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                CardData.KeyData.SetFloat("WeaponSpeed", value);
            }
        }
    }

    public float DefenceValue
    {
        get
        {
            var defenceEquipment = Equipment as DefenceEquipmentRef;
            // Non-defence equipment always reads 0; otherwise an override in key data wins over
            // the reference's value.
            return defenceEquipment != null ? CardData.KeyData.GetFloat("DefenceValue", defenceEquipment.DefenceValue) : 0f;
        }
        // Only DefenceEquipmentRef cards store a value; other cards ignore the write.
        set
        {
            var defenceEquipmentRef = Equipment as DefenceEquipmentRef;
            if (defenceEquipmentRef != null)
            {
                // Delta is taken against the current value before the new one is stored; reading
                // DefenceValue after SetFloat would give 0 and leave the stat unchanged.
                float delta = value - DefenceValue;
                // While equipped, OnEquip has already added the old value to the stat offset, so
                // only the difference is applied. Example: equipped at 5, set to 8 shifts the
                // offset by +3.
                if (IsEquipped)
                {
                    defenceEquipmentRef.Stat.SetOffset(defenceEquipmentRef.Stat.GetOffset() + delta);
                }
                CardData.KeyData.SetFloat("DefenceValue", value);
            }
        }
    }

    public float DefaultDefenceValue
    {
        get
        {
            var defenceEquipment = Equipment as DefenceEquipmentRef;
            return defenceEquipment != null ? defenceEquipment.DefenceValue : 0f;
        }
    }

    /// <summary>
    /// Returns -1 for non-artifacts; an artifact without an ArtifactRef defaults to a quantity of
    /// 1.
    /// </summary>
    public int ArtifactQuantity
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Artifact)
            {
                var artifact = Equipment as ArtifactRef;
                int defaultQuantity = artifact != null ? artifact.Quantity : 1;
                return CardData.KeyData.GetInt("ArtifactQuantity", defaultQuantity);
            }
            return -1;
        }
        set
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Artifact)
            {
                CardData.KeyData.SetInt("ArtifactQuantity", value);
            }
        }
    }
    
    public bool ArtifactQuantityAppliesPerCombat
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Artifact)
            {
                var artifact = Equipment as ArtifactRef;
                return artifact != null && artifact.QuantityAppliesPerCombat;
            }

            return false;
        }
    }

    /// <summary>
    /// Only armour has a bash counter; other categories read 0 and ignore writes.
    /// </summary>
    public int BashCounter
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Armour)
            {
                var armour = Equipment as ArmourRef;
                int defaultQuantity = armour != null ? armour.CountersForChargedBash : 0;
                return CardData.KeyData.GetInt("BashCounter", defaultQuantity);
            }
            return 0;
        }
        set
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Armour)
            {
                CardData.KeyData.SetInt("BashCounter", value);
            }
        }
    }

    /// <summary>
    /// The default comes from an AbilityRef component on the equipment, or 0 without one; only
    /// weapons use this counter.
    /// </summary>
    public int AbilityAttackCounter
    {
        get
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                var ability = Equipment.GetComponent<AbilityRef>();
                int defaultCounter = ability != null ? ability.AttackCounterTarget : 0;
                return CardData.KeyData.GetInt("AbilityAttackCounter", defaultCounter);
            }
            return 0;
        }
        set
        {
            if (EquipmentCategory == global::Equipment.EquipmentType.Weapon)
            {
                CardData.KeyData.SetInt("AbilityAttackCounter", value);
            }
        }
    }
    
    /// <summary>
    /// Not gated by category; any equipment with an AbilityRef reports its cooldown, others 0.
    /// </summary>
    public float AbilityCooldown
    {
        get
        {
            var ability = Equipment.GetComponent<AbilityRef>();
            return ability == null ? 0f : ability.Cooldown;
        }
    }

    public int HistoryCount
    {
        get { return HistoryUtils.GetHistoryCount(EquipmentHistory, CardData.Id); }
        set { HistoryUtils.SetHistoryCount(EquipmentHistory, CardData.Id, value); }
    }

    /// <summary>
    /// A negative replacement priority on the equipment means the card's gold value is used
    /// instead, e.g. -1 with a gold value of 40 yields 40.
    /// </summary>
    public float ReplacementPriority
    {
        get
        {
            var replacementPriority = Equipment.ReplacementPriority;
            return replacementPriority < 0f
                ? Value(ShopState.ShopCurrency.Gold)
                : replacementPriority;
        }
    }

    /// <summary>
    /// The fame-ignoring cheat makes every card's requirement 0.
    /// </summary>
    public int RequiredFame
    {
        get
        {
            return DebugMenu_Cheats.IgnoreFame
                ? 0
                : m_requiredFame.value;
        }
    }

    #region EquipmentStatType

    /// <summary>
    /// Looks up stat data for this card; the setter assigns Count on the object returned by the
    /// lookup.
    /// </summary>
    public int EquipmentStat
    {
        get
        {
            var data = EquipmentStats.Instance.GetDataForCard(this);
            return data.Count;
        }
        set
        {
            var data = EquipmentStats.Instance.GetDataForCard(this);
            data.Count = value;
        }
    }

    /// <summary>
    /// Same as EquipmentStat but always in the Global table, keyed by card id.
    /// </summary>
    public int GlobalEquipmentStat
    {
        get
        {
            var data = EquipmentStats.Instance.GetDataForCard(EquipmentStatType.Global, CardData.Id);
            return data.Count;
        }
        set
        {
            var data = EquipmentStats.Instance.GetDataForCard(EquipmentStatType.Global, CardData.Id);
            data.Count = value;
        }
    }

    /// <summary>
    /// Same as EquipmentStat but always in the Challenge table, keyed by card id.
    /// </summary>
    public int ChallengeEquipmentStat
    {
        get
        {
            var data = EquipmentStats.Instance.GetDataForCard(EquipmentStatType.Challenge, CardData.Id);
            return data.Count;
        }
        set
        {
            var data = EquipmentStats.Instance.GetDataForCard(EquipmentStatType.Challenge, CardData.Id);
            data.Count = value;
        }
    }

    #endregion

    /// <summary>
    /// Comparator for sorting cards by slot order, usable with List.Sort.
    /// </summary>
    public static int CompareEquipmentType(EquipmentCard a_cardA, EquipmentCard a_cardB)
    {
        var aOrder = GetEquipmentOrder(a_cardA.EquipmentCategory);
        var bOrder = GetEquipmentOrder(a_cardB.EquipmentCategory);
        return aOrder.CompareTo(bOrder);
    }

    /// <summary>
    /// Slot order is Weapon, Shield, Artifact, Armour, Helm, Ring; this is not the order used by
    /// CardTypeString. Unknown values throw.
    /// </summary>
    public static int GetEquipmentOrder(global::Equipment.EquipmentType a_equipmentType)
    {
        switch (a_equipmentType)
        {
            case global::Equipment.EquipmentType.Weapon: return 0;
            case global::Equipment.EquipmentType.Shield: return 1;
            case global::Equipment.EquipmentType.Artifact: return 2;
            case global::Equipment.EquipmentType.Armour: return 3;
            case global::Equipment.EquipmentType.Helm: return 4;
            case global::Equipment.EquipmentType.Ring: return 5;
            default: throw new ArgumentOutOfRangeException("a_equipmentType", a_equipmentType, null);
        }
    }

    /// <summary>
    /// Requirements are attached as components here. Every card gets a fame requirement; only
    /// shields get the shield/weapon requirement, decided by the equipment reference present at
    /// Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Setup card's equip requirements
        m_equipRequirements.Add(gameObject.AddComponent<FameCardRequirement>());
        if (Equipment is ShieldRef)
        {
            m_equipRequirements.Add(gameObject.AddComponent<ShieldWeaponCardRequirement>());
        }
    }

    /// <summary>
    /// Before leaving the player, an equipped card is unequipped unless it is going to the
    /// inventory, and a reserved card is unreserved unless it is going to the reserve deck. The
    /// two-argument callbacks are adapted to the one-argument callback.
    /// </summary>
    public override void ReleaseFromPlayer(CardContainer a_targetContainer, Action<Card> a_callback)
    {
        if (IsEquipped && a_targetContainer != DeckManager.Instance.InventoryContainer)
        {
            PlayerEquipment.Unequip(this, true, (c, cc) => a_callback(c));
        }
        else if (IsReserved && a_targetContainer != DeckManager.Instance.ReserveDeck)
        {
            PlayerEquipment.Unreserve(this, (c, cc) => a_callback(c));
        }
        else
        {
            base.ReleaseFromPlayer(a_targetContainer, a_callback);
        }
    }

    /// <summary>
    /// Discarding drops the per-card overrides, so a later use starts from the equipment defaults.
    /// </summary>
    protected override void OnDiscard()
    {
        base.OnDiscard();
        ClearScratchData();
    }

    /// <summary>
    /// Deletes the damage, speed, defence, artifact quantity and ability counter overrides from key
    /// data.
    /// </summary>
    public void ClearScratchData()
    {
        CardData.KeyData.DeleteFloatKey("WeaponDamage");
        CardData.KeyData.DeleteFloatKey("WeaponSpeed");
        CardData.KeyData.DeleteFloatKey("DefenceValue");
        CardData.KeyData.DeleteIntKey("ArtifactQuantity");
        CardData.KeyData.DeleteIntKey("AbilityAttackCounter");
    }
    
    /// <summary>
    /// Loadout placement without prompts: reserve if the slot is taken, and reserve a shield while
    /// a weapon that is not one-handed is held, remembering it as the last shield. Otherwise the
    /// card is equipped.
    /// </summary>
    public override void LoadoutActivate()
    {
        EquipmentCard equippedCard = Inventory.GetEquippedCard(Player.Instance.InventoryData, EquipmentCategory);
        if (equippedCard != null)
        {
            PlayerEquipment.Reserve(this, DeckManager.Instance.ReserveDeck);
        }
        else if (EquipmentCategory == global::Equipment.EquipmentType.Shield && Player.Instance.InventoryData.Weapon != null && Player.Instance.InventoryData.Weapon.Prefab.Handedness != Handedness.OneHanded)
        {
            PlayerEquipment.Reserve(this, DeckManager.Instance.ReserveDeck);
            Inventory.SetLastShield(Player.Instance.InventoryData, Equipment as ShieldRef, this);
        }
        else
        {
            PlayerEquipment.Equip(this);
        }
        Player.Instance.SeeCard(this);
        // Loadout placement always counts toward history, unlike OnActivatedHandled, which checks
        // where the card ended up.
        HistoryCount += 1;
    }

    protected override void OnActivate(Action<Card> a_callback)
    {
        // Selection of this card is blocked while activation is in progress.
        UISelection.BlockSelection(Selectable);
        var menuManager = MenuManager.Instance;
        // The activation menu is pushed only if it is not already current at its priority, so
        // nested activations do not push it twice.
        m_isActivationMenuOwner = MenuManager.Instance.CurrentMenu(menuManager.ActivationMenu.Priority) != menuManager.ActivationMenu;
        if (m_isActivationMenuOwner)
            menuManager.Push(menuManager.ActivationMenu);

        // A card already shown in the zoom container acts directly instead of opening another
        // zoom.
        bool isZoomedCard = Container == UI3D.Instance.CardZoom.Container;

        // Card cannot be equipped now, so the only outcome offered is reserving it.
        if (!Inventory.CanEquip(Player.Instance.InventoryData, this))
        {
            if (!isZoomedCard)
            {
                Action<Card> equipAction = c => OnActivate_Reserve(c as EquipmentCard, a_callback);                
                // Only the fame requirement is singled out; a failed shield/weapon requirement
                // falls through to the plain reserve prompt.
                CardRequirement failedRequirement = m_equipRequirements.FirstOrDefault(r => r is FameCardRequirement && ((FameCardRequirement)r).Check(this) == false);
                if (failedRequirement != null)
                {
                    Voice.Instance.PostTrigger(Voice.Trigger.FameRequirementFailed);
                    StatHand statHand = DeckManager.Instance.StatHand;
                    // With a fame card present, it is moved into the fame notification slot, and
                    // confirming goes through OnActivate_FameLocked so the notification is cleared
                    // before reserving.
                    if (statHand.FameCard != null)
                    {
                        statHand.FameCard.ShowFameRequirement(this);
                        CardContainer.ArrangeData data = new CardContainer.ArrangeData
                        {
                            Card = statHand.FameCard,
                            Cards = new List<Card>{statHand.FameCard},
                            Parent = statHand.FameNotification.Node,
                            Layout = statHand.FameNotification.Layout,
                            Duration = statHand.FameNotification.AddDuration
                        };
                        CardContainer.ArrangeCard(data);
                        equipAction = c => OnActivate_FameLocked(statHand.FameCard, c as EquipmentCard, a_callback);
                    }
                }
                
                // Equipment is not available, offer to reserve it.
                var zoomData = new CardZoom.ZoomData
                {
                    Card = this,
                    EventType = typeof(CardEventAddCardToEncounter),
                    ConfirmAction = equipAction,
                    ConfirmText = UIStrings.Instance.Reserve,
                    InfoPanel = UI2D.Instance.NewCardInfoPanel,
                    Position = CardZoom.PositionType.Right,
                    Sting = Sting
                };
                UI3D.Instance.CardZoom.Zoom(zoomData);
            }
            else if (!IsReserved)
            {
                // Equipment is not available and can reserve the item.
                OnActivate_Reserve(this, a_callback);
            }
            else
            {
                // Equipement is not available and can't reserve. Move the item back to the reserve container.
                var data = new Card.DealData
                {
                    Card = this,
                    ToContainer = DeckManager.Instance.ReserveDeck,
                    Callback = (c, cc) => OnActivatedHandled(a_callback)
                };
                // An already reserved card that cannot be equipped is dealt back to the reserve
                // deck, which still finishes through OnActivatedHandled.
                Card.Deal(data);
            }
        }
        else
        {
            // Can equip; what happens depends on whether the slot for this category is occupied.
            EquipmentCard existingCard = Inventory.GetEquippedCard(Player.Instance.InventoryData, EquipmentCategory);

            // No existing card, equip this one.
            if (existingCard == null)
            {
                if (!isZoomedCard)
                {
                    var zoomData = new CardZoom.ZoomData
                    {
                        Card = this,
                        EventType = typeof(CardEventAddCardToEncounter),
                        ConfirmAction = c => OnActivate_Equip(c as EquipmentCard, a_callback),
                        ConfirmText = UIStrings.Instance.Equip,
                        InfoPanel = UI2D.Instance.NewCardInfoPanel,
                        Position = CardZoom.PositionType.Right,
                        Sting = Sting
                    };
                    UI3D.Instance.CardZoom.Zoom(zoomData);
                }
                else
                {
                    OnActivate_Equip(this, a_callback);
                }
            }
            // There's an existing card, prompt the player.
            else
            {
                // Slot occupied. Confirming unequips the existing card, reserves it, then equips
                // this one through UnequipExistingCard and the steps chained after it.
                var zoomData = new CardZoom.ZoomData
                {
                    Card = this,
                    ConfirmAction = c => UnequipExistingCard(this, existingCard, a_callback),
                    InfoPanel = UI2D.Instance.NewCardInfoPanel,
                    Position = CardZoom.PositionType.Right,
                    Sting = Sting
                };

                // There's an existing card, but allow equipping
                bool shouldForceEquip = false;
                // An activation config with ForceEquip offers only the equip confirmation, with no
                // cancel choice.
                var equipmentActivationConfig = ActivationConfig as EquipmentCardActivationConfig;
                if (equipmentActivationConfig != null)
                {
                    shouldForceEquip = equipmentActivationConfig.ForceEquip;
                }
                
                if (shouldForceEquip)
                {
                    zoomData.ConfirmText = UIStrings.Instance.Equip;
                }
                // There's an existing card, prompt if the player wants to reserve.
                else
                {
                    zoomData.ConfirmText = UIStrings.Instance.Yes;
                    // Choosing No goes to OnUseExistingCard, which reaches OnActivate_Equip; that
                    // finds the slot still occupied and reserves this card.
                    zoomData.CancelAction = c => OnUseExistingCard(this, a_callback);
                    zoomData.CancelText = UIStrings.Instance.No;
                    zoomData.TitleText = UIStrings.Instance.EquipPrompt;
                    zoomData.TitleArgs = new[]
                    {
                        new StringReaderParam(Title, StringLibrary)
                    };
                    // The old card's info panel is filled only once the zoom arrives, so it can be
                    // compared side by side.
                    zoomData.OnZoomArrived = z => UI2D.Instance.OldCardInfoPanel.Set(existingCard);
                }

                UI3D.Instance.CardZoom.Zoom(zoomData);
            }
        }
    }

    /// <summary>
    /// Two cards count as the same subtype when both are equipment of the same category; a
    /// non-equipment card never matches.
    /// </summary>
    public override bool IsSubtypeEqual(Card a_card)
    {
        EquipmentCard equipmentCard = a_card as EquipmentCard;
        if (equipmentCard == null)
        {
            return false;
        }

        return equipmentCard.EquipmentCategory == EquipmentCategory;
    }

    /// <summary>
    /// Re-checks the slot at call time, because the player may have been prompted in between. If
    /// the slot is still taken this card is reserved; otherwise the equip effect plays and the card
    /// is equipped.
    /// </summary>
    void OnActivate_Equip(EquipmentCard a_card, Action<Card> a_callback)
    {
        EquipmentCard existingCard = Inventory.GetEquippedCard(Player.Instance.InventoryData, a_card.EquipmentCategory);

        if (existingCard != null)
        {
            OnActivate_Reserve(this, a_callback);
        }
        else
        {
            TriggerEquipEffect();
            PlayerEquipment.Equip(this, (c, cc) => OnActivatedHandled(a_callback));
        }
    }

    /// <summary>
    /// Clears the fame requirement display and repositions the fame card's container before
    /// reserving, undoing the arrangement made in OnActivate.
    /// </summary>
    private void OnActivate_FameLocked(FameStatCard a_fameCard, EquipmentCard a_card, Action<Card> a_callback)
    {
        a_fameCard.ShowFameRequirement(null);
        a_fameCard.Container.RepositionCards(null);
        OnActivate_Reserve(a_card, a_callback);
    }

    private void OnActivate_Reserve(EquipmentCard a_card, Action<Card> a_callback)
    {
        PlayerEquipment.Reserve(a_card, DeckManager.Instance.ReserveDeck, (c, cc) => OnActivatedHandled(a_callback));
    }

    /// <summary>
    /// First of the swap steps: clear the old-card panel, unequip the existing card, then reserve
    /// it in the callback.
    /// </summary>
    void UnequipExistingCard(EquipmentCard a_newCard, EquipmentCard a_existingCard, Action<Card> a_callback)
    {
        UI2D.Instance.OldCardInfoPanel.Set(null);
        PlayerEquipment.Unequip(a_existingCard, false, (c, cc) => ReserveExistingCard(a_newCard, a_existingCard, a_callback));
    }

    /// <summary>
    /// Reserves the displaced card, then continues to equip the new one once the reserve completes.
    /// </summary>
    void ReserveExistingCard(EquipmentCard a_newCard, EquipmentCard a_existingCard, Action<Card> a_callback)
    {
        PlayerEquipment.Reserve(a_existingCard, DeckManager.Instance.ReserveDeck,
            (c, cc) => OnExistingCardHandled(a_newCard, a_callback));
    }

    void OnUseExistingCard(EquipmentCard a_card, Action<Card> a_callback)
    {
        OnExistingCardHandled(a_card, a_callback);
    }

    /// <summary>
    /// Shared finish for both swap answers: attempt the equip, clear the old-card panel and post
    /// the equip prompt voice trigger.
    /// </summary>
    void OnExistingCardHandled(EquipmentCard a_newCard, Action<Card> a_callback)
    {
        OnActivate_Equip(a_newCard, a_callback);
        UI2D.Instance.OldCardInfoPanel.Set(null);
        Voice.Instance.PostTrigger(Voice.Trigger.EquipPrompt);
    }

    /// <summary>
    /// End of every activation path. History only increments if the card actually ended up equipped
    /// or in reserve; the menu is popped only by the activation that pushed it.
    /// </summary>
    private void OnActivatedHandled(Action<Card> a_callback)
    {
        var inventory = Player.Instance.InventoryData;
        if (inventory.EquippedCards.Contains(this) || inventory.Reserve.Contains(this))
        {
            HistoryCount += 1;
        }
        if (m_isActivationMenuOwner)
        {
            m_isActivationMenuOwner = false;
            MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
        }
        EndActivate(a_callback);
    }

    public void TriggerEquipEffect()
    {
        // The effect name comes from the lower-cased category, e.g. Weapon gives "equip_weapon".
        string effect = "equip_" + EquipmentCategory.ToString().ToLower();
        TriggerEffect(effect);
    }

    /// <summary>
    /// Adds this card's defence to the stat offset; OnUnequip subtracts the value current at that
    /// time. Because the DefenceValue setter adjusts the offset while equipped, the pair cancels
    /// out. Example: equip at 5 (+5), raise to 8 (+3), unequip (-8).
    /// </summary>
    public void OnEquip()
    {
        EquipmentRef equipmentRef = Equipment;

        DefenceEquipmentRef defenceEquip = equipmentRef as DefenceEquipmentRef;
        if (defenceEquip != null)
        {
            defenceEquip.Stat.SetOffset(defenceEquip.Stat.GetOffset() + DefenceValue);
        }
    }

    /// <summary>
    /// Removes the card's current defence value from the stat offset; non-defence equipment has no
    /// effect.
    /// </summary>
    public void OnUnequip()
    {
        EquipmentRef equipmentRef = Equipment;

        DefenceEquipmentRef defenceEquip = equipmentRef as DefenceEquipmentRef;
        if (defenceEquip != null)
        {
            defenceEquip.Stat.SetOffset(defenceEquip.Stat.GetOffset() - DefenceValue);
        }
    }

    public void SubscribeInventoryEventListeners()
    {
        SubscribeEventListeners(this, m_inventoryEventListeners);
    }

    public void UnsubscribeInventoryEventListeners()
    {
        UnsubscribeEventListeners(this, m_inventoryEventListeners);
    }

    /// <summary>
    /// Membership is checked against the player's equipped card list, not against the card's
    /// container.
    /// </summary>
    public bool IsEquipped
    {
        get { return Player.Instance.InventoryData.EquippedCards.Contains(this); }
    }

    /// <summary>
    /// Membership is checked against the player's reserve list.
    /// </summary>
    public bool IsReserved
    {
        get { return Player.Instance.InventoryData.Reserve.Contains(this); }
    }

    /// <summary>
    /// The JSON string takes precedence over the directly serialized parameter when present.
    /// </summary>
    public override void OnAfterDeserialize()
    {
        base.OnAfterDeserialize();
        if (!string.IsNullOrEmpty(m_requiredFameString))
        {
            m_requiredFame = JSONSerializer.Deserialize<BBParameter<int>>(m_requiredFameString);
        }
    }
    public override void OnBeforeSerialize()
    {
        base.OnBeforeSerialize();
    }

    #region IPurchasable

    public List<MetaModifier> MetaModifiers
    {
        get { return m_metaModifiers; }
    }

    /// <summary>
    /// Points use the sacrificed-equipment score stat; Gold and any other currency return the
    /// player's gold.
    /// </summary>
    public Stat<int> Stat(ShopState.ShopCurrency a_currency)
    {
        switch (a_currency)
        {
            case ShopState.ShopCurrency.Gold:
                return Player.Instance.Gold;
            case ShopState.ShopCurrency.Points:
                return Player.Instance.RunScoreStats[ScoreCategoryEnum.SacrificedEquipment];
        }

        return Player.Instance.Gold;
    }

    /// <summary>
    /// Gold returns the consumed value for a used-up artifact (quantity 0), otherwise m_value.
    /// Points returns the card's score value. Any other currency uses the same rule as Gold.
    /// </summary>
    public int Value(ShopState.ShopCurrency a_currency)
    {
        switch (a_currency)
        {
            case ShopState.ShopCurrency.Gold:
                if (EquipmentCategory == global::Equipment.EquipmentType.Artifact && ArtifactQuantity == 0)
                {
                    return m_consumedValue;
                }
                else
                {
                    return m_value;
                }
            case ShopState.ShopCurrency.Points:
                return ScoreValue;
        }

        if (EquipmentCategory == global::Equipment.EquipmentType.Artifact && ArtifactQuantity == 0)
        {
            return m_consumedValue;
        }
        return m_value;
    }

    #endregion

    #region IShowcaseable

    public IStringLibraryReader ShowcaseTitle
    {
        get { return Title; }
    }

    public StringLibrary ShowcaseTitleStringLibrary
    {
        get { return StringLibrary; }
    }

    public IStringLibraryReader ShowcaseDescription
    {
        get
        {
            return Equipment.ShowCaseDescription;
        }
    }

    public StringLibrary ShowcaseDescriptionStringLibrary
    {
        get { return Equipment.StringLibrary; }
    }

    /// <summary>
    /// An alias, when set, supplies the showcase id in place of the card's own id.
    /// </summary>
    public string ShowcaseId
    {
        get
        {
            string defaultId = CardData.Id;
            return Alias.IsNull ? defaultId : Alias.Id;
        }
    }

    /// <summary>
    /// Loaded from the asset bundle each time the property is read.
    /// </summary>
    public ShowcaseTheme ShowcaseTheme
    {
        get
        {
            return string.IsNullOrEmpty(m_showcaseTheme)
                ? null
                : AssetBundleManager.Instance.LoadAsset<ShowcaseTheme>(m_showcaseTheme);
        }
    }
    
    #endregion

    #region CombatUnlockGoal
    /// <summary>
    /// Editor validation also checks the equipment reference.
    /// </summary>
    public override IEnumerable<IValidatable> Validatables
    {
        get
        {
            yield return Equipment;
        }            
    }

    /// <summary>
    /// Both checks report only through the callback; with no callback, failures are silent.
    /// </summary>
    public override void Validate(Object a_context, Action<Object, string> a_failCallback = null)
    {
        base.Validate(a_context, a_failCallback);
            
        // Flags a token card whose unlock goal is active (GoalTime not None) but whose target type
        // is still the enum's zero value.
        if (TokenOwner != null && TokenUnlockGoal.TargetType == 0 && TokenUnlockGoal.GoalTime != EquipmentStatType.None)
        {
            var error = "EquipmentCard TokenUnlockGoal has no target";
            if (a_failCallback != null)
                a_failCallback(this, error);
        }

        if (Equipment == null)
        {
            var error = "EquipmentCard has no equipment reference";
            if (a_failCallback != null)
                a_failCallback(this, error);
        }
    }

    /// <summary>
    /// Unlock goal settings for a token card, serialized with the card. Quantity follows the same
    /// JSON override pattern as the card's required fame.
    /// </summary>
    [Serializable]
    public class CombatUnlockGoal : ISerializationCallbackReceiver
    {
        public EquipmentStatType GoalTime;
        public ActionType Action;
        public CreatureType TargetType;
        [SerializeField]
        public BBParameter<int> Quantity = 0;
        [SerializeField] [HideInInspector]
        private string m_QuantityString;
        [IncludeParseVariables]
        public VariableString UnlockDescription;

        /// <summary>
        /// Non-empty JSON in m_QuantityString replaces the serialized Quantity.
        /// </summary>
        public void OnAfterDeserialize()
        {
            if (!string.IsNullOrEmpty(m_QuantityString)) {
                Quantity = JSONSerializer.Deserialize<BBParameter<int>>(m_QuantityString);  
            }
        }

        public void OnBeforeSerialize()
        { }
    }
    
    public enum ActionType
    {
        KillUsingAnything,
        KillUsingItem,
        AbilityUse,
        ProneFinisher,
        Counter,
        Reflect,
        Riposte,
        BashBlock,
        ArmourBreak,
        HitUsingThis,
        PlayerHit,
        ChargedBash
    }
    
    /// <summary>
    /// Global and Challenge select the stat tables used by the equipment stat properties; None
    /// marks the unlock goal as unused in Validate.
    /// </summary>
    public enum EquipmentStatType
    {
        Global,
        Challenge,
        None
    }
    #endregion
}
