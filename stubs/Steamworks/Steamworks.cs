// Stand-in for Steamworks.NET (the Steam store, sign-in, stats, leaderboards, cloud files and workshop) and
// for the SteamManager component that starts it. Written from the game's calls. It answers as a signed-in
// user who owns the base game and nothing more: no DLC is installed and no workshop item is subscribed, and
// only a test's call (SteamApps.GrantDlcForTest) changes that. Stats, achievements, leaderboard scores and
// cloud files are kept in memory. Results go to the handlers the game registers (Callback<T>, CallResult<T>)
// on the frame after the call that produces them; the overlay and the store page open nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest }

    public enum EUGCQuery { k_EUGCQuery_RankedByPublicationDate }

    public enum EUGCMatchingUGCType { k_EUGCMatchingUGCType_Items }

    [Flags]
    public enum EItemState { k_EItemStateNone = 0, k_EItemStateInstalled = 4 }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint a_value) { m_AppId = a_value; }
    }

    public struct CGameID
    {
        private readonly ulong m_id;
        public CGameID(AppId_t a_appId) { m_id = a_appId.m_AppId; }
        public static explicit operator ulong(CGameID a_id) { return a_id.m_id; }
    }

    public struct SteamAPICall_t { internal ulong m_SteamAPICall; }
    public struct SteamLeaderboard_t { internal ulong m_SteamLeaderboard; }
    public struct UGCQueryHandle_t : IEquatable<UGCQueryHandle_t>
    {
        internal ulong m_UGCQueryHandle;
        public bool Equals(UGCQueryHandle_t a_other) { return m_UGCQueryHandle == a_other.m_UGCQueryHandle; }
        public override bool Equals(object a_other) { return a_other is UGCQueryHandle_t && Equals((UGCQueryHandle_t)a_other); }
        public override int GetHashCode() { return m_UGCQueryHandle.GetHashCode(); }
        public static bool operator ==(UGCQueryHandle_t a_a, UGCQueryHandle_t a_b) { return a_a.Equals(a_b); }
        public static bool operator !=(UGCQueryHandle_t a_a, UGCQueryHandle_t a_b) { return !a_a.Equals(a_b); }
    }
    public struct PublishedFileId_t { public ulong m_PublishedFileId; }

    public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
    public struct LeaderboardScoreUploaded_t { public byte m_bSuccess; public int m_nGlobalRankNew; }
    public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
    public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
    public struct UserAchievementStored_t { public ulong m_nGameID; public string m_rgchAchievementName; public uint m_nCurProgress; public uint m_nMaxProgress; }
    public struct DlcInstalled_t { public AppId_t m_nAppID; }
    public struct GameOverlayActivated_t { public byte m_bActive; }
    public struct SteamUGCQueryCompleted_t { public UGCQueryHandle_t m_handle; public EResult m_eResult; public uint m_unNumResultsReturned; public uint m_unTotalMatchingResults; }
    public struct SteamUGCDetails_t { public PublishedFileId_t m_nPublishedFileId; public string m_rgchTitle; public string m_rgchDescription; }

    // A handler for a kind of result that Steam broadcasts (stats received, DLC installed...).
    public sealed class Callback<T>
    {
        private static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
        private readonly Action<T> m_func;

        private Callback(Action<T> a_func) { m_func = a_func; }

        public static Callback<T> Create(Action<T> a_func)
        {
            Callback<T> callback = new Callback<T>(a_func);
            s_registered.Add(callback);
            return callback;
        }

        public void Unregister() { s_registered.Remove(this); }

        // Broadcast on the next frame, as Steam does when the game's frame runs its callbacks.
        internal static void Post(T a_result)
        {
            SteamCalls.NextFrame(() =>
            {
                foreach (Callback<T> callback in s_registered.ToArray())
                {
                    callback.m_func(a_result);
                }
            });
        }
    }

    // A handler for the answer to one call: Set(call) hands over the answer that call produced.
    public sealed class CallResult<T>
    {
        private readonly Action<T, bool> m_func;

        private CallResult(Action<T, bool> a_func) { m_func = a_func; }

        public static CallResult<T> Create(Action<T, bool> a_func) { return new CallResult<T>(a_func); }

        // The answer comes on the next frame.
        public void Set(SteamAPICall_t a_call)
        {
            object result;
            if (SteamCalls.Take(a_call, out result))
            {
                SteamCalls.NextFrame(() => m_func((T)result, false));
            }
        }
    }

    // The answers of asynchronous calls, waiting for the game's CallResult to collect them, and the
    // deliveries due on the next frame.
    internal static class SteamCalls
    {
        private static readonly Dictionary<ulong, object> s_pending = new Dictionary<ulong, object>();
        private static readonly List<Action> s_due = new List<Action>();
        private static SteamCallbackRunner s_runner;
        private static ulong s_next;

        internal static void NextFrame(Action a_delivery)
        {
            if (s_runner == null)
            {
                GameObject runner = new GameObject("Steamworks");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                s_runner = runner.AddComponent<SteamCallbackRunner>();
            }
            s_due.Add(a_delivery);
        }

        internal static void RunDue()
        {
            Action[] due = s_due.ToArray();
            s_due.Clear();
            foreach (Action delivery in due)
            {
                delivery();
            }
        }

        internal static SteamAPICall_t Answer(object a_result)
        {
            SteamAPICall_t call = new SteamAPICall_t { m_SteamAPICall = ++s_next };
            s_pending[call.m_SteamAPICall] = a_result;
            return call;
        }

        internal static bool Take(SteamAPICall_t a_call, out object a_result)
        {
            return s_pending.TryGetValue(a_call.m_SteamAPICall, out a_result) && s_pending.Remove(a_call.m_SteamAPICall);
        }
    }

    // Runs the due deliveries each frame.
    internal class SteamCallbackRunner : MonoBehaviour
    {
        private void Update() { SteamCalls.RunDue(); }
    }

    public static class SteamUtils
    {
        // The app Steam runs the game as: none is given to this stand-in.
        public static AppId_t GetAppID() { return new AppId_t(0); }
    }

    public static class SteamApps
    {
        private static readonly HashSet<uint> s_ownedDlc = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t a_appId) { return s_ownedDlc.Contains(a_appId.m_AppId); }

        // The language the user chose in the Steam client (STEAM_LANGUAGE, as Steam names it: "schinese"...);
        // Steam's default, "english", when unset.
        public static string GetCurrentGameLanguage() { return System.Environment.GetEnvironmentVariable("STEAM_LANGUAGE") ?? "english"; }

        // For tests only: the user buys and installs a DLC, and Steam says so.
        public static void GrantDlcForTest(AppId_t a_appId)
        {
            s_ownedDlc.Add(a_appId.m_AppId);
            Callback<DlcInstalled_t>.Post(new DlcInstalled_t { m_nAppID = a_appId });
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> s_stats = new Dictionary<string, int>();
        private static readonly Dictionary<string, bool> s_achievements = new Dictionary<string, bool>();
        private static readonly List<string> s_unstoredAchievements = new List<string>();
        private static readonly List<string> s_leaderboards = new List<string>();
        private static readonly Dictionary<ulong, int> s_bestScores = new Dictionary<ulong, int>();

        private static ulong GameId { get { return (ulong)new CGameID(SteamUtils.GetAppID()); } }

        public static bool RequestCurrentStats()
        {
            Callback<UserStatsReceived_t>.Post(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        // A stat the game has never stored is unknown here, so the game keeps its own count.
        public static bool GetStat(string a_name, out int a_value) { return s_stats.TryGetValue(a_name, out a_value); }

        public static bool SetStat(string a_name, int a_value)
        {
            s_stats[a_name] = a_value;
            return true;
        }

        // Every achievement the game names exists; the user has only those set since.
        public static bool GetAchievement(string a_name, out bool a_achieved)
        {
            s_achievements.TryGetValue(a_name, out a_achieved);
            return true;
        }

        public static bool SetAchievement(string a_name)
        {
            bool achieved;
            if (!s_achievements.TryGetValue(a_name, out achieved) || !achieved)
            {
                s_achievements[a_name] = true;
                s_unstoredAchievements.Add(a_name);
            }
            return true;
        }

        public static bool StoreStats()
        {
            string[] stored = s_unstoredAchievements.ToArray();
            s_unstoredAchievements.Clear();
            Callback<UserStatsStored_t>.Post(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            foreach (string name in stored)
            {
                Callback<UserAchievementStored_t>.Post(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name });
            }
            return true;
        }

        public static bool ResetAllStats(bool a_achievementsToo)
        {
            s_stats.Clear();
            if (a_achievementsToo)
            {
                s_achievements.Clear();
                s_unstoredAchievements.Clear();
            }
            return true;
        }

        // A leaderboard is found by its name; the first call for a name opens it.
        public static SteamAPICall_t FindLeaderboard(string a_name)
        {
            int index = s_leaderboards.IndexOf(a_name);
            if (index < 0)
            {
                s_leaderboards.Add(a_name);
                index = s_leaderboards.Count - 1;
            }
            return SteamCalls.Answer(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)index + 1 },
                m_bLeaderboardFound = 1
            });
        }

        // The board keeps the user's best score; the user is its only entry, so ranks first.
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t a_board, ELeaderboardUploadScoreMethod a_method, int a_score, int[] a_details, int a_detailCount)
        {
            ulong board = a_board.m_SteamLeaderboard;
            int best;
            if (!s_bestScores.TryGetValue(board, out best) || a_score > best)
            {
                s_bestScores[board] = a_score;
            }
            return SteamCalls.Answer(new LeaderboardScoreUploaded_t { m_bSuccess = 1, m_nGlobalRankNew = 1 });
        }
    }

    // The user's Steam Cloud files.
    public static class SteamRemoteStorage
    {
        private static readonly Dictionary<string, byte[]> s_files = new Dictionary<string, byte[]>();

        public static bool FileExists(string a_name) { return s_files.ContainsKey(a_name); }

        public static int GetFileSize(string a_name)
        {
            byte[] data;
            return s_files.TryGetValue(a_name, out data) ? data.Length : 0;
        }

        public static int FileRead(string a_name, byte[] a_buffer, int a_size)
        {
            byte[] data;
            if (!s_files.TryGetValue(a_name, out data))
            {
                return 0;
            }
            int count = Math.Min(a_size, data.Length);
            Array.Copy(data, a_buffer, count);
            return count;
        }

        public static bool FileWrite(string a_name, byte[] a_data, int a_size)
        {
            s_files[a_name] = a_data.Take(a_size).ToArray();
            return true;
        }

        public static bool FileDelete(string a_name) { return s_files.Remove(a_name); }
    }

    // The workshop: the user subscribes to nothing and a query finds nothing.
    public static class SteamUGC
    {
        private static ulong s_nextQuery;

        public static uint GetNumSubscribedItems() { return 0; }

        public static uint GetSubscribedItems(PublishedFileId_t[] a_items, uint a_max) { return 0; }

        public static uint GetItemState(PublishedFileId_t a_item) { return (uint)EItemState.k_EItemStateNone; }

        public static bool GetItemInstallInfo(PublishedFileId_t a_item, out ulong a_sizeOnDisk, out string a_folder, uint a_folderSize, out uint a_timeStamp)
        {
            a_sizeOnDisk = 0;
            a_folder = null;
            a_timeStamp = 0;
            return false;
        }

        public static UGCQueryHandle_t CreateQueryAllUGCRequest(EUGCQuery a_query, EUGCMatchingUGCType a_type, AppId_t a_creatorApp, AppId_t a_consumerApp, uint a_page)
        {
            return new UGCQueryHandle_t { m_UGCQueryHandle = ++s_nextQuery };
        }

        public static bool AddRequiredTag(UGCQueryHandle_t a_query, string a_tag) { return true; }
        public static bool SetRankedByTrendDays(UGCQueryHandle_t a_query, uint a_days) { return true; }
        public static bool SetLanguage(UGCQueryHandle_t a_query, string a_language) { return true; }

        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t a_query)
        {
            return SteamCalls.Answer(new SteamUGCQueryCompleted_t { m_handle = a_query, m_eResult = EResult.k_EResultOK });
        }

        public static bool GetQueryUGCPreviewURL(UGCQueryHandle_t a_query, uint a_index, out string a_url, uint a_urlSize)
        {
            a_url = null;
            return false;
        }

        public static bool GetQueryUGCResult(UGCQueryHandle_t a_query, uint a_index, out SteamUGCDetails_t a_details)
        {
            a_details = default(SteamUGCDetails_t);
            return false;
        }
    }
}

// The component that starts Steam for the game: Steam is up, with the user signed in.
public class SteamManager
{
    public static readonly SteamManager m_instance = new SteamManager();

    public static bool Initialised { get { return true; } }

    // The Steam overlay: nothing to show it on.
    public void ShowURLInOverlay(string a_url) { }

    // The store page of a DLC: nothing is bought here.
    public void OpenStore(int a_appId) { }
}
