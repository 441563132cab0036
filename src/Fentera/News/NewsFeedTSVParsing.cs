using System.Collections.Generic;
using UnityEngine;

namespace Fentera.News
{
    /// <summary>
    /// Takes in TSV-style string and converts it to NewsFeedEntries
    /// TSV is Tab-Separated Values (like csv, only split by tabs). News is generally authored in google sheets.
    /// Line 1 should contain version data about the tsv
    /// Line 2 should contain language codes for the language code for the corresponding entries
    /// Line 3 should contain labels. These labels do not need to be included.
    /// Values can be empty.
    /// </summary>
    public static class NewsFeedTSVParsing
    {
        private const char k_splitToken = '\t';
        private const int k_columnsPerLanguage = 4;

        public static NewsFeed[] LoadNewsFeedFromTSVText(string[] a_tsvText)
        {
            // Needs at least 4 lines: meta, languages, labels and one entry. Returns null on any
            // invalid header.
            if (a_tsvText.Length < 4)
            {
                Debug.LogError("TSV is not valid. Requires minimum 3 lines. (1 line for version/metadata, 1 line for languages, 1 line for unused title, 1 line for news feed entry)");
                return null;
            }

            string[] tsvMetaValues = a_tsvText[0].Split(k_splitToken);
            if(tsvMetaValues.Length == 0)
            {
                Debug.LogError("TSV is not valid. Does not contain required meta data.");
                return null;
            }
            
            int version = 0;
            if(!int.TryParse(tsvMetaValues[0], out version))
            {
                Debug.LogError("TSV is not valid. Version meta data is invalid.");
                return null;
            }

            // get language codes from line 2
            string[] languageCodes = a_tsvText[1].Split(k_splitToken);
            if (languageCodes.Length < k_columnsPerLanguage)
            {
                Debug.LogError("TSV is not valid. Requires minimum " + k_columnsPerLanguage + " columns of language line.");
                return null;
            }
            // Integer division drops a trailing partial group, so 9 columns give 2 languages.
            int languageCount = languageCodes.Length / k_columnsPerLanguage; // codes are split into columnsPerLanguage columns so we need to count all of those.

            NewsFeed[] newsFeeds = new NewsFeed[languageCount];

            // Setup entry lists and news feeds objects
            List<List<NewsFeedEntry>> newsFeedEntries = new List<List<NewsFeedEntry>>(languageCount);
            for(int i = 0; i < languageCount; i++)
            {
                newsFeedEntries.Add(new List<NewsFeedEntry>());
            }

            // Fill entry lists with data, each column in the tsv goes to its appropriate entry list as deemed by the language codes
            // we skip line 3 because it only contains labels. We could also maybe read this version to ensure that columns matches, but that would require updating the code every time a new column is added.
            for (int i = 3; i < a_tsvText.Length; i++)
            {
                string[] newsEntry = a_tsvText[i].Split(k_splitToken);

                int entryIndex = 0;
                int languageIndex = 0;
                // A short row fills only the languages it has 4 full columns for. 6 fields yield
                // an entry for the first language only. Columns past languageCount * 4 are
                // ignored.
                while (entryIndex + k_columnsPerLanguage <= newsEntry.Length && languageIndex < languageCount)
                {
                    NewsFeedEntry entry = new NewsFeedEntry();
                    entry.Title = CleanString(newsEntry[entryIndex]);
                    entry.Contents = CleanString(newsEntry[entryIndex + 1]);
                    entry.LinkURL = CleanString(newsEntry[entryIndex + 2]);
                    entry.LinkButtonText = CleanString(newsEntry[entryIndex + 3]);

                    // Title and contents are required, while the link fields may be empty.
                    if (!string.IsNullOrEmpty(entry.Title) && !string.IsNullOrEmpty(entry.Contents))
                    {
                        newsFeedEntries[languageIndex].Add(entry);
                    }
                    else
                    {
                        Debug.LogWarning("Entry has no title or contents and will not be included. Entry: " + (i - 3) + " Language: " + languageCodes[languageIndex * k_columnsPerLanguage]);
                    }

                    entryIndex += k_columnsPerLanguage;
                    languageIndex++;
                }
            }

            // populate news feeds with entries, set language code
            for (int i = 0; i < languageCount; i++)
            {
                newsFeeds[i] = new NewsFeed();
                newsFeeds[i].Entries = newsFeedEntries[i].ToArray();
                newsFeeds[i].LanguageCode = languageCodes[i * k_columnsPerLanguage];
                newsFeeds[i].Version = version;
            }

            return newsFeeds;
        }

        private static string CleanString(string a_input)
        {
            // A spreadsheet error value in a cell is read as an empty cell.
            if(a_input.Equals("#VALUE!"))
            {
                return string.Empty;
            }

            return a_input;
        }
    }
}
