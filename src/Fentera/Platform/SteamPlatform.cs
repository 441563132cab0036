/*
 * Connects the game to Steam through Steamworks for profile storage, achievements, leaderboards,
 * DLC, workshop queries and local installation of subscribed mods. Awake publishes the component
 * as the static Instance. The Start coroutine then waits for Steam to initialise, copies installed
 * mods, and creates the call results and callbacks that the later leaderboard, DLC and workshop
 * code depends on. Score submission is a chain of asynchronous calls that passes its state through
 * private fields: a leaderboard lookup leads to an upload, and a finished upload may start a
 * second lookup. Profile load, save and delete run synchronously and report through events before
 * returning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fentera.Settings.Models;
using Steamworks;
using UnityEngine;

namespace Fentera.Platform
{
    public class SteamPlatform : MonoBehaviour, IPlatform, IGlobalSingleton
    {
        /// <summary>
        /// Handlers for the two steps of the leaderboard chain. Both stay null until Start creates
        /// them, so SetScore must not be called before then.
        /// </summary>
        protected CallResult<LeaderboardFindResult_t> m_leaderboardFindResult;
        protected CallResult<LeaderboardScoreUploaded_t> m_leaderboardScoresUploaded;
        /// <summary>
        /// Score for whichever board is currently being looked up; the chain overwrites it with the
        /// companion-free score for the second upload.
        /// </summary>
        private int m_currentScore;
        /// <summary>
        /// Companion-free score, held until the first upload succeeds.
        /// </summary>
        private int m_bestCompanionFreeScore;
        private string m_currentLeaderboardId;
        /// <summary>
        /// Pending companion-free board name; an empty value tells the upload callback that the
        /// chain is finished.
        /// </summary>
        private string m_currentCompanionFreeLeaderboardId;
        private SteamLeaderboard_t m_currentLeaderboard;

        /// <summary>
        /// Completion handler for the query sent by RequestTaggedMods.
        /// </summary>
        private CallResult<SteamUGCQueryCompleted_t> m_ugcQueryResult;

        protected Callback<DlcInstalled_t> m_dlcInstalled;
        protected Callback<GameOverlayActivated_t> m_overlayActivated;
        /// <summary>
        /// Set when the store is opened; cleared when DLC installs or the overlay closes.
        /// </summary>
        private bool m_waitingForAddon;

        /// <summary>
        /// App ids passed to the workshop query as creator app and consumer app respectively.
        /// </summary>
        private readonly AppId_t GameAppId = new AppId_t(456670);
        private readonly AppId_t ModToolsAppId = new AppId_t(788170);

        /// <summary>
        /// Raised with the number of results and the query handle; the handle and an index below
        /// that number feed GetModDisplayData and GetImageForWorkshopItem.
        /// </summary>
        public event Action<uint, UGCQueryHandle_t> OnWorkshopQuery;
        public event Action<UGCQueryHandle_t> OnWorkshopQueryFailed;

        #region Lifecycle

        private void Awake()
        {
            // Published before Steam initialises, so other code can reach this object while
            // Steamworks is still unavailable.
            Instance = this;

            // Reports the platform ready at once; Steam readiness is checked separately through
            // SteamManager.Initialised.
            PlatformInitialized = true;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private IEnumerator Start()
        {
            // Stays raised for the whole coroutine and is lowered only at its end, including when
            // InstallMods throws.
            ModManager.WaitingForModsToInstall = true;

            // Polls once per frame, because every Steamworks call below needs an initialised API.
            while (!SteamManager.Initialised)
            {
                yield return null;
            }

            // A failing install is only logged, so the handlers below are still created and the
            // waiting flag is still cleared.
            try
            {
                InstallMods();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex, this);
            }

            m_leaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
            m_leaderboardScoresUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoresUploaded);
            m_dlcInstalled = Callback<DlcInstalled_t>.Create(OnDLCInstalled);
            m_overlayActivated = Callback<GameOverlayActivated_t>.Create(OnOverlayActivated);
            m_ugcQueryResult = CallResult<SteamUGCQueryCompleted_t>.Create(UGCQueryResult);

            ModManager.WaitingForModsToInstall = false;
        }

        private void OnOverlayActivated(GameOverlayActivated_t param)
        {
            Debug.Log("OnOverlayActivated " + m_waitingForAddon + "," + param.m_bActive);
            // m_bActive is 0 when the overlay closes. Closing it after OpenStoreToProduct counts
            // as the end of the store visit, so listeners re-check content even if nothing was
            // bought.
            if (m_waitingForAddon && param.m_bActive == 0)
            {
                m_waitingForAddon = false;

                if (OnAdditionalContentUpdated != null)
                {
                    OnAdditionalContentUpdated();
                }
            }
        }

        private void OnDLCInstalled(DlcInstalled_t param)
        {
            Debug.Log("OnDLCInstalled " + m_waitingForAddon);
            // Raises the update whether or not a store visit was pending.
            m_waitingForAddon = false;

            if (OnAdditionalContentUpdated != null)
            {
                OnAdditionalContentUpdated();
            }
        }

        /// <summary>
        /// Unity focus message, forwarded unchanged to listeners.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (OnApplicationFocusChanged != null)
            {
                OnApplicationFocusChanged(hasFocus);
            }
        }

        #endregion

        #region Interface

        public bool PlatformInitialized { get; private set; }
        public bool PerformingAsyncIO { get; private set; }
        public event PlatformUserDelegate OnSignIn;
        public event PlatformUserDelegate OnSignOut;
        public event PlatformProfileDelegate OnProfileDeleted;
        public event PlatformProfileDelegate OnProfileLoaded;
        public event PlatformProfileDelegate OnProfileSaved;
        public event PlatformFocusDelegate OnApplicationFocusChanged;
        public event PlatformAdditionalContentDelegate OnAdditionalContentUpdated;

        /// <summary>
        /// No sign-in step exists here, so both methods report success at once with no user data.
        /// </summary>
        public void SignIn()
        {
            if (OnSignIn != null)
            {
                OnSignIn(true, null);
            }
        }

        public void SignOut()
        {
            if (OnSignOut != null)
            {
                OnSignOut(true, null);
            }
        }


        /// <summary>
        /// Runs synchronously despite its name. The Steam remote-storage copy is preferred; the
        /// local file is read only when remote storage has none.
        /// </summary>
        public void LoadProfileAsync()
        {
            Fentera.Data.ProfileCollectionData profileData = null;

            try
            {
                byte[] profileRawData;

                string fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.Steam);
                if (!SteamRemoteStorage.FileExists(fileName))
                {
                    string cloudSavePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
                    if (!File.Exists(cloudSavePath))
                    {
                        // Missing from both places counts as an expected failure: it is not
                        // logged, but it is still reported as a failed load with this message.
                        throw new IgnorableException("No PlayerProfile found");
                    }

                    profileRawData = ProfileUtils.LoadFromPath(cloudSavePath);
                }
                else
                {
                    // The buffer is sized from the reported file size so that FileRead can fill it
                    // in one call.
                    int fileSize = SteamRemoteStorage.GetFileSize(fileName);

                    profileRawData = new byte[fileSize];
                    SteamRemoteStorage.FileRead(fileName, profileRawData, fileSize);
                }

                profileData = ProfileUtils.ReadProfileCollectionData(profileRawData);
            }
            catch (Exception ex)
            {
                if (!(ex is IgnorableException))
                {
                    Debug.LogException(ex, null);
                }

                profileData = null;

                if (OnProfileLoaded != null)
                {
                    OnProfileLoaded(false, ex.Message, null);
                }
            }

            // Success is reported outside the try, so an exception thrown by a listener is not
            // caught and turned into a second, failing callback.
            if (profileData != null && OnProfileLoaded != null)
            {
                OnProfileLoaded(true, null, profileData);
            }
        }

        public void SaveProfileAsync(Fentera.Data.ProfileCollectionData inProfileCollection)
        {
            Debug.LogFormat("Saving ProfileCollection. {0} Slots Total", new object[]
            {
                inProfileCollection.Slots.Count
            });
            bool success = false;

            var cloudSavePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
            var fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.Steam);
            try
            {
                MemoryStream ms = new MemoryStream();
                DataUtils.Serialize(ms, inProfileCollection);
                byte[] profileAsBytes = ms.ToArray();
                // The same collection is written twice: as a byte array to Steam remote storage
                // and directly to the local file.
                SteamRemoteStorage.FileWrite(fileName, profileAsBytes, profileAsBytes.Length);

                // OpenOrCreate keeps old bytes past the new end. Without the truncation, saving
                // 800 bytes over a 1000-byte file would leave a stale 200-byte tail.
                using (FileStream fs = new FileStream(cloudSavePath, FileMode.OpenOrCreate))
                {
                    DataUtils.Serialize(fs, inProfileCollection);
                    fs.SetLength(fs.Position);
                }

                success = true;
            }
            catch (Exception ex)
            {
                if (!(ex is IgnorableException))
                {
                    Debug.LogException(ex, null);
                }

                success = false;

                if (OnProfileSaved != null)
                {
                    OnProfileSaved(false, ex.Message, null);
                }
            }

            if (success && OnProfileSaved != null)
            {
                OnProfileSaved(true, null, inProfileCollection);
            }
        }

        /// <summary>
        /// Removes both the remote and the local copy; the dialog flag is not used. Missing files
        /// are skipped, so deleting when no profile exists still succeeds.
        /// </summary>
        public void DeleteProfileAsync(bool inUseNativeDialogIfPossible)
        {
            string cloudSavePath = ProfileUtils.GetPlayerProfilePath(Game.Platform.None);
            var fileName = ProfileUtils.GetPlayerProfilePath(Game.Platform.Steam);

            bool success = false;

            try
            {
                if (SteamRemoteStorage.FileExists(fileName))
                {
                    SteamRemoteStorage.FileDelete(fileName);
                }

                if (File.Exists(cloudSavePath))
                {
                    File.Delete(cloudSavePath);
                }

                success = true;
            }
            catch (Exception ex)
            {
                if (!(ex is IgnorableException))
                {
                    Debug.LogException(ex, null);
                }

                success = false;

                if (OnProfileDeleted != null)
                {
                    OnProfileDeleted(false, ex.Message, null);
                }
            }

            if (success && OnProfileDeleted != null)
            {
                OnProfileDeleted(true, null, null);
            }
        }

        /// <summary>
        /// Presence calls are accepted and do nothing on this platform.
        /// </summary>
        public void SetCurrentPresence(Platform.Models.PlatformPresence inPresence)
        {
        }

        public void RemoveCurrentPresence()
        {
        }

        public bool IsAdditionalContentAvailable(Platform.Models.PlatformAdditionalContent additionalContent)
        {
            if (SteamManager.Initialised)
            {
                // The DLC app id is narrowed to uint; before Steam is ready the method returns
                // false.
                AppId_t cAppId = new AppId_t((uint) additionalContent.SteamDLCAppID);
                return SteamApps.BIsDlcInstalled(cAppId);
            }
            else
            {
                return false;
            }
        }

        public void OpenStoreToProduct(Platform.Models.PlatformAdditionalContent additionalContent)
        {
            if (SteamManager.Initialised)
            {
                // This flag lets the overlay-close callback raise OnAdditionalContentUpdated once
                // the store is dismissed. Nothing happens before Steam is ready.
                m_waitingForAddon = true;
                SteamManager.m_instance.OpenStore(additionalContent.SteamDLCAppID);
            }
        }

        public void UnlockAchievement(Achievement inAchievement)
        {
            SetAchievementProgress(inAchievement, 100);
        }

        public void SetAchievementProgress(Achievement inAchievement, int inPercent)
        {
            // Progress is all-or-nothing: any value below 100 is ignored, while 100 or more sets
            // the achievement and pushes it with StoreStats.
            if (inPercent >= 100 && SteamManager.Initialised)
            {
                SteamUserStats.SetAchievement(inAchievement.SteamId);
                SteamUserStats.StoreStats();
            }
        }

        /// <summary>
        /// Statistics are ignored on this platform.
        /// </summary>
        public void SetStatisticInt(string inName, int inValue)
        {
        }

        #endregion

        #region Leaderboard

        public static SteamPlatform Instance { get; private set; }

        public bool HasInstance
        {
            get { return Instance != null; }
        }

        public bool HasLeaderboard
        {
            get { return true; }
        }


        /// <summary>
        /// Starts the upload chain, using the challenge and companion joined by an underscore as
        /// the board name. For example, SetScore("Endless", "4", 1200, 900) uploads 1200 to
        /// "Endless_4" and then 900 to "Endless_all". A companion-free score of zero or less leaves
        /// the companion-free fields as they were.
        /// </summary>
        public void SetScore(string challengeId, string companionId, int score, int bestCompanionFreeScore)
        {
            m_currentLeaderboardId = challengeId + "_" + companionId;
            m_currentScore = score;

            if (bestCompanionFreeScore > 0)
            {
                m_bestCompanionFreeScore = bestCompanionFreeScore;
                m_currentCompanionFreeLeaderboardId = challengeId + "_all";
            }

            SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(m_currentLeaderboardId);
            m_leaderboardFindResult.Set(hSteamAPICall); //Find leaderboard, get SteamLeaderboard_t
        }

        /// <summary>
        /// Maps the joined key to one of a fixed set of board ids and opens that board's community
        /// page in the overlay. Any key not listed falls back to the first id.
        /// </summary>
        public void OpenLeaderboard(string challengeId, string companionId)
        {
            string cId = challengeId + "_" + companionId;
            string lId = "2509710";
            switch (cId)
            {
                case "Endless_1":
                    lId = "2509710";
                    break;
                case "Endless_2":
                    lId = "2509712";
                    break;
                case "Endless_4":
                    lId = "2509713";
                    break;
                case "Endless_64":
                    lId = "2509716";
                    break;
                case "Endless_8":
                    lId = "2509714";
                    break;
                default:
                    lId = "2509710";
                    break;
            }
            SteamManager.m_instance.ShowURLInOverlay("http://steamcommunity.com//stats/456670/leaderboards/" + lId);
        }

        private void OnLeaderboardFound(LeaderboardFindResult_t pCallback, bool bIOFailure)
        {
            if (!SteamManager.Initialised)
            {
                return;
            }

            // A missing board or an I/O failure ends the chain here, so a pending companion-free
            // upload is never attempted.
            if (pCallback.m_bLeaderboardFound == 0 || bIOFailure)
            {
                Debug.LogWarning("Requested steam leaderboard cannot be found.", this);
            }
            else
            {
                m_currentLeaderboard = pCallback.m_hSteamLeaderboard;
                // KeepBest makes Steam keep the better of the stored score and the new one; no
                // detail values are attached.
                SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_currentLeaderboard,
                    ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, m_currentScore, new int[0], 0);
                m_leaderboardScoresUploaded.Set(hSteamAPICall);
            }
        }

        private void OnLeaderboardScoresUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
        {
            // A failed upload also ends the chain silently, leaving any companion-free score
            // unsent.
            if (!SteamManager.Initialised ||
                pCallback.m_bSuccess == (byte) 0 ||
                bIOFailure)
            {
                return;
            }

            Debug.Log("New leaderboard ranking is: " + pCallback.m_nGlobalRankNew, this);

            // The second lookup runs only after a successful first upload. The id is cleared
            // before that lookup, so the second upload's callback ends the chain instead of
            // repeating it.
            if (!string.IsNullOrEmpty(m_currentCompanionFreeLeaderboardId))
            {
                m_currentLeaderboardId = m_currentCompanionFreeLeaderboardId;
                m_currentScore = m_bestCompanionFreeScore;
                m_currentCompanionFreeLeaderboardId = string.Empty;
                SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(m_currentLeaderboardId);
                m_leaderboardFindResult.Set(hSteamAPICall); //Find leaderboard, get SteamLeaderboard_t
            }
        }

        #endregion

        /// <summary>
        /// Converts Steam's current game language to the game's own language enum.
        /// </summary>
        public TextLanguage GetTextLanguage()
        {
            return SteamPlatformLanguage.GetTextLanguage(SteamApps.GetCurrentGameLanguage());
        }

        /// <summary>
        /// Copies each installed, subscribed workshop item into a folder named by its name.txt,
        /// lowercased, under the download path, then deletes folders whose names were not
        /// registered. A folder is refreshed only when the workshop timestamp is newer than the one
        /// stored in its timestamp.txt.
        /// </summary>
        private void InstallMods()
        {
            List<ModManager.SteamMod> mods = ModManager.Instance.SteamMods;
            string pathOnDevice = AssetBundleManager.Instance.BaseDownloadingURL;

            uint count = SteamUGC.GetNumSubscribedItems();

            if (count > 0)
            {
                PublishedFileId_t[] subscribedItems = new PublishedFileId_t[count];
                // The second call returns how many ids were actually written, which can be fewer
                // than the first count.
                count = SteamUGC.GetSubscribedItems(subscribedItems, count);

                for (uint i = 0; i < count; i++)
                {
                    PublishedFileId_t item = subscribedItems[i];
                    EItemState stateFlags =
                        (EItemState) (int) SteamUGC.GetItemState(item);

                    // Items that are not yet installed have no local source folder and are
                    // skipped.
                    if ((stateFlags & EItemState.k_EItemStateInstalled) != 0)
                    {
                        ulong punSizeOnDisk;
                        string sourcePath;
                        uint punTimeStamp;

                        // The source path buffer is capped at 255 characters; a false return skips
                        // the item.
                        if (SteamUGC.GetItemInstallInfo(item, out punSizeOnDisk, out sourcePath, byte.MaxValue,
                            out punTimeStamp))
                        {
                            string modNameFilePath = sourcePath + "/name.txt";

                            // Items without name.txt are neither copied nor registered, so the
                            // cleanup below removes any folder left for them earlier.
                            if (File.Exists(modNameFilePath))
                            {
                                var modName = File.ReadAllText(modNameFilePath).ToLower();
                                var destPathOnMasterDevice = pathOnDevice + "mod/" + modName;
                                // Rejects names that resolve outside the mod folder, or to the mod
                                // folder itself, such as "../x" or an empty name.
                                if (!IsInsideFolder(pathOnDevice + "mod", destPathOnMasterDevice))
                                {
                                    Debug.LogWarning("Skipping mod with invalid name: " + modName, this);
                                    continue;
                                }

                                if (!Directory.Exists(destPathOnMasterDevice))
                                {
                                    Directory.CreateDirectory(destPathOnMasterDevice);
                                }

                                uint existingTimeStemp = 0;
                                var timeStampFile = destPathOnMasterDevice + "/timestamp.txt";
                                if (File.Exists(timeStampFile))
                                {
                                    // A missing or unparsable timestamp leaves 0, so any item with
                                    // a non-zero timestamp gets copied.
                                    uint.TryParse(File.ReadAllText(timeStampFile), out existingTimeStemp);
                                }

                                if (punTimeStamp > existingTimeStemp)
                                {
                                    // Old files are deleted first, so files dropped from the item
                                    // do not linger.
                                    string[] existingFiles = Directory.GetFiles(destPathOnMasterDevice, "*.*",
                                        SearchOption.AllDirectories);
                                    foreach (var eFile in existingFiles)
                                    {
                                        File.Delete(eFile);
                                    }

                                    File.WriteAllText(timeStampFile, punTimeStamp.ToString());
                                    string[] filePaths = Directory.GetFiles(sourcePath, "*.*",
                                        SearchOption.AllDirectories);
                                    foreach (string file in filePaths)
                                    {
                                        string destPath = destPathOnMasterDevice + "/" + Path.GetFileName(file);
                                        string destDir = Path.GetDirectoryName(destPath);

                                        if (!Directory.Exists(destDir))
                                        {
                                            Directory.CreateDirectory(destDir);
                                        }

                                        File.Copy(file, destPath, true);
                                    }
                                }

                                // Registered even when no copy was needed, so up-to-date mods stay
                                // in the list and survive the cleanup.
                                mods.Add(new ModManager.SteamMod() {Name = modName, SteamId = item.m_PublishedFileId});
                            }
                        }
                    }
                }
            }

            // Removes installed mods that are no longer subscribed
            string manageModPath = pathOnDevice + "mod";
            if (Directory.Exists(manageModPath))
            {
                string[] subDirectories = Directory.GetDirectories(manageModPath);

                foreach (var subDirectory in subDirectories)
                {
                    var modName = Path.GetFileName(subDirectory);
                    // Exact, case-sensitive match against the lowercased names registered in this
                    // run; any other folder is deleted.
                    if (mods.Any(sm => sm.Name == modName)) continue;

                    string[] filePathsList = Directory.GetFiles(subDirectory, "*", SearchOption.AllDirectories);

                    foreach (string filePath in filePathsList)
                    {
                        File.Delete(filePath);
                    }

                    Directory.Delete(subDirectory, true);
                }
            }
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Both paths are made absolute and given exactly one trailing separator, so "/d/mod"
            // does not count as containing "/d/modx". ".." segments are resolved first, so
            // "/d/mod/../x" becomes "/d/x/" and fails.
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            // The length check rejects a path equal to the base folder itself.
            return fullPath.Length > fullBase.Length && fullPath.StartsWith(fullBase, StringComparison.Ordinal);
        }

        public UGCQueryHandle_t RequestTaggedMods(string tag, uint numDays = 30)
        {
            Debug.Log("[RequestTaggedMods] " + tag + " : " + numDays);
            // Asks for the first page of workshop items, created with the mod-tools app and
            // consumed by the game, ranked by publication date.
            UGCQueryHandle_t query = SteamUGC.CreateQueryAllUGCRequest(EUGCQuery.k_EUGCQuery_RankedByPublicationDate,
                EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, ModToolsAppId, GameAppId, 1);

            // A null or empty tag leaves the query unfiltered.
            if (!String.IsNullOrEmpty(tag))
            {
                SteamUGC.AddRequiredTag(query, tag);
            }

            SteamUGC.SetRankedByTrendDays(query, numDays);

            TextLanguage textLanguage = LanguageManager.LanguageCodeToTextLanguage(LanguageManager.Instance.CurrentLanguage);
            string steamLanguage = SteamPlatformLanguage.GetSteamLanguage(textLanguage);
            // Titles and descriptions are requested in the language the game currently shows.
            SteamUGC.SetLanguage(query, steamLanguage);
            
            SteamAPICall_t api = SteamUGC.SendQueryUGCRequest(query);
            m_ugcQueryResult.Set(api);
            // Returned immediately; results are readable only after UGCQueryResult fires for this
            // handle.
            return query;
        }

        private void UGCQueryResult(SteamUGCQueryCompleted_t a_result, bool a_ioFailure)
        {
            Debug.Log("[UGCQueryResult] " + a_result.m_eResult);
            // Only the result code decides between the success and failure events.
            if (a_result.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("[UGCQueryResult] " + a_result.m_unNumResultsReturned + "," +
                          a_result.m_unTotalMatchingResults);
                if (OnWorkshopQuery != null)
                {
                    OnWorkshopQuery(a_result.m_unNumResultsReturned, a_result.m_handle);
                }
            }
            else
            {
                if (OnWorkshopQueryFailed != null)
                {
                    OnWorkshopQueryFailed(a_result.m_handle);
                }
            }
        }

        public string GetImageForWorkshopItem(UGCQueryHandle_t a_handle, uint a_index)
        {
            string retval;
            // Reads at most 1024 characters; on failure the method returns an empty string rather
            // than null.
            if (!SteamUGC.GetQueryUGCPreviewURL(a_handle, a_index, out retval, 1024))
            {
                retval = string.Empty;
            }
            return retval;
        }

        /// <summary>
        /// Combines one result's details with its preview URL for a feature panel entry.
        /// </summary>
        public UIModFeaturePanelItem.FeatureItemData GetModDisplayData(UGCQueryHandle_t a_handle, uint a_index)
        {
            SteamUGCDetails_t workshopDetails;
            SteamUGC.GetQueryUGCResult(a_handle, a_index, out workshopDetails);

            var imageURL = GetImageForWorkshopItem(a_handle, a_index);

            return new UIModFeaturePanelItem.FeatureItemData
            {
                Title = workshopDetails.m_rgchTitle,
                Description = workshopDetails.m_rgchDescription,
                ImageURL = imageURL,
                Id = workshopDetails.m_nPublishedFileId.m_PublishedFileId
            };
        }
    }
}
