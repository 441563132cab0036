/*
 * A profile is written to bytes and placed inside a save-slot collection, which is itself written
 * to bytes; reading reverses both layers. The test then checks fields across the profile's nested
 * data, including score history and top scores. A malformed byte array must fail with
 * ProtoException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fentera.Data;
using Xunit;

namespace Game.Tests
{
    // The profile's save data goes through the game's DataUtils (protobuf), as ProfileUtils writes a profile
    // into its save slot and reads it back; the run's score is kept by the game's ScoreUtils.
    public class DataTests
    {
        /// <summary>
        /// Serializes into a fresh MemoryStream; ToArray returns all written bytes whatever the
        /// stream's position.
        /// </summary>
        private static byte[] Write<T>(T a_data) where T : class, new()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                DataUtils.Serialize(stream, a_data);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A stream built over the array starts at position 0, so deserializing reads from the
        /// first byte.
        /// </summary>
        private static T Read<T>(byte[] a_bytes) where T : class, new()
        {
            using (MemoryStream stream = new MemoryStream(a_bytes))
            {
                return DataUtils.Deserialize<T>(stream);
            }
        }

        [Fact]
        public void ProfileWithProgressComesBackFromItsSaveSlot()
        {
            ProfileData profile = new ProfileData { CreationDateUTC = new DateTime(2017, 4, 1, 12, 0, 0, DateTimeKind.Utc) };
            ChallengeData challenge = new ChallengeData { Id = "challenge_jack", TimesAttempted = 3, TimesCompleted = 1 };
            challenge.PlayerDeckData.EncounterCardData.Add(new EncounterCardData { Id = "encounter_bandits", Revealed = true });
            profile.ChallengeData.Add(challenge);
            profile.TokenOwners.Add("challenge_jack");
            profile.ShardTypeData["wolf"] = new List<string> { "encounter_bandits", "encounter_wolves" };
            profile.KeyData.SetInt("TwitchGift", 1);
            ScoreData run = new ScoreData { ChallengeCard = "challenge_jack", CompanionCard = "companion_colbjorn" };
            run.Scores[0] = new List<ScoreItemData> { new ScoreItemData { CardId = "encounter_bandits", Score = 250 } };
            // SaveRun records the run in the profile's history, and TrySetHighScore enters it
            // among the top scores; after loading, the history count for this challenge and
            // companion is 1 and the single top score totals 250.
            ScoreUtils.SaveRun(profile, run);
            ScoreUtils.TrySetHighScore(profile, run);
            // Zero is asserted after loading, so a zero rarity must come back as zero, not as
            // another value.
            profile.SaveData = new SaveData { ChallengeCardData = new CardData { Id = "challenge_jack", OverrideRarity = 0 } };
            // A negative activation count must also survive the round trip.
            profile.SaveData.DeckData.EncounterDeck.Add(new EncounterCardData { Id = "encounter_camp", ActivationCount = -1 });
            MapLayoutData layout = new MapLayoutData();
            // SlotData comes already sized; only slot 3 is marked as the entry, and the loaded
            // array must keep the same length.
            layout.SlotData[3].Entry = true;
            profile.SaveData.ChallengeSaveData = new ChallengeSaveData { DungeonData = new DungeonData() };
            profile.SaveData.ChallengeSaveData.DungeonData.DungeonLevelData.Add(new DungeonLevelData { MapLayoutData = layout });

            ProfileCollectionData collection = new ProfileCollectionData();
            collection.Slots.Add(new SlotData { SlotIndex = 0, ProfileData = Write(profile) });
            // Two reads: the collection first, then the profile bytes held in its first slot.
            ProfileData loaded = Read<ProfileData>(Read<ProfileCollectionData>(Write(collection)).Slots[0].ProfileData);

            Assert.Equal(profile.CreationDateUTC, loaded.CreationDateUTC);
            Assert.Equal(3, loaded.ChallengeData[0].TimesAttempted);
            // IsType requires the element to come back as exactly EncounterCardData.
            Assert.True(Assert.IsType<EncounterCardData>(loaded.ChallengeData[0].PlayerDeckData.EncounterCardData[0]).Revealed);
            Assert.Equal(new[] { "challenge_jack" }, loaded.TokenOwners);
            Assert.Equal(new[] { "encounter_bandits", "encounter_wolves" }, loaded.ShardTypeData["wolf"]);
            Assert.Equal(1, loaded.KeyData.GetInt("TwitchGift"));
            Assert.Equal(1, ScoreUtils.GetHistory(loaded, "challenge_jack", "companion_colbjorn", 0));
            Assert.Equal(250, ScoreUtils.CalculateTotal(Assert.Single(loaded.TopScores)));
            Assert.Equal(0, loaded.SaveData.ChallengeCardData.OverrideRarity);
            Assert.Equal(-1, Assert.IsType<EncounterCardData>(loaded.SaveData.DeckData.EncounterDeck[0]).ActivationCount);
            MapLayoutData loadedLayout = loaded.SaveData.ChallengeSaveData.DungeonData.DungeonLevelData[0].MapLayoutData;
            Assert.Equal(layout.SlotData.Length, loadedLayout.SlotData.Length);
            Assert.True(loadedLayout.SlotData[3].Entry);
        }

        // ProfileManager.SetPlayerProfile resets a slot whose profile does not read (it catches ProtoException).
        [Fact]
        public void DamagedProfileFailsWithProtoException()
        {
            // A short malformed byte sequence must throw ProtoException rather than return partial
            // data.
            Assert.Throws<ProtoBuf.ProtoException>(() => Read<ProfileData>(new byte[] { 0x0A, 0xFF, 0xFF, 0x01 }));
        }
    }
}
