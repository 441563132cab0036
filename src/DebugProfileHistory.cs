/*
 * Keeps a step-by-step history of player profile snapshots on disk, one folder per challenge run,
 * and lets a debug menu list and restore them. SaveStep builds a path from the card id and run
 * start time (folder) and from the top card, move counter, slot index and history level (file),
 * then copies the player profile there. GetHistoryFolders and GetHistoryFiles take those names
 * apart again to build menu entries, and LoadFile restores one. The shared static fields m_reload
 * and m_currentHistoryLevel connect these steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Fentera.Data;


public static class DebugProfileHistory
{
    private const string HISTORY_LOCATION = "history";
    /// <summary>
    /// True at start-up and right after a load; while set, SaveStep records its path but copies
    /// nothing, and GetHistoryFiles leaves the history level alone.
    /// </summary>
    private static bool m_reload = true;

    /// <summary>
    /// Third bracketed number in each saved file name; files sharing it form one stream in
    /// GetHistoryFiles.
    /// </summary>
    private static int m_currentHistoryLevel = 0;
    /// <summary>
    /// Path SaveStep last targeted, set even when no copy was made; LoadFile compares against it.
    /// </summary>
    public static string m_lastSaveName = null;

    public struct DirectoryData
    {
        public string DisplayName;
        public string DirectoryName;
        public long Date;
    }

    public struct FileData
    {
        public string DisplayName;
        public string FullFileName;
        public string FileName;
        public int HistoryStream;
        public int Order;
    }


    public static void Clear()
    {
        string path = Path.Combine(Application.persistentDataPath, HISTORY_LOCATION);
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }


    public static List<DirectoryData> GetHistoryFolders()
    {
        List<DirectoryData> folders = new List<DirectoryData>();

        string path = Path.Combine(Application.persistentDataPath, HISTORY_LOCATION);
        if (Directory.Exists(path))
        {
            string[] directories = Directory.GetDirectories(path);
            for (int i = 0; i < directories.Length; i++)
            {
                // Folder names are cardId_fileTime, so the text after the last underscore is the
                // start time; adding 8 to the index of "history" skips its seven letters and the
                // path separator after them.
                int indexLast = directories[i].LastIndexOf("_") + 1;
                int indexFirst = directories[i].LastIndexOf(HISTORY_LOCATION) + 8;
                string dateString = directories[i].Substring(indexLast);

                long fileTime = long.Parse(dateString);
                DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.FromFileTimeUtc(fileTime));
                

                string dateformat = dt.ToString("dd/MM - HH:mm");

                string name = directories[i].Substring(indexFirst, indexLast - indexFirst - 1);

                DirectoryData folder = new DirectoryData()
                {
                    DirectoryName = directories[i],
                    DisplayName = name + " (" + dateformat + ")",
                    Date = fileTime,
                };

                folders.Add(folder);

            }
            
            // Newest run first, by descending file time.
            folders.Sort((DirectoryData a, DirectoryData b) => { return b.Date.CompareTo(a.Date); });

        }
        else
        {
            Directory.CreateDirectory(path);
        }



        return folders;
    }

    /// <summary>
    /// Groups one run folder's snapshots by history stream, with streams in ascending order and
    /// each stream ordered from the highest move counter down; returns null when the folder does
    /// not exist.
    /// </summary>
    public static List<List<FileData>> GetHistoryFiles(string a_folderName)
    {
        Regex digitsInBrackets = new Regex(@"\[(\d+)\]");
        if (Directory.Exists(a_folderName))
        {
            string[] files = Directory.GetFiles(a_folderName);
            Dictionary<int, List<FileData>> result = new Dictionary<int, List<FileData>>();
            foreach (string file in files)
            {
                string processed = file.Replace(a_folderName + "\\", string.Empty);
                Match m = digitsInBrackets.Match(processed);
                // Bracketed numbers come in the order GetCurrentFileName writes them: move
                // counter, slot index, history level. For cave[12][5][2].hist this gives order 12,
                // stream 2 and display name 12:cave.
                int[] numbers = new int[3];
                int i = 0;
                while (m.Success)
                {
                    numbers[i] = int.Parse(m.Groups[1].Value);
                    m = m.NextMatch();
                    ++i;
                }

                string[] names = processed.Split('[');
                int stream = numbers[2];
                int order = numbers[0];
                List<FileData> stream_list;

                if (!result.TryGetValue(stream, out stream_list))
                {
                    stream_list = new List<FileData>();
                    result.Add(stream, stream_list);
                }

                FileData file_data = new FileData()
                {
                    FullFileName = file,
                    FileName = processed,
                    DisplayName = order + ":" + names[0],
                    HistoryStream = stream,
                    Order = order,
                };

                stream_list.Add(file_data);

                // Outside a reload the level rises to the highest stream found, so later saves use
                // a stream number at least that high.
                if (!m_reload)
                {
                    m_currentHistoryLevel = Mathf.Max(m_currentHistoryLevel, stream);
                }
            }

            foreach (KeyValuePair<int, List<FileData>> kvp in result)
            {
                kvp.Value.Sort((FileData a, FileData b) => { return b.Order.CompareTo(a.Order); });
            }

            List<int> streams = result.Keys.ToList();
            streams.Sort((int a, int b) => { return a.CompareTo(b); });

            List<List<FileData>> final = new List<List<FileData>>();
            foreach (var key in streams)
            {
                final.Add(result[key]);
            }
            return final;
        }

        return null;
    }

    /// <summary>
    /// If saving is on and the file is not the last saved path, the history level goes up by one,
    /// so snapshots taken after this load form a new stream. Setting m_reload makes the next
    /// SaveStep skip its copy.
    /// </summary>
    public static void LoadFile(FileData a_fileData)
    {
        if (!DebugMenu_Profiles.DisableSaving && a_fileData.FullFileName != m_lastSaveName)
            m_currentHistoryLevel++;

        ProfileUtils.CopyHistoryProfile(a_fileData.FullFileName);
        m_reload = true;
        Game.Instance.ClearScene();
    }



    /// <summary>
    /// Copies the player profile into the current snapshot path unless a load just happened, and
    /// records that path; does nothing while saving is disabled in the debug menu.
    /// </summary>
    public static void SaveStep()
    {
        if (!DebugMenu_Profiles.DisableSaving)
        {
            string currentFilename = GetCurrentPath(GetCurrentFileName());

            if (!m_reload)
                ProfileUtils.CopyPlayerProfile(currentFilename, true);

            m_lastSaveName = currentFilename;
            m_reload = false;
        }
    }

    static string GetCurrentPath(string a_currentFilename)
    {
        string path = Path.Combine(Application.persistentDataPath, HISTORY_LOCATION);
        path = Path.Combine(path, GetCurrentDirectoryName());
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = Path.Combine(path, a_currentFilename);
        return path;
    }

    /// <summary>
    /// Card id plus run start time as a UTC file time, or 0 when the start time is
    /// DateTime.MinValue.
    /// </summary>
    private static string GetCurrentDirectoryName()
    {
        string cardId = Challenge.Instance.Card.CardData.Id;
        DateTime startTime = Challenge.Instance.StartTime;

        if (startTime == DateTime.MinValue)
        {
            return string.Concat(cardId, "_", 0);
        }

        return string.Concat(cardId, "_", startTime.ToFileTimeUtc());
    }



    /// <summary>
    /// Builds name[moveCounter][slotIndex][historyLevel].hist from the top card of the player's
    /// current slot; GetHistoryFiles relies on this bracket order.
    /// </summary>
    private static string GetCurrentFileName()
    {
        MapLayout mapLayout = Map.Instance.MapLayout;
        PlayerCounter counter = Map.Instance.PlayerCounter;

        int slotIndex = MapLayoutData.GetIndex(
            mapLayout.OrderMethod,
            mapLayout.GridWidth,
            mapLayout.GridWidth,
            (int)counter.CurrentSlot.GridPosition.x,
            (int)counter.CurrentSlot.GridPosition.y);


        MapLayoutSlot slot = MapLayout.GetSlot(Map.Instance.MapLayout, slotIndex);
        StringBuilder name = new StringBuilder();

        return name.Append(slot.TopCard.name).Append('[').Append(counter.DungeonMoveCounter).Append(']').Append('[').Append(slotIndex).Append(']').Append('[').Append(m_currentHistoryLevel).Append(']').Append(".hist").ToString();
    }

    public static void LoadStep()
    {

    }

}
