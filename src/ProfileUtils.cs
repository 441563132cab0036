/*
 * Keeps a fixed-size collection of save slots, each holding one serialized player profile plus
 * title-screen summary fields, and moves that collection between memory, Steam remote storage and
 * a local file. A slot counts as empty exactly when its ProfileData bytes are null, which the slot
 * counters, the first-empty and first-filled searches and cloning all rely on. Saving goes through
 * WriteProfileToSlot, which stamps version data, serializes the profile and derives the slot's
 * progress label and addon percentages, before SavePlayerProfile writes the whole collection to
 * both stores. Loading reads the Steam copy first and falls back to the local file.
 */
using Fentera.Data;
using Steamworks;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ProfileUtils
{
	public static readonly string OldProfileName = "player";
	/// <summary>
	/// Base file name for the collection; GetPlayerProfilePath turns it into "player_data.profile",
	/// as a bare name for Steam and GOG and under persistentDataPath otherwise.
	/// </summary>
	public static readonly string PlayerProfileName = "player_data";
	/// <summary>
	/// Slot count that NewProfileCollection builds and that CheckCollectionSlotCount pads or trims
	/// loaded collections to.
	/// </summary>
	public static readonly int MaxSlots = 4;
	/// <summary>
	/// Written into CreationDataVersion by New and into LastSaveDataVersion on every slot write.
	/// </summary>
	private const int CurrentDataVersion = 13;
	
	/// <summary>
	/// Builds a collection of MaxSlots slots indexed 0 to 3, each with null profile bytes, so every
	/// slot counts as free.
	/// </summary>
	public static ProfileCollectionData NewProfileCollection()
	{
		var newData = new ProfileCollectionData();
		for (int slot = 0; slot < MaxSlots; slot++)
		{
			var newSlotData = new SlotData();
			newSlotData.LastSavedTime = DateTime.UtcNow;
			newSlotData.SlotIndex = slot;
			
			newData.Slots.Add(newSlotData);
		}
		
		return newData;
	}
	
	/// <summary>
	/// Empties a slot in place while keeping its SlotIndex; setting ProfileData to null is what
	/// makes GetFirstEmptySlot and the counters treat it as free again. The mod list and flag are
	/// reset so HasModdedSlots no longer reports this slot. An out-of-range a_slot throws from the
	/// list indexer.
	/// </summary>
	public static SlotData ClearDataInSlot(ProfileCollectionData a_collection, int a_slot)
	{
		var slotData = a_collection.Slots[a_slot];
		slotData.LastSavedTime = DateTime.UtcNow;
		slotData.SlotName = string.Empty;
		slotData.ProfileData = null;
		
		slotData.Mods.Clear();
		slotData.UsesMods = false;
		
		return slotData;
	}
	
	/// <summary>
	/// Copies the slot summary and profile bytes from a_slot into a_targetSlot, or into the first
	/// empty slot when the target is -1; if no slot is empty that search yields -1 and the indexer
	/// throws. Only Mods gets a new list; the other fields, including the profile byte array and
	/// AddonProgress, are assigned as they are, so source and target refer to the same objects.
	/// </summary>
	public static SlotData CloneDataInSlot(ProfileCollectionData a_collection, int a_slot, int a_targetSlot = -1)
	{
		var sourceSlot = a_collection.Slots[a_slot];
		
		int targetSlot = a_targetSlot;
		if (targetSlot == -1)
		{
			// Find the first available slot
			targetSlot = GetFirstEmptySlot(a_collection);
		}
		
		var slotData = a_collection.Slots[targetSlot];
		slotData.SlotName = sourceSlot.SlotName;
		slotData.LastSavedTime = DateTime.UtcNow;
		slotData.ProfileData = sourceSlot.ProfileData;
		slotData.CurrentChallengeId = sourceSlot.CurrentChallengeId;
		slotData.Mods = new List<Fentera.Data.ModData>(sourceSlot.Mods);
		slotData.UsesMods = sourceSlot.UsesMods;
		slotData.CurrentChallengeSetId = sourceSlot.CurrentChallengeSetId;
		slotData.CurrentLanguageId = sourceSlot.CurrentLanguageId;
		slotData.CurrentChallengeTranslatedName = sourceSlot.CurrentChallengeTranslatedName;
		slotData.CurrentChallengeIcon = sourceSlot.CurrentChallengeIcon;
		slotData.AddonProgress = sourceSlot.AddonProgress;
		
		return slotData;
	}
	
	/// <summary>
	/// Requests a backup whose suffix holds a local-time stamp before flagging the slot as modded,
	/// so the profile state from before mods is kept aside. The collection itself is not saved
	/// here.
	/// </summary>
	public static SlotData ModDataInSlot(ProfileCollectionData a_collection, int a_slot)
	{
		ProfileManager.Instance.Backup(".pre_mod." + System.DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss"));
		
		var slotData = a_collection.Slots[a_slot];
		slotData.LastSavedTime = DateTime.UtcNow;
		slotData.UsesMods = true;
		
		return slotData;
	}
	
	/// <summary>
	/// Brings a loaded collection to exactly MaxSlots. Example: with 2 slots, toAdd is 2 and slots
	/// with SlotIndex 2 and 3 are appended; with 6 slots, toAdd is -2 and the last two slots are
	/// removed along with any profiles they hold.
	/// </summary>
	public static void CheckCollectionSlotCount(ProfileCollectionData a_collection)
	{
		int toAdd = ProfileUtils.MaxSlots - a_collection.Slots.Count;
		if (toAdd > 0)
		{
			Debug.LogFormat("Adding {0} Slots to fit max of {1}", toAdd, ProfileUtils.MaxSlots);
			for (int i = 0; i < toAdd; i++)
			{
				var newSlotData = new SlotData();
				newSlotData.LastSavedTime = DateTime.UtcNow;
				// Read before Add so the new slot's index equals its list position.
				newSlotData.SlotIndex = a_collection.Slots.Count;
				
				a_collection.Slots.Add(newSlotData);
			}
		}
		else if (toAdd < 0)
		{
			toAdd = Mathf.Abs(toAdd);
			Debug.LogFormat("Removing {0} Slots to fit max of {1}", toAdd, ProfileUtils.MaxSlots);
			a_collection.Slots.RemoveRange(a_collection.Slots.Count - toAdd, toAdd);
		}
	}
	
	/// <summary>
	/// Creates a fresh profile stamped with the current data version, the UTC creation time and the
	/// build revision, which is -1 when no build stamp is available.
	/// </summary>
	public static ProfileData New()
	{
		Debug.Log("Creating new profile");
		var newData = new ProfileData();
		newData.CreationDataVersion = CurrentDataVersion;
		newData.CreationDateUTC = System.DateTime.UtcNow;
		
		newData.CreationSVNBuild = (BuildStampManager.Instance != null && BuildStampManager.Instance.Stamp != null)
									? BuildStampManager.Instance.Stamp.SvnRevision
									: -1;
		
		return newData;
	}
	
	/// <summary>
	/// Counts slots holding profile bytes; a null collection throws here, unlike GetNumFreeSlots.
	/// </summary>
	public static int GetUsedSlotCount(ProfileCollectionData a_profileCollection)
	{
		int usedSlots = 0;
		for (int i = 0; i < a_profileCollection.Slots.Count; i++)
		{
			if (a_profileCollection.Slots[i].ProfileData != null)
			{
				usedSlots++;
			}
		}
		
		return usedSlots;
	}
	
	/// <summary>
	/// Returns -1 for a null collection, so callers can tell "no collection" apart from "no free
	/// slot" (0).
	/// </summary>
	public static int GetNumFreeSlots(ProfileCollectionData a_profileCollection)
	{
		if (a_profileCollection == null)
		{
			return -1;
		}
		
		int freeSlots = 0;
		for (int i = 0, iMax = a_profileCollection.Slots.Count; i < iMax; i++)
		{
			if (a_profileCollection.Slots[i].ProfileData == null)
			{
				freeSlots++;
			}
		}
		
		return freeSlots;
	}
	
	/// <summary>
	/// A missing collection, or one whose slots are all empty, is treated as a new game.
	/// </summary>
	public static bool IsNewGame(ProfileCollectionData a_profileCollection)
	{
		if (a_profileCollection == null)
			return true;
		
		return ProfileUtils.GetUsedSlotCount(a_profileCollection) == 0;
	}
	
	/// <summary>
	/// Returns the list position of the first slot with a profile, or -1 when every slot is empty.
	/// </summary>
	public static int GetFirstFilledSlot(ProfileCollectionData a_profileCollection)
	{
		for (int i = 0; i < a_profileCollection.Slots.Count; i++)
		{
			if (a_profileCollection.Slots[i].ProfileData != null)
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns the lowest empty slot position, or -1 when all are filled; CloneDataInSlot uses this
	/// for its default target.
	/// </summary>
	public static int GetFirstEmptySlot(ProfileCollectionData a_profileCollection)
	{
		for (int i = 0; i < a_profileCollection.Slots.Count; i++)
		{
			if (a_profileCollection.Slots[i].ProfileData == null)
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Deserializes the slot's bytes into a ProfileData; an empty slot passes null bytes to
	/// ReadProfileData, whose MemoryStream constructor throws ArgumentNullException.
	/// </summary>
	public static ProfileData LoadPlayerProfile(ProfileCollectionData a_profileCollection, int a_slot)
	{
		var slotData = a_profileCollection.Slots[a_slot];
		return ProfileUtils.ReadProfileData(slotData.ProfileData);
	}
	
	/// <summary>
	/// Reads the collection file, preferring the Steam copy, and deserializes it; a missing file
	/// surfaces as the IgnorableException from LoadFromPath.
	/// </summary>
	public static ProfileCollectionData LoadProfileCollection()
	{
		Debug.Log("Loading ProfileCollection");
		
		string playerProfilePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.Steam);
		
		byte[] byteData = LoadFromPath(ProfileUtils.PlayerProfileName);
		
		ProfileCollectionData data = ReadProfileCollectionData(byteData);
		
		Debug.Log("ProfileCollection successfully loaded");
		
		return data;
	}
	
	/// <summary>
	/// Looks for "&lt;fileName&gt;.profile" in Steam remote storage first and reads it into a
	/// buffer sized from GetFileSize. Only when Steam has no such file does it try the local file
	/// under persistentDataPath, and if that is also absent it throws IgnorableException naming the
	/// file.
	/// </summary>
	public static byte[] LoadFromPath(string fileName)
	{
		string playerProfilePath = ProfileUtils.GetPlayerProfilePath(fileName, Game.Platform.Steam);

		byte[] byteData = null;

		if (SteamRemoteStorage.FileExists(playerProfilePath) == false)
		{
			playerProfilePath = ProfileUtils.GetPlayerProfilePath(fileName, Game.Platform.None);
			if (File.Exists(playerProfilePath) == false)
			{
				throw new IgnorableException("File Not Found : " + fileName);
			}
			else
			{
				byteData = File.ReadAllBytes(playerProfilePath);
			}
		}
		else
		{
			int fileSize = SteamRemoteStorage.GetFileSize(playerProfilePath);
			byteData = new byte[fileSize];
			SteamRemoteStorage.FileRead(playerProfilePath, byteData, fileSize);
		}
		
		return byteData;
	}
	
	/// <summary>
	/// Serializes the collection once to memory for Steam remote storage and again straight into
	/// the local file, so both stores hold the same contents.
	/// </summary>
	public static void SavePlayerProfile(ProfileCollectionData a_profileCollection)
	{
		// memory stream
		Debug.LogFormat("Saving ProfileCollection. {0} Slots Total", a_profileCollection.Slots.Count);

		string playerProfilePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.Steam);

		byte[] bytesForSteam;

		using (var memoryStreamInstance = new MemoryStream())
		{
			DataUtils.Serialize(memoryStreamInstance, a_profileCollection);
			bytesForSteam = memoryStreamInstance.ToArray();
		}

		SteamRemoteStorage.FileWrite(playerProfilePath, bytesForSteam, bytesForSteam.Length);
		
		playerProfilePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
		
		// file stream
		using (var fileStreamInstance = new FileStream(playerProfilePath, FileMode.OpenOrCreate))
		{
			DataUtils.Serialize(fileStreamInstance, a_profileCollection);
			fileStreamInstance.SetLength(fileStreamInstance.Position);
		}
	}
	
	/// <summary>
	/// A slot of -1 skips writing a_data and only saves the collection as it stands.
	/// </summary>
	public static void SavePlayerProfile(ProfileData a_data, ProfileCollectionData a_profileCollection, int a_slot)
	{
		if (a_slot != -1)
			WriteProfileToSlot(a_data, a_profileCollection, a_slot);

		SavePlayerProfile(a_profileCollection);
	}
	
	/// <summary>
	/// Serializes a_data into a slot and refreshes the slot's title-screen summary. The version,
	/// build and save time are set before WriteProfileData so they are part of the stored bytes;
	/// the summary fields are derived afterwards and the bytes are assigned last.
	/// </summary>
	public static void WriteProfileToSlot(ProfileData a_data, ProfileCollectionData a_profileCollection, int a_slot)
	{
		// Assign the data version and build number on save
		Debug.Log("Saving PlayerProfile into slot " + a_slot);
		
		a_data.LastSaveDataVersion = CurrentDataVersion;
		a_data.LastSaveSVNBuild = (BuildStampManager.Instance != null && BuildStampManager.Instance.Stamp != null)
								? BuildStampManager.Instance.Stamp.SvnRevision
								: -1;
		a_data.LastSaveDateUTC = System.DateTime.UtcNow;
		
		byte[] byteData = WriteProfileData(a_data);
		var slotData = a_profileCollection.Slots[a_slot];
		
		// Sets SlotName to the progress label and updates the addon progress entries for this
		// slot.
		CalculateProgress(a_data, slotData);
		
		// Capture Current Run Information for Title Screen
		slotData.CurrentChallengeId = a_data.SaveData == null
									? string.Empty
									: a_data.SaveData.ChallengeCardData.Id;
		
		slotData.CurrentChallengeSetId = a_data.SaveData == null
									   ? string.Empty
									   : a_data.SaveData.ChallengeSaveData.ChallengeSet;
		
		if (LanguageManager.Instance != null)
		{
			// We are saving, so we want the language we are actually using
			slotData.CurrentLanguageId = LanguageManager.Instance.CurrentLanguage;
		}
		else
		{
			// Otherwise default
			slotData.CurrentLanguageId = LanguageManager.DefaultLanguage;
		}
		
		// The run's challenge title and icon are looked up only when a run exists and CardManager
		// is available; a missing card, or one that is not a ChallengeCard, leaves both fields
		// empty.
		ChallengeCard challengeCard = null;
		if (a_data.SaveData != null && CardManager.Instance != null)
		{
			Card card = CardManager.Instance.GetCardById(a_data.SaveData.ChallengeCardData.Id);
			if (card != null)
				challengeCard = card as ChallengeCard;
		}
		
		if (challengeCard != null)
		{
			slotData.CurrentChallengeTranslatedName = challengeCard.Title.GetValue(challengeCard.StringLibrary);
			slotData.CurrentChallengeIcon = challengeCard.ChallengePrefab.SpriteName;
		}
		else
		{
			slotData.CurrentChallengeTranslatedName = string.Empty;
			slotData.CurrentChallengeIcon = string.Empty;
		}
		
		slotData.ProfileData = byteData;
		slotData.LastSavedTime = DateTime.UtcNow;
	}
	
	/// <summary>
	/// Copies the local profile file to a_newFileName, overwriting it, and does nothing if the
	/// local file does not exist.
	/// </summary>
	public static void CopyPlayerProfile(string a_newFileName, bool a_create = false)
	{
		string fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
		if (File.Exists(fileName) == false)
		{
			return;
		}
		
		Debug.Log("CopyPlayerProfile " + fileName + " to " + a_newFileName);
		File.Copy(fileName, a_newFileName, true);
	}
	
	/// <summary>
	/// Overwrites the local profile file with a_historyProfile, and returns without copying when
	/// the local profile file does not yet exist.
	/// </summary>
	public static void CopyHistoryProfile(string a_historyProfile)
	{
		string fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
		if (File.Exists(fileName) == false)
		{
			return;
		}
		
		Debug.Log("CopyHistoryProfile " + a_historyProfile + " to " + fileName);
		File.Copy(a_historyProfile, fileName, true);
	}
	
	/// <summary>
	/// Copies the local file next to itself with the build revision and a_extension appended.
	/// Example: revision 1234 and extension ".bak" give "player_data.profile.1234.bak"; without a
	/// build stamp the revision part is -1.
	/// </summary>
	public static void BackupPlayerProfile(string a_extension)
	{
		string fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
		if (File.Exists(fileName) == false)
		{
			return;
		}
		
		string backupName = fileName + "." + (BuildStampManager.Instance != null && BuildStampManager.Instance.Stamp != null
										? BuildStampManager.Instance.Stamp.SvnRevision
										: -1) + a_extension;
		File.Copy(fileName, backupName, true);
	}
	
	/// <summary>
	/// Removes the Steam remote copy and then the local file, each only if present.
	/// </summary>
	public static void DeletePlayerProfile()
	{
		// Delete Steam
		string fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.Steam);
		if (SteamRemoteStorage.FileExists(fileName))
		{
			SteamRemoteStorage.FileDelete(fileName);
		}
		
		// Delete Old
		fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
		if (File.Exists(fileName) == false)
		{
			return;
		}
		
		File.Delete(fileName);
	}
	
	public static string GetPlayerProfilePath(Game.Platform a_platform)
	{
		return GetPlayerProfilePath(ProfileUtils.PlayerProfileName, a_platform);
	}
	
	public static string GetPlayerProfilePath(Game.Platform a_platform, int a_slot)
	{
		return GetPlayerProfilePath(ProfileUtils.PlayerProfileName + "_" + a_slot, a_platform);
	}
	
	/// <summary>
	/// Steam and GOG get a relative name with ".profile" appended; every other platform gets a full
	/// path under persistentDataPath. Example: "player_data" on None becomes
	/// "&lt;persistentDataPath&gt;/player_data.profile", and ChangeExtension replaces any existing
	/// extension rather than appending one.
	/// </summary>
	public static string GetPlayerProfilePath(string fileName, Game.Platform a_platform)
	{
		string fullFileName = null;
		switch (a_platform)
		{
		case Game.Platform.GOG:
		case Game.Platform.Steam:
			fullFileName = fileName + ".profile";
			break;

		default:
			fullFileName = Path.Combine(Application.persistentDataPath, fileName);
			fullFileName = Path.ChangeExtension(fullFileName, ".profile");
			break;
		}

		return fullFileName;
	}
	
	/// <summary>
	/// Requires non-null bytes, because MemoryStream throws on null.
	/// </summary>
	public static ProfileData ReadProfileData(byte[] byteData)
	{
		ProfileData data;
		using (MemoryStream memoryStream = new MemoryStream(byteData))
		{
			data = DataUtils.Deserialize<ProfileData>(memoryStream);
		}
		
		return data;
	}
	
	/// <summary>
	/// Serializes a single profile into a standalone byte array, which is then stored inside one
	/// slot of the collection.
	/// </summary>
	public static byte[] WriteProfileData(ProfileData a_data)
	{
		var memoryStream = new MemoryStream();
		DataUtils.Serialize(memoryStream, a_data);
		memoryStream.SetLength(memoryStream.Position);
		byte[] byteArr = memoryStream.ToArray();
		
		return byteArr;
	}
	
	internal static ProfileCollectionData ReadProfileCollectionData(Stream a_stream)
	{
		var data = DataUtils.Deserialize<ProfileCollectionData>(a_stream);

		return data;		
	}

	/// <summary>
	/// Wraps the bytes in a MemoryStream that is disposed once deserialization returns.
	/// </summary>
	public static ProfileCollectionData ReadProfileCollectionData(byte[] a_byteData)
	{
		using (var stream = new MemoryStream(a_byteData))
		{
			return ReadProfileCollectionData(stream);		
		}
	}
	
	/// <summary>
	/// Builds the slot's progress label from the campaign challenge set and owned tokens: up to 70%
	/// for challenges and up to 30% for regular tokens, floored and clamped to 0 to 100. A profile
	/// without ChallengeData gets an empty label and no addon progress update.
	/// </summary>
	private static void CalculateProgress(ProfileData a_data, SlotData a_slotData)
	{
		// This is a bit brute-force but needed to match expected behavior
		if (a_data.ChallengeData == null)
		{
			a_slotData.SlotName = string.Empty;
			return;
		}
		
		ChallengeSet challengeSet = ChallengeSet.CampaignChallengeSet;
		int completableChallenges = 0;
		int challengeWins = 0;
		float challengePercentage = 0.7f;
		float tokenPercentage = 0.3f;
		int challengeTokenOwnersWon = 0;
		List<string> challengeTokens = new List<string>();
		
		// Winning Challenge Cards is exactly 70% of the total progress
		foreach (var tier in challengeSet.ChallengeTiers)
		{
			foreach (ChallengeCard card in tier.ChallengeCardPrefabs)
			{
				challengeTokens.Add(card.CardData.Id);
				completableChallenges++;
				
				int currentChallengeWins, currentChallengeTokenOwnersWon;
				CalculateChallengeProgress(card, a_data, out currentChallengeWins, out currentChallengeTokenOwnersWon);
				challengeWins += currentChallengeWins;
				challengeTokenOwnersWon += currentChallengeTokenOwnersWon;
			}
		}
		// Each challenge can score two wins, hence the halving. Example: 10 challenges with 15
		// wins give 7.5 / 10 * 0.7 = 0.525.
		float challengeProgress = ((float)challengeWins / 2f) / (float)completableChallenges * challengePercentage;
		
		bool debug = false;
		
		// Token Titans is exactly 30% of the total progress
		// Tokens consist of two types: Addon and Core
		// Addon tokens do not contribute to Token Titan progress
		// Some tokens were earned for winning challenges, so we need to subtract those from our total so we're not double paying
		// Tokens consist of three types (for now):
		//		- Addon
		//		- Challenge
		//		- Regular
		//  We'll keep track of all and complete the math here
		
		float tokenProgress = 0f;
		if (a_data.TokenOwners.Count > 0)
		{
			// Fallback denominator, used only when CardManager.Instance is null.
			float totalTokens = 1000f;
			if (CardManager.Instance != null)
			{
				totalTokens = CardManager.Instance.TotalTokens;
				
				if (debug)
				{
					Debug.Log("[GenerateSlotName] Expected Breakdown:"
							+ "\n\t-encounter:" + CardManager.Instance.EncounterTokenCount
							+ "\n\t-equipment:" + CardManager.Instance.EquipmentTokenCount
							+ "\n\t-shards:" + CardManager.Instance.ShardCount);
				}
			}
			
			if (debug)
			{
				var tokenOwnerList = new List<string>(a_data.TokenOwners);
				tokenOwnerList.Sort();
				
				string toPrint = string.Empty;
				foreach (string token in tokenOwnerList)
				{
					toPrint += token + "\n";	
				}
				Debug.Log(toPrint);
			}
			
			int shardTokensWon = ShardManager.TotalShardTokensWon(a_data.ShardTypeData);
			int shardsWon = ShardManager.TotalShardsWon(a_data.ShardTypeData);
			
			float addonTokens = a_data.AddonTokenOwners.Count;
			// Regular tokens are owned tokens plus shards won, minus tokens tied to campaign
			// challenges, addon tokens and shard tokens. Example: 200 owners + 5 shards - 10 - 20
			// - 5 = 170; with 1000 total tokens that gives 170 / 1000 * 0.3 = 0.051.
			float totalRegularTokensWon = ((float)a_data.TokenOwners.Count + (float)shardsWon) - (float)challengeTokenOwnersWon - addonTokens - shardTokensWon;
			{
				tokenProgress = (totalRegularTokensWon) / totalTokens * tokenPercentage;
				if (debug)
					Debug.Log("[GenerateSlotName] Breakdown:"
							+ "\n\t-addon:" + addonTokens
							+ "\n\t-challenge:" + challengeTokenOwnersWon
							+ "\n\t-regular:" + a_data.TokenOwners.Count
							+ "\n\t-shards:" + shardsWon
							+ "\n\t-shardTokensWon:" + shardTokensWon);
				
				if (debug)
					Debug.Log("[GenerateSlotName] " + totalRegularTokensWon + " of " + totalTokens + " tokens : (" + tokenProgress + "%)");
			}
		}
		
		if (debug)
			Debug.Log("[GenerateSlotName] Final: " + challengeProgress + " + " + tokenProgress);
		
		// Example continued: (0.525 + 0.051) * 100 = 57.6, floored to 57 and stored as "57%".
		float currentProgress = Mathf.FloorToInt((challengeProgress + tokenProgress) * 100);
		currentProgress = Mathf.Clamp((float)currentProgress, 0, 100f);
		
		if (debug)
			Debug.Log("[GenerateSlotName] Final: " + currentProgress);
		
		a_slotData.SlotName = currentProgress + "%";

		// Only paid, unlocked addon sets get a progress entry on the slot.
		var availableAddons = AddonManager.GetAvailableAddons(false);
		foreach (AddonSet addonSet in availableAddons)
		{
			// Only create data for paid addons
			if (addonSet.AddonSetType != AddonSet.AddonType.Paid)
				continue;
				
			// Don't create data for addons until they are unlocked
			if (addonSet.IsUnlocked == false)
				continue;
			
			WriteProgressForAddon(addonSet, a_data, a_slotData);
		}
	}
	
	/// <summary>
	/// Scores one challenge as 0, 1 or 2 wins. Nothing counts until it has been completed at least
	/// once, and completion gives one win. A second win is given outright when the card has no
	/// reward token; when it has one, the second win comes only if its prefab id is among the owned
	/// tokens. The token-owner count is 1 when that id is owned. Reads a_data.ChallengeData without
	/// a null check, so callers must ensure it is set.
	/// </summary>
	private static void CalculateChallengeProgress(ChallengeCard a_challengeCard, ProfileData a_data, out int a_challengeWins, out int a_challengeTokenOwnersWon)
	{
		a_challengeWins = 0;
		a_challengeTokenOwnersWon = 0;
		
		ChallengeData challengeData = a_data.ChallengeData.FirstOrDefault(c => c.Id == a_challengeCard.ChallengePrefab.Id);
		if (challengeData != null
			&& challengeData.TimesCompleted > 0)
		{
			a_challengeWins++;
			if (a_data.TokenOwners.Contains(a_challengeCard.ChallengePrefab.Id))
				a_challengeTokenOwnersWon++;
			
			if (a_challengeCard.ChallengeRewardToken != null)
			{
				if (a_data.TokenOwners.Contains(a_challengeCard.ChallengePrefab.Id))
					a_challengeWins++;
			}
			else
			{
				a_challengeWins++;
			}
		}
	}
	
	/// <summary>
	/// Computes one addon set's percentage as rewards earned over rewards possible, combining its
	/// challenge addons and its token cards, and stores it on the slot. Nothing is written when
	/// CardManager is absent or has no token data for the set.
	/// </summary>
	private static void WriteProgressForAddon(AddonSet a_addonSet, ProfileData a_data, SlotData a_slotData)
	{
		bool debug = false;
		if (debug)
		{
			Debug.LogFormat("[WriteProgressForAddon] {0}", a_addonSet.Id);
		}
		
		// Grab all the token ids from the addon set (tokens are guaranteed to exist if the set exists)
		CardManager.AddonTokenCountData addonTokenData = null;
		if (CardManager.Instance != null)
		{
			addonTokenData = CardManager.Instance.AddonTokenCount.FirstOrDefault(a => a.Addon.Id == a_addonSet.Id);
		}
		if (addonTokenData != null)
		{
			int totalChallengeTokensWon = 0;
			int totalChallengeTokensPossible = 0;
			foreach (Addon addon in a_addonSet.Addons)
			{
				ChallengeAddon challengeAddon = addon as ChallengeAddon;
				if (challengeAddon != null)
				{
					// One reward for completing, plus one more when the challenge has a reward
					// token, matching the most CalculateChallengeProgress can award.
					int costPerChallenge = 1;
					if (challengeAddon.ChallengeCard.ChallengeRewardToken != null)
					{
						costPerChallenge++;
					}
					
					int currentChallengeWins, currentChallengeTokenOwnersWon;
					CalculateChallengeProgress(challengeAddon.ChallengeCard, a_data, out currentChallengeWins, out currentChallengeTokenOwnersWon);
					totalChallengeTokensWon += currentChallengeWins;
					totalChallengeTokensPossible += costPerChallenge;
					
					if (debug)
					{
						Debug.LogFormat("[WriteProgressForAddon] {0} : Challenge Stats {1}/{2}", a_addonSet.Id, currentChallengeWins, costPerChallenge);
					}
				}
			}
			
			int totalTokensWon = 0;
			foreach (string tokenCardId in addonTokenData.TokenCards)
			{
				if (a_data.TokenOwners.Contains(tokenCardId))
				{
					if (debug)
					{
						Debug.LogFormat("[WriteProgressForAddon] {0} Has token {1}", a_addonSet.Id, tokenCardId);
					}
					totalTokensWon++;
				}
				else
				{
					if (debug)
					{
						Debug.LogFormat("[WriteProgressForAddon] {0} : Missing token {1}", a_addonSet.Id, tokenCardId);
					}
				}
			}
			
			// Calculate - combination of challenge/token ownership / total rewards possible in all challenges/tokens
			float addonProgress = ( (float)totalTokensWon + (float)totalChallengeTokensWon ) / ( (float)addonTokenData.TokenCards.Count + (float)totalChallengeTokensPossible);
			var currentProgress = Mathf.Clamp((float)Mathf.FloorToInt(addonProgress * 100), 0, 100f);
			
			if (debug)
			{
				Debug.LogFormat("[WriteProgressForAddon] {0} : Final Values : NumTokens:{1}, totalChallengeTokensWon:{2}, TotalTokens:{3}, TotalChallengeTokens:{4} - {5}%", a_addonSet.Id, totalTokensWon, totalChallengeTokensWon, addonTokenData.TokenCards.Count, totalChallengeTokensPossible, currentProgress);
			}
			
			// Updates the set's existing entry if there is one, otherwise appends one with the
			// set's icon, so this method never adds a second entry for an addon id.
			AddonData existingAddonProgressData = a_slotData.AddonProgress.FirstOrDefault(c => c.AddonId == a_addonSet.Id);
			if (existingAddonProgressData != null)
			{
				existingAddonProgressData.AddonProgress = currentProgress + "%";
			}
			else
			{
				// Right now we save the data even if we haven't earned anything
				var newAddonData = new AddonData();
				newAddonData.AddonId = a_addonSet.Id;
				newAddonData.AddonIcon = a_addonSet.SaveSlotIcon;
				newAddonData.AddonProgress = currentProgress + "%";
				a_slotData.AddonProgress.Add(newAddonData);
			}
		}
	}
	
	/// <summary>
	/// Returns true as soon as any slot has UsesMods set.
	/// </summary>
	public static bool HasModdedSlots(ProfileCollectionData a_collection)
	{
		foreach (SlotData slot in a_collection.Slots)
		{
			if (slot.UsesMods)
				return true;
		}
		
		return false;
	}
}
