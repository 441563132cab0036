/*
 * Keeps per-profile score records keyed by challenge card and companion type: top scores, last
 * scores per pairing and attempt counts in score history. A score's total is the sum of every item
 * score across all its categories. TrySetHighScore and SaveRun update a profile after a run, while
 * GetLastScore, GetHighScoreTotal and GetHistory read the records back. Lookups take the first
 * entry whose challenge card and companion type match; the companion card string is stored but not
 * compared.
 */
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using UnityEngine;

public static class ScoreUtils
{
    public const string GENERIC_POINTS = "generic";
    
    /// <summary>
    /// Replaces all three score lists with new empty ones.
    /// </summary>
    public static void Wipe(ProfileData a_profile)
    {
        a_profile.ScoreHistory = new List<ScoreHistoryData>();
        a_profile.TopScores = new List<ScoreData>();
        a_profile.LastScores = new List<ScoreData>();
    }
    
    /// <summary>
    /// Clears the in-progress run's category scores, but only when a run score exists.
    /// </summary>
    public static void WipeInProgress(SaveData a_saveData)
    {
        if (a_saveData.PlayerData.RunScore != null)
        {
            a_saveData.PlayerData.RunScore.Scores = new Dictionary<int, List<ScoreItemData>>();
        }
    }
    
    public static int CalculateCategoryTotal(List<ScoreItemData> a_scoreItemData)
    {   
        var total = 0;
        foreach (ScoreItemData itemData in a_scoreItemData)
        {
            total += itemData.Score;        
        }
        
        return total;
    }
    
    /// <summary>
    /// Example: categories {1: [10, 5], 2: [20]} give a total of 35.
    /// </summary>
    public static int CalculateTotal(ScoreData a_scoreData)
    {
        int total = 0;
        foreach (var category in a_scoreData.Scores)
        {
            total += CalculateCategoryTotal(category.Value);
        }
        
        return total;
    }
    
    /// <summary>
    /// Starts from the current run's total so the result is never below it, then takes the highest
    /// total among stored top scores, skipping null entries.
    /// </summary>
    public static int CalculateBestCompanionFreeScore(ProfileData a_profile, int a_currentRunTotal)
    {
        var bestScore = a_currentRunTotal;
        foreach (ScoreData scoreData in a_profile.TopScores)
        {
            if (scoreData == null)
                continue;
            
            var total = CalculateTotal(scoreData);
            bestScore = Mathf.Max(bestScore, total);
        }
        
        return bestScore;
    }
    
    /// <summary>
    /// Compares against the stored top score for the same pairing. On the first score for a
    /// pairing, GetHighScore inserts a_scoreData and returns it, so both totals are equal and false
    /// is returned even though the score is now in TopScores.
    /// </summary>
    public static bool TrySetHighScore(ProfileData a_profile, ScoreData a_scoreData)
    {
        int newScoreTotal = CalculateTotal(a_scoreData);
        ScoreData highScore = GetHighScore(a_profile, a_scoreData);
        var highScoreTotal = CalculateTotal(highScore);
        
        if (newScoreTotal > highScoreTotal)
        {
            SaveScore(a_scoreData, ref a_profile.TopScores);

            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Replaces the entry with the same challenge card and companion type in place, otherwise
    /// appends, so the list keeps one entry per pairing.
    /// </summary>
    public static void SaveScore(ScoreData a_scoreData, ref List<ScoreData> a_scoreCollection)
    {
        for (int i = 0; i < a_scoreCollection.Count; i++)
        {
            var score = a_scoreCollection[i];
            if (score.ChallengeCard == a_scoreData.ChallengeCard && score.CompanionType == a_scoreData.CompanionType)
            {
                a_scoreCollection[i] = a_scoreData;
                return;
            }
        }
        
        // Didn't find a match, add it as new
        a_scoreCollection.Add(a_scoreData);
    }
    
    public static int GetHighScoreTotal(ProfileData a_profile, ScoreData a_scoreData)
    {
        var highScore = GetHighScore(a_profile, a_scoreData);
        return CalculateTotal(highScore);
    }
    
    /// <summary>
    /// When no last score exists, returns a new ScoreData that is not added to the profile, filled
    /// with the requested challenge and companion.
    /// </summary>
    public static ScoreData GetLastScore(ProfileData a_profile, string a_challenge, string a_companion, int a_companionType)
    {
        ScoreData lastScore;
        bool foundScore = TryGetScore(a_challenge, a_companion, a_companionType, a_profile.LastScores, out lastScore);
        if (foundScore == false)
        {
            // Make up fake data
            lastScore = new ScoreData();
            lastScore.ChallengeCard = a_challenge;
            lastScore.CompanionCard = a_companion;
            lastScore.CompanionType = a_companionType;
        }
        
        return lastScore;
    }
    
    /// <summary>
    /// Side effect: a pairing with no top score gets a_scoreData added to TopScores as its top
    /// score.
    /// </summary>
    public static ScoreData GetHighScore(ProfileData a_profile, ScoreData a_scoreData)
    {
        ScoreData highScore = null;
        bool foundScore = TryGetScore(a_scoreData.ChallengeCard, a_scoreData.CompanionCard, a_scoreData.CompanionType, a_profile.TopScores, out highScore);
        if (foundScore == false)
        {
            a_profile.TopScores.Add(a_scoreData);
            highScore = a_scoreData;
        }
        
        return highScore;
    }
    
    public static bool TryGetScore(string a_challenge, string a_companion, int a_companionType, List<ScoreData> a_data, out ScoreData a_returnScore)
    {
        a_returnScore = null;
        foreach (ScoreData score in a_data)
        {
            if (score.ChallengeCard == a_challenge
                && score.CompanionType == a_companionType)
            {
                a_returnScore = score;
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Records the run as the last score for its pairing and increments the attempt count. When no
    /// history entry exists, one is created at zero first, so a first run leaves Attempts at 1.
    /// </summary>
    public static void SaveRun(ProfileData a_profileData, ScoreData a_runScore)
    {
        SaveScore(a_runScore, ref a_profileData.LastScores);
        
        ScoreHistoryData scoreHistory = null;
        bool foundHistory = TryGetHistory(a_runScore.ChallengeCard, a_runScore.CompanionCard, a_runScore.CompanionType, a_profileData.ScoreHistory, true, out scoreHistory);
        if (foundHistory && scoreHistory != null)
        {
            scoreHistory.Attempts++;
        }
    }
    
    /// <summary>
    /// Returns 0 for a pairing that was never run, without adding a history entry.
    /// </summary>
    public static int GetHistory(ProfileData a_profileData, string a_challenge, string a_companion, int a_companionType)
    {
        ScoreHistoryData scoreHistory = null;
        bool foundHistory = TryGetHistory(a_challenge, a_companion, a_companionType, a_profileData.ScoreHistory, false, out scoreHistory);
        if (foundHistory && scoreHistory != null)
        {
            return scoreHistory.Attempts;
        }
        
        return 0;
    }
    
    /// <summary>
    /// With a_createIfEmpty set, a missing entry is appended and returned, so the method returns
    /// true in every case.
    /// </summary>
    private static bool TryGetHistory(string a_challenge, string a_companion, int a_companionType, List<ScoreHistoryData> a_data, bool a_createIfEmpty, out ScoreHistoryData a_returnHistory)
    {
        a_returnHistory = null;
        foreach (ScoreHistoryData score in a_data)
        {
            if (score.ChallengeCard == a_challenge
                && score.CompanionType == a_companionType)
            {
                a_returnHistory = score;
                return true;
            }
        }
        
        if (a_createIfEmpty)
        {
            a_returnHistory = new ScoreHistoryData();
            a_returnHistory.ChallengeCard = a_challenge;
            a_returnHistory.CompanionType = a_companionType;
            a_returnHistory.CompanionCard = a_companion;
            a_returnHistory.Attempts = 0;
            
            a_data.Add(a_returnHistory);
            return true;
        }
        
        return false;
    }
}
