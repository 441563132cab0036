/*
 * Keeps the player's profile collection and active slot in memory and moves whole runs between
 * live game systems and a serialisable SaveData. Awake takes the current platform and subscribes
 * to its save, load and delete callbacks, and OnDestroy unsubscribes them. LoadAsync clears the
 * collection and asks the platform to load. OnProfileLoaded then stores the result, or resets and
 * saves a fresh collection if loading failed. SetPlayerProfile or LoadMostRecentSave picks a slot
 * and decodes its Profile. SaveProgress gathers every system's state into Profile.SaveData, and
 * SaveAsync writes Profile back into its slot before the platform saves the entire collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using Fentera.Data;
using Fentera.Platform;
using UnityEngine;
using NodeCanvas.Framework;
using Fentera.Platform.Models;

public class ProfileManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// True only while LoadProgress is rebuilding a run, so other code can tell restored state
    /// apart from live play.
    /// </summary>
    private bool m_isLoadingProgress;
    /// <summary>
    /// Raised from OnProfileSaved after every platform save callback, whether or not the save
    /// succeeded.
    /// </summary>
    public System.Action OnSaveComplete;
    /// <summary>
    /// Raised from OnProfileLoaded only when a collection is held after loading, including the
    /// replacement collection built on failure.
    /// </summary>
    public System.Action OnLoadComplete;

    //Platform containing current profile load/save implementations
    private global::Fentera.Platform.IPlatform m_currentPlatform;

    /// <summary>
    /// Index into ProfileCollection.Slots. Negative means no slot is chosen, and SaveSlotData then
    /// returns null.
    /// </summary>
    public int SaveSlot { get; set; }
    /// <summary>
    /// Null from LoadAsync until the platform's load callback assigns it or Reset builds a new one.
    /// </summary>
    public ProfileCollectionData ProfileCollection { get; private set; }
    public ProfileData Profile { get; private set; }
    public static ProfileManager Instance { get; private set; }
    /// <summary>
    /// Set true once the platform's load callback has run, even when loading failed and a new
    /// collection was made.
    /// </summary>
    public bool IsProfileLoaded { get; private set; }

    public bool IsLoadingProgress
    {
        get { return m_isLoadingProgress; }
    }

    /// <summary>
    /// Slot entry for the active SaveSlot. It indexes ProfileCollection directly, so it must not be
    /// read before a collection is loaded when SaveSlot is non-negative.
    /// </summary>
    public SlotData SaveSlotData
    {
        get
        {
            if (SaveSlot >= 0)
                return ProfileCollection.Slots[SaveSlot];

            return null;
        }
    }

    private void Awake()
    {
        // The static Instance and the platform hooks are set here. Any caller reaching
        // ProfileManager.Instance before this Awake runs sees null.
        Instance = this;
        m_currentPlatform = PlatformLocator.GetCurrentPlatform();
        // Platform results come back asynchronously through these events rather than from the
        // Save/Load calls themselves.
        m_currentPlatform.OnProfileSaved += OnProfileSaved;
        m_currentPlatform.OnProfileLoaded += OnProfileLoaded;
        m_currentPlatform.OnProfileDeleted += OnProfileDeleted;
    }

    private void OnDestroy()
    {
        //Unhook from and Release Platform Services
        m_currentPlatform.OnProfileSaved -= OnProfileSaved;
        // Must mirror the subscriptions made in Awake so the platform no longer calls into a
        // destroyed component.
        m_currentPlatform.OnProfileLoaded -= OnProfileLoaded;
        m_currentPlatform.OnProfileDeleted -= OnProfileDeleted;
        Instance = null;
    }

    #region Save / Load / Update
    public void SaveAsync(bool a_saveCurrentProfile = true)
    {
        Debug.LogWarning("Async Save Started");

        // Copies the in-memory Profile into its slot first. Without this step the platform would
        // save the collection's stale slot data. Pass false when Profile is not meant to be
        // written, as after a failed load.
        if (a_saveCurrentProfile)
            ProfileUtils.WriteProfileToSlot(Profile, ProfileCollection, SaveSlot);

        // Saves the entire collection, so every slot is written, not just the active one;
        // completion is reported through OnProfileSaved.
        m_currentPlatform.SaveProfileAsync(ProfileCollection);
    }

    /// <summary>
    /// Returns false when no collection is loaded or every slot's ProfileData is null; otherwise it
    /// activates the newest slot through SetPlayerProfile and returns true.
    /// </summary>
    public bool LoadMostRecentSave()
    {
        if (ProfileCollection == null)
            return false;

        int mostRecentSlot = -1;
        // The starting value is never compared, because the first occupied slot is always accepted
        // via the mostRecentSlot == -1 test.
        DateTime mostRecentTime = DateTime.UtcNow;

        for (int iSlot = 0, numSlots = ProfileCollection.Slots.Count; iSlot < numSlots; ++iSlot)
        {
            if (ProfileCollection.Slots[iSlot].ProfileData != null)
            {
                SlotData slot = ProfileCollection.Slots[iSlot];

                // A strict greater-than keeps the lower index on ties: with slots 0 and 2 both
                // saved at the same time, slot 0 wins.
                if (mostRecentSlot == -1 || slot.LastSavedTime > mostRecentTime)
                {
                    mostRecentSlot = iSlot;
                    mostRecentTime = slot.LastSavedTime;
                }
            }
        }

        if (mostRecentSlot != -1)
        {
            SetPlayerProfile(mostRecentSlot);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears Profile and the player's customisation but leaves SaveSlot and ProfileCollection
    /// untouched.
    /// </summary>
    public void UnloadProfile()
    {
        Profile = null;
        Player.Instance.Customisation.Clear();
    }

    /// <summary>
    /// Returns true only when the slot holds data that decodes. In every other case Profile becomes
    /// a new blank profile and false is returned.
    /// </summary>
    public bool SetPlayerProfile(int a_slot)
    {
        if (a_slot >= 0)
        {
            var slot = ProfileCollection.Slots[a_slot];

            if (slot.ProfileData != null)
            {
                try
                {
                    // SaveSlot is updated only after decoding succeeds, so a failed read never
                    // leaves SaveSlot pointing at the slot while Profile is still the old one.
                    Profile = ProfileUtils.ReadProfileData(slot.ProfileData);
                    SaveSlot = a_slot;
                    return true;
                }
                catch (ProtoBuf.ProtoException exception)
                {
                    Debug.LogException(exception);
                    // A slot that fails to deserialise is backed up first; slot 2 produces the
                    // extension ".2.reset". Its data is then dropped and replaced with a blank
                    // profile, and the slot stays selected.
                    Backup("." + a_slot + ".reset");
                    slot.ProfileData = null;
                    Profile = ProfileUtils.New();
                    SaveSlot = a_slot;
                    return false;
                }
            }
        }

        // Reached for negative indices or empty slots. Negative values clamp to slot 0, so -1
        // selects slot 0 with a fresh profile.
        SaveSlot = Mathf.Max(0, a_slot);
        Profile = ProfileUtils.New();
        return false;
    }

    public void LoadAsync()
    {
        //reset the profile collection since we're force loading the entire thing.
        ProfileCollection = null;
        // Anything waiting on IsProfileLoaded must wait for the platform's OnProfileLoaded
        // callback after this.
        IsProfileLoaded = false;
        m_currentPlatform.LoadProfileAsync();
    }

    public void Backup(string a_extension)
    {
        ProfileUtils.BackupPlayerProfile(a_extension);
    }

    /// <summary>
    /// Returns true only when ProfileUpdateHelper.Process reports it ran and the profile's run save
    /// went from present to absent. Callers can read that as an in-progress run being cleared by
    /// the update.
    /// </summary>
    public bool CheckForUpdate()
    {
        if (DebugMenu_Profiles.DisableClearRun)
            return false;

        // Captured before the update so the result can tell whether Process removed the run save.
        SaveData save = Profile.SaveData;
        if (ProfileUpdateHelper.Process(false))
        {
            // Backup and save happen only when the profile has challenge data. In both cases the
            // return value still reflects the SaveData change.
            if(Profile.ChallengeData.Count > 0)
            {
                Backup(".backup");
                SaveAsync(true);
            }
            // Profile.SaveData is read again here, after Process, rather than the local copy.
            return (save != null && Profile.SaveData == null);
        }

        return false;
    }

    /// <summary>
    /// Replaces both the collection and the active profile in memory only. Nothing is written until
    /// a later SaveAsync, which OnProfileLoaded issues immediately on a failed load.
    /// </summary>
    public void Reset()
    {
        Debug.LogWarning("Resetting Player Profile");
        var profileCollectionData = ProfileUtils.NewProfileCollection();
        var profileData = ProfileUtils.New();
        ProfileCollection = profileCollectionData;
        Profile = profileData;

        //FIX CORRUPT PLAYER
        if (Player.Instance)
        {
            Player.Instance.InitNewPlayer();
        }
    }

    public bool HasInstance
    {
        get { return Instance != null; }
    }
    #endregion

    /// <summary>
    /// Also offered in the component's context menu in the Unity editor.
    /// </summary>
    [ContextMenu("Save Progress")]
    public void SaveProgress()
    {
        // Each block below fills the lists on this fresh SaveData or assigns one of its fields.
        // The assembled object then replaces Profile.SaveData wholesale.
        SaveData saveData = new SaveData();
        
        //Save companion card
        saveData.CompanionCardData = SaveCompanionCard();

        //Save Inventory Items
        SaveInventoryCards(saveData.InventoryCardData);

        //Save Reserves
        SaveReserveCards(saveData.ReserveCardData);

        //Save Modifier Items
        SaveModifierCards(saveData.ModifierCardData);

        //Save Utility Items
        SaveUtilityCards(saveData.UtilityCardData);

        //Save Trial Items
        SaveTrialCards(saveData.TrialsCardData);

        //Save Rule Change Items
        SaveRuleChanges(saveData.RuleChangesData);

        //Save decks
        SaveProgress(saveData.DeckData);

        //Save the map progress
        saveData.MapData = Map.Instance.Save();

        //Save Player progress
        saveData.PlayerData = Player.Instance.Save();

        //Save Challenge progress
        saveData.ChallengeCardData = Challenge.Instance.Card.Save();
        // Both the challenge card's own data and the challenge's progress are stored; LoadProgress
        // needs the card to recreate the challenge before loading the progress into it.
        saveData.ChallengeSaveData = Challenge.Instance.SaveProgress();

        //Saving global blackboards
        SaveGlobalBlackboards(GlobalBlackboardManager.Instance.ChallengeBlackboards, saveData.ChallengeBlackboardData);
        // Dictionary.Add is used, so each source key is added once into the new SaveData's
        // dictionaries.
        SaveGlobalBlackboards(GlobalBlackboardManager.Instance.EncounterBlackboards, saveData.EncounterBlackboardData);

        saveData.ChallengeStatsData = ChallengeStats.Instance.Save();
        saveData.LastCombatStatsData = CombatStats.Instance.Save();

        saveData.AnalyticsData = Analytics.Save();

        //Save equipment stats
        saveData.ChallengeEquipmentData = EquipmentStats.Instance.Save(EquipmentCard.EquipmentStatType.Challenge);

        // Boss data is stored inside the run save, so it is dropped along with the rest when
        // ClearProgress nulls SaveData.
        saveData.BossSaveData = BossNames.Instance.Save();

        //Save Data Into the Profile
        Profile.EquipmentData = EquipmentStats.Instance.Save(EquipmentCard.EquipmentStatType.Global);
        // Global equipment stats live on the profile itself rather than in SaveData, so they
        // survive ClearProgress while challenge-scoped stats do not.
        Profile.SaveData = saveData;

        //Save the profile to disk
        SaveAsync();
    }

    /// <summary>
    /// Rebuilds a run from a_saveData in a fixed order. The challenge is created first, then player
    /// and map, then decks before the cards equipped from them, and finally the systems that read
    /// the restored state, such as the stat hand, tokens and props. Events stay suppressed
    /// throughout so equipping restored cards does not fire gameplay events.
    /// </summary>
    public void LoadProgress(Fentera.Data.SaveData a_saveData)
    {
        m_isLoadingProgress = true;

        // Both suppression modes are enabled here and both are released at the end of the method.
        EventManager.SuppressEvents(EventManager.EventSuppressionMode.AllButMeta);
        EventManager.SuppressEvents(EventManager.EventSuppressionMode.Silent);

        // The challenge card is rebuilt from save data into the player's challenge hand before
        // anything else, because later steps such as TokenManager take this card.
        ChallengeCard challengeCard = Card.Create(a_saveData.ChallengeCardData, DeckManager.Instance.PlayerChallengeHand, true) as ChallengeCard;
        challengeCard.CreateChallenge();
        Challenge.Instance.LoadProgress(a_saveData.ChallengeSaveData);

        //Load Player progress
        Player.Instance.Load(a_saveData.PlayerData);

        //Load the map progress
        Map.Instance.Load(a_saveData.MapData);

        //Load decks
        LoadProgress(a_saveData.DeckData);

        //Load the companion card
        LoadCompanion(a_saveData.CompanionCardData);

        //Load inventory
        LoadInventory(a_saveData.InventoryCardData);

        //Load reserve
        LoadReserve(a_saveData.PlayerData, a_saveData.ReserveCardData);

        //Load Modifiers
        LoadModifiers(a_saveData.ModifierCardData);

        //Load Utilities
        LoadUtilities(a_saveData.UtilityCardData);

        //Load Trials
        LoadTrials(a_saveData.TrialsCardData);

        //Load Rule Changes
        LoadRuleChanges(a_saveData.RuleChangesData);

        //Load our Blackboards
        LoadGlobalBlackboards(a_saveData.ChallengeBlackboardData, GlobalBlackboardManager.Instance.ChallengeBlackboards);
        LoadGlobalBlackboards(a_saveData.EncounterBlackboardData, GlobalBlackboardManager.Instance.EncounterBlackboards);

        DeckManager.Instance.StatHand.Init();
        // The stat hand is initialised and the player hand shown only after all equipment,
        // modifiers and trials are back in place.
        DeckManager.Instance.ShowPlayerHand(true, false);

        ChallengeStats.Instance.Load(a_saveData.ChallengeStatsData);
        CombatStats.Instance.Load(a_saveData.LastCombatStatsData);
        Analytics.Load(a_saveData.AnalyticsData);

        //Load equipment stats
        EquipmentStats.Instance.LoadChallengeData(a_saveData.ChallengeEquipmentData);

        // Uses the challenge card created at the start together with the gold token flag from the
        // restored player data.
        TokenManager.Instance.InitialiseRunInProgress(challengeCard, a_saveData.PlayerData.GoldTokenLost);
        BossNames.Instance.Load(a_saveData.BossSaveData);
        CardTableChallengeProps.Instance.CreateProps();

        EventManager.UnsuppressEvents(EventManager.EventSuppressionMode.AllButMeta);
        EventManager.UnsuppressEvents(EventManager.EventSuppressionMode.Silent);

        m_isLoadingProgress = false;
    }

    /// <summary>
    /// Drops the run save from the profile and persists the whole collection. Profile-level data
    /// such as equipment stats is kept.
    /// </summary>
    public void ClearProgress()
    {
        Profile.SaveData = null;
        SaveAsync();
    }

    #region Saving
    /// <summary>
    /// Writes one CardData for each equipped slot that has both a slot object and a card. Rings add
    /// one entry per non-null ring, in list order, and empty slots add nothing.
    /// </summary>
    private void SaveInventoryCards(List<CardData> a_data)
    {
        var inventory = Player.Instance.InventoryData;

        if (inventory.Weapon != null && inventory.Weapon.Card != null)
            a_data.Add(inventory.Weapon.Card.Save());

        if (inventory.Shield != null && inventory.Shield.Card != null)
            a_data.Add(inventory.Shield.Card.Save());

        if (inventory.Armour != null && inventory.Armour.Card != null)
            a_data.Add(inventory.Armour.Card.Save());

        if (inventory.Artifact != null && inventory.Artifact.Card != null)
            a_data.Add(inventory.Artifact.Card.Save());

        if (inventory.Helm != null && inventory.Helm.Card != null)
            a_data.Add(inventory.Helm.Card.Save());

        if (inventory.Rings != null)
        {
            for(int i = 0; i < inventory.Rings.Count; ++i)
            {
                Ring.Data ring = inventory.Rings[i];
                if (ring != null && ring.Card != null)
                    a_data.Add(ring.Card.Save());
            }
        }
    }

    /// <summary>
    /// Every reserve entry is saved in order with no null check, unlike the equipped slots.
    /// </summary>
    private void SaveReserveCards(List<CardData> a_data)
    {
        var inventory = Player.Instance.InventoryData;

        for (int i = 0; i < inventory.Reserve.Count; ++i)
            a_data.Add(inventory.Reserve[i].Save());
    }

    /// <summary>
    /// Blessings are written before curses into the same list. LoadModifiers equips them back in
    /// that same order.
    /// </summary>
    private void SaveModifierCards(List<CardData> a_data)
    {
        var modifiers = Player.Instance.ModifiersData;

        for (int i = 0; i < modifiers.Blessings.Count; ++i)
        {
            var modifier = modifiers.Blessings[i];

            if (modifier != null && modifier.Card != null)
                a_data.Add(modifier.Card.Save());
        }

        for (int i = 0; i < modifiers.Curses.Count; ++i)
        {
            var modifier = modifiers.Curses[i];

            if (modifier != null && modifier.Card != null)
                a_data.Add(modifier.Card.Save());
        }
    }

    private void SaveUtilityCards(List<CardData> a_data)
    {
        var utilities = Player.Instance.UtilitiesData;

        for (int i = 0; i < utilities.ModifierData.Count; ++i)
        {
            var modifier = utilities.ModifierData[i];

            if (modifier != null && modifier.Card != null)
                a_data.Add(modifier.Card.Save());
        }
    }

    /// <summary>
    /// Each trial's saved card data gets its trial state attached. Adventure trials additionally
    /// carry their adventure state, which LoadTrials reads back by the same type checks.
    /// </summary>
    private void SaveTrialCards(List<CardData> a_data)
    {
        var trials = Player.Instance.TrialsData;

        for (int i = 0; i < trials.TrialCards.Count; ++i)
        {
            TrialCard trialCard = trials.TrialCards[i];

            // The result of Save() is cast to TrialCardData and used without a null check, so each
            // trial card's Save must return that type.
            TrialCardData trialCardData = trialCard.Save() as TrialCardData;
            trialCardData.TrialData = trialCard.SaveTrial();

            // Only cards whose saved data is AdventureCardData get this extra step; the card
            // itself is then treated as an AdventureCard.
            AdventureCardData adventureCardData = trialCardData as AdventureCardData;
            if (adventureCardData != null)
            {
                adventureCardData.AdventureData = (trialCard as AdventureCard).Adventure.Save();
            }

            a_data.Add(trialCardData);
        }
    }

    /// <summary>
    /// Stores only each rule change's own data. LoadRuleChanges recreates them from a prefab found
    /// by the saved Id.
    /// </summary>
    private void SaveRuleChanges(List<RuleChangeData> a_data)
    {
        var ruleChanges = Player.Instance.RuleChangesData;

        for (int i = 0; i < ruleChanges.ModifierData.Count; ++i)
        {
            RuleChange ruleChangeModifier = ruleChanges.ModifierData[i].RuleChange;

            RuleChangeData ruleChangeData = ruleChangeModifier.Save();

            a_data.Add(ruleChangeData);
        }
    }

    /// <summary>
    /// Returns null when no companion is equipped, and LoadCompanion skips null data.
    /// </summary>
    private CompanionCardData SaveCompanionCard()
    {
        var pc = Player.Instance.CompanionCard;

        if (pc == null)
            return null;

        return pc.Save() as CompanionCardData;
    }

    /// <summary>
    /// Writes each live deck into the same-named list of DeckData, except GainDeck, which is stored
    /// as SupplyDeck. LoadProgress(DeckData) reverses that pairing, so the two methods must be
    /// edited together.
    /// </summary>
    private void SaveProgress(DeckData a_data)
    {
        DeckManager dm = DeckManager.Instance;

        a_data.EncounterDeck.AddRange(dm.EncounterDeck.Save());
        a_data.MonsterDeck.AddRange(dm.MonsterDeck.Save());
        a_data.CompanionDeck.AddRange(dm.CompanionDeck.Save());
        a_data.EquipmentDeck.AddRange(dm.EquipmentDeck.Save());
        a_data.BlessingDeck.AddRange(dm.BlessingDeck.Save());
        a_data.CurseDeck.AddRange(dm.CurseDeck.Save());
        a_data.SupplyDeck.AddRange(dm.GainDeck.Save());
        a_data.PainDeck.AddRange(dm.PainDeck.Save());
        a_data.EncounterDiscardDeck.AddRange(dm.EncounterDiscardDeck.Save());
        a_data.MonsterDiscardDeck.AddRange(dm.MonsterDiscardDeck.Save());
        a_data.EquipmentDiscardDeck.AddRange(dm.EquipmentDiscardDeck.Save());
        a_data.BlessingDiscardDeck.AddRange(dm.BlessingDiscardDeck.Save());
        a_data.CurseDiscardDeck.AddRange(dm.CurseDiscardDeck.Save());
        a_data.SupplyDiscardDeck.AddRange(dm.SupplyDiscardDeck.Save());
        a_data.PainDiscardDeck.AddRange(dm.PainDiscardDeck.Save());
        a_data.GenericDiscardDeck.AddRange(dm.GenericDiscardDeck.Save());
        a_data.BanishDeck.AddRange(dm.BanishDeck.Save());
        a_data.EncounterStockpile.AddRange(dm.EncounterStockpile.Save());
        a_data.EquipmentStockpile.AddRange(dm.EquipmentStockpile.Save());
        a_data.EncounterStockpileDiscard.AddRange(dm.EncounterStockpileDiscard.Save());
        a_data.EquipmentStockpileDiscard.AddRange(dm.EquipmentStockpileDiscard.Save());
        a_data.TrialDeck.AddRange(dm.TrialDeck.Save());
        a_data.TrialDiscardDeck.AddRange(dm.TrialDiscardDeck.Save());
        a_data.TrialBossDeck.AddRange(dm.TrialBossDeck.Save());
        a_data.RewardDeck.AddRange(dm.RewardDeck.Save());
    }

    /// <summary>
    /// Saves every blackboard in a_source under its key. Dictionary.Add throws if a_data already
    /// holds a key, so a_data is expected to start empty, as it does on a new SaveData.
    /// </summary>
    private void SaveGlobalBlackboards(Dictionary<string, GlobalBlackboard> a_source, Dictionary<string, BlackboardData> a_data)
    {
        foreach (KeyValuePair<string, GlobalBlackboard> valuePair in a_source)
        {
            a_data.Add(valuePair.Key, valuePair.Value.Save());
        }
    }
    #endregion

    #region Loading
    /// <summary>
    /// Restores every deck from the matching DeckData list; SupplyDeck goes back into GainDeck.
    /// </summary>
    private void LoadProgress(DeckData a_data)
    {
        DeckManager dm = DeckManager.Instance;

        dm.EncounterDeck.Load(a_data.EncounterDeck);
        dm.MonsterDeck.Load(a_data.MonsterDeck);
        dm.CompanionDeck.Load(a_data.CompanionDeck);
        dm.EquipmentDeck.Load(a_data.EquipmentDeck);
        dm.BlessingDeck.Load(a_data.BlessingDeck);
        dm.CurseDeck.Load(a_data.CurseDeck);
        dm.GainDeck.Load(a_data.SupplyDeck);
        dm.PainDeck.Load(a_data.PainDeck);
        dm.EncounterDiscardDeck.Load(a_data.EncounterDiscardDeck);
        dm.MonsterDiscardDeck.Load(a_data.MonsterDiscardDeck);
        dm.EquipmentDiscardDeck.Load(a_data.EquipmentDiscardDeck);
        dm.BlessingDiscardDeck.Load(a_data.BlessingDiscardDeck);
        dm.CurseDiscardDeck.Load(a_data.CurseDiscardDeck);
        dm.SupplyDiscardDeck.Load(a_data.SupplyDiscardDeck);
        dm.PainDiscardDeck.Load(a_data.PainDiscardDeck);
        dm.GenericDiscardDeck.Load(a_data.GenericDiscardDeck);
        dm.BanishDeck.Load(a_data.BanishDeck);
        dm.EncounterStockpile.Load(a_data.EncounterStockpile);
        dm.EquipmentStockpile.Load(a_data.EquipmentStockpile);
        dm.EncounterStockpileDiscard.Load(a_data.EncounterStockpileDiscard);
        dm.EquipmentStockpileDiscard.Load(a_data.EquipmentStockpileDiscard);
        dm.TrialDeck.Load(a_data.TrialDeck);
        dm.TrialDiscardDeck.Load(a_data.TrialDiscardDeck);
        dm.TrialBossDeck.Load(a_data.TrialBossDeck);
        dm.RewardDeck.Load(a_data.RewardDeck);
    }

    /// <summary>
    /// Cards are created into InventoryContainer and then equipped one by one, each cast to
    /// EquipmentCard.
    /// </summary>
    private void LoadInventory(List<CardData> a_inventoryCardData)
    {
        var cards = DeckManager.Instance.InventoryContainer.Load(a_inventoryCardData);

        for (int i = 0; i < cards.Count; ++i)
        {
            var equipment = cards[i] as EquipmentCard;
            PlayerEquipment.Equip(equipment, null, 0.5f);
        }
    }

    /// <summary>
    /// Reserve cards are recreated into ReserveDeck and reserved. The player's last shield is then
    /// restored by matching the saved card's InstanceId against these newly loaded reserve cards.
    /// </summary>
    private void LoadReserve(PlayerData a_playerData, List<CardData> a_reserveCardData)
    {
        var cards = DeckManager.Instance.ReserveDeck.Load(a_reserveCardData);

        for(int i = 0; i < cards.Count; ++i)
        {
            EquipmentCard equipment = cards[i] as EquipmentCard;

            PlayerEquipment.Reserve(equipment, DeckManager.Instance.ReserveDeck, null, 0.5f);
        }

        var inventory = Player.Instance.InventoryData;
        // Only restored when the player data recorded a last shield and loading the player has not
        // already set one. If no reserve card has that InstanceId, nothing is set.
        if (a_playerData.LastShieldCardData != null && inventory.LastShield == null)
        {
            //Restore the player's last shield
            EquipmentCard lastShieldCard = cards.FirstOrDefault(c => c.CardData.InstanceId == a_playerData.LastShieldCardData.InstanceId) as EquipmentCard;

            if (lastShieldCard != null)
            {
                Inventory.SetLastShield(inventory, lastShieldCard.Equipment as ShieldRef, lastShieldCard);
            }
        }
    }

    /// <summary>
    /// Blessings and curses come back from one list in the order SaveModifierCards wrote them, and
    /// all are equipped through the same call.
    /// </summary>
    private void LoadModifiers(List<CardData> a_modifierCardData)
    {
        var cards = DeckManager.Instance.InventoryContainer.Load(a_modifierCardData);

        for (int i = 0; i < cards.Count; ++i)
        {
            var modifier = cards[i] as ModifierCard;
            PlayerModifiers.Equip(modifier, null);
        }
    }

    private void LoadUtilities(List<CardData> a_utilityCardData)
    {
        var cards = DeckManager.Instance.InventoryContainer.Load(a_utilityCardData);

        for (int i = 0; i < cards.Count; ++i)
        {
            var utility = cards[i] as UtilityCard;
            PlayerUtilities.Equip(utility, null);
        }
    }

    /// <summary>
    /// Card templates are looked up by Id. Saved trials whose Id no longer resolves are skipped
    /// rather than failing the load.
    /// </summary>
    private void LoadTrials(List<CardData> a_trialCardData)
    {
        foreach(CardData cardData in a_trialCardData)
        {
            Card card = CardManager.Instance.GetCardById(cardData.Id);
            if (card != null)
            {
                TrialCard trialCard = Card.Create(card, DeckManager.Instance.PlayerTrialDeck, true, cardData) as TrialCard;
                TrialCardData trialCardData = cardData as TrialCardData;
                // Trial state is restored before equipping, and the card is equipped with
                // InitObjective set.
                if (trialCardData != null)
                    trialCard.LoadTrial(trialCardData.TrialData);

                AdventureCardData adventureCardData = cardData as AdventureCardData;
                if (adventureCardData != null)
                {
                    (trialCard as AdventureCard).LoadAdventure(adventureCardData.AdventureData);
                }

                PlayerTrials.Equip(new PlayerTrials.EquipData() { Card = trialCard, InitObjective = true });
            }
        }
    }

    /// <summary>
    /// Each saved rule change is rebuilt from the prefab matching its Id and the saved data, then
    /// equipped in saved order.
    /// </summary>
    private void LoadRuleChanges(List<RuleChangeData> a_ruleChangesData)
    {
        for (int i = 0; i < a_ruleChangesData.Count; ++i)
        {
            RuleChangeData ruleChangeData = a_ruleChangesData[i];
            RuleChange prefab = RuleChange.GetPrefabById(ruleChangeData.Id);
            RuleChange ruleChange = RuleChange.Create(prefab, ruleChangeData);
            PlayerRuleChanges.Equip(ruleChange);
        }
    }

    /// <summary>
    /// A null companion record means none was saved. An Id that no longer resolves is also skipped.
    /// </summary>
    private void LoadCompanion(CompanionCardData a_companionCardData)
    {
        if (a_companionCardData != null)
        {
            Card card = CardManager.Instance.GetCardById(a_companionCardData.Id);

            if (card != null)
            {
                var cc = Card.Create(card, DeckManager.Instance.PlayerCompanionHand.Container, false, a_companionCardData) as CompanionCard;
                PlayerCompanion.Equip(cc, null, 0.5f);
            }
        }
    }

    /// <summary>
    /// Only blackboards that exist in a_target are restored; saved keys with no live blackboard are
    /// ignored.
    /// </summary>
    private void LoadGlobalBlackboards(Dictionary<string, BlackboardData> a_data, Dictionary<string, GlobalBlackboard> a_target)
    {
        foreach (KeyValuePair<string, BlackboardData> valuePair in a_data)
        {
            if (a_target.ContainsKey(valuePair.Key))
            {
                a_target[valuePair.Key].Load(valuePair.Value);
            }
        }
    }
    #endregion

    #region Event Handlers
    void OnProfileDeleted(bool a_successful, string a_message, ProfileCollectionData a_data)
    {
        Debug.LogWarning("Async Delete Finished.  Success: " + a_successful);
    }

    /// <summary>
    /// On failure the collection is reset and saved with false so the blank Profile is not written
    /// into slot 0 before any slot is chosen.
    /// </summary>
    void OnProfileLoaded(bool a_successful, string a_message, ProfileCollectionData a_data)
    {
        if (!a_successful || a_data == null)
        {
            Debug.Log("Error Fetching Profile Collection: " + a_message);

            //LOAD FAILED - DEFAULT TO A NEW PROFILE COLLECTION/PLAYER PROFILE
            //CREATING A NEW PROFILE TO SAVE NOW
            Reset();
            SaveAsync(false);
        }
        else
        {
            ProfileCollection = a_data;
            // Run on every successfully loaded collection so the slot count is checked before any
            // slot index is used.
            ProfileUtils.CheckCollectionSlotCount(ProfileCollection);
            Debug.Log("Profile Collection Assigned, ready to party!");
        }

        IsProfileLoaded = true;

        if (ProfileCollection != null && OnLoadComplete != null)
            OnLoadComplete();
    }

    /// <summary>
    /// Logs the outcome and notifies listeners. The success flag is not passed on, so listeners
    /// cannot tell a failed save from a good one.
    /// </summary>
    void OnProfileSaved(bool a_successful, string a_message, ProfileCollectionData a_data)
    {
        Debug.LogWarning("Async Save Finished.  Success: " + a_successful);

        if (OnSaveComplete != null)
            OnSaveComplete();
    }

    /// <summary>
    /// Maps the game's locale ids to the language codes used for platform presence. Most map to
    /// themselves, "pt-br" becomes "pt-BR", "zh" becomes "zh-CN", "es-lat" becomes "es-LA", and any
    /// unknown id falls back to "en".
    /// </summary>
    private static string LocalIdToPs4LanguageCode(string a_localId)
    {
        switch (a_localId)
        {
            case "en":
                return "en";
            case "fr":
                return "fr";
            case "de":
                return "de";
            case "es":
                return "es";
            case "ru":
                return "ru";
            case "ja":
                return "ja";
            case "ko":
                return "ko";
            case "it":
                return "it";
            case "pt-br":
                return "pt-BR";
            case "zh":
                return "zh-CN";
            case "pl":
                return "pl";
            case "es-lat":
                return "es-LA";
            default:
                return "en";
        }
    }

    /// <summary>
    /// Publishes presence while a challenge is in progress and removes it otherwise. The message
    /// map is rebuilt from scratch each call, with one entry per locale in the challenge's string
    /// library.
    /// </summary>
    public void SetCurrentGamePresence()
    {
        if (Challenge.Instance != null && Challenge.Instance.Status == Challenge.StatusType.InProgress)
        {
            ChallengeCard challengeCard = Challenge.Instance.ChallengeCard;
            StringLibrary library = challengeCard.StringLibrary;

            var platformPresence = Challenge.Instance.ChallengeCard.PlatformPresence;

            platformPresence.PresenceMessages = new Dictionary<string, string>();

            foreach (Locale locale in library.Locales)
            {
                var languageCode = LocalIdToPs4LanguageCode(locale.Id);
                if (languageCode == null)
                {
                    continue;
                }
                string chalengeTitle = string.Empty;

                // The presence string takes priority when it has a key; otherwise the challenge
                // card's title is shown.
                if (platformPresence.String.HasKey)
                {
                    chalengeTitle = platformPresence.String.GetValue(challengeCard.StringLibrary);
                }
                else
                {
                    chalengeTitle = challengeCard.Title.GetValue(challengeCard.StringLibrary);
                }

                if (locale.Id == "ja")
                {
                    // For the "ja" locale this fixed substring is removed from the title before it
                    // is stored.
                    chalengeTitle = chalengeTitle.Replace("ƒ†ƒ”ƒ|ƒ‹ƒVƒ‡ƒ“", string.Empty);
                }

                // Keyed by mapped code, so two locale ids mapping to the same code leave only the
                // later one; any unknown id overwrites the "en" entry.
                platformPresence.PresenceMessages[languageCode] = chalengeTitle;
            }

            // The presence language follows the player's current language through the same
            // mapping, so unsupported languages report "en".
            platformPresence.LanguageCodePs4 = LocalIdToPs4LanguageCode(LanguageManager.Instance.CurrentLanguage);

            m_currentPlatform.SetCurrentPresence(platformPresence);
        }
        else
        {
            m_currentPlatform.RemoveCurrentPresence();
        }
    }

    #endregion
}
