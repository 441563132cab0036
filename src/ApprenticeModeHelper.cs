/*
 * Decides when to suggest turning on apprentice mode, keeping its counters in the player's profile
 * key data. PostChallengeResult classifies each finished challenge and either sets a pending flag
 * or lowers a stored count of combat failures left before the next prompt. PromptForApprenticeMode
 * runs later, showing the suggestion dialog when that flag is set or when the count has reached
 * zero, and then raising the next threshold along s_failPromptRate. The dialog's callbacks either
 * switch the setting on or store an opt-out that stops the count-based prompts.
 */
using UnityEngine;
using Fentera;
using Fentera.Settings;

public static class ApprenticeModeHelper
{
    //--------------- PLAYER DATA KEYS ---------------\\
    const string APPRENTICE_NOMORE = "APPRENTICE_NOMORE";
    const string APPRENTICE_FAILSLEFT = "APPRENTICE_FAILSLEFT";
    const string APPRENTICE_TOTALPROMPTS = "APPRENTICE_TOTALPROMPTS";

    //------------- DATA -------------\\
    static readonly int s_saveCreateCutoff = 49797;
    /// <summary>
    /// Failures allowed before each prompt: 2 before the first, then 4, then 6 for every prompt
    /// after that.
    /// </summary>
    static readonly int[] s_failPromptRate = { 2, 4, 6 };
    /// <summary>
    /// Default returned when the fails-left key has never been written, so the first combat failure
    /// can tell that the counter still needs its start value.
    /// </summary>
    const int FAILSLEFT_UNSET = 100000;

    //------------- VARIABLES -------------\\
    static bool s_displayNextReturn = false;
    enum FailType { None, FoolFail, CombatDeath, CombatMajority }

    //------------- UI -------------\\
    static Dialogue s_suggestDialog = null;


    public static void PostChallengeResult(Player a_player, Challenge a_challenge)
    {
        // Nothing is tracked while apprentice mode is already on.
        if (Fentera.Settings.SettingsManager.Instance.GeneralSettings.ApprenticeMode) return;

        FailType failType = GetFailType(a_player, a_challenge);
        switch (failType)
        {
            case FailType.FoolFail:
                s_displayNextReturn = true;
                break;

            case FailType.CombatDeath:
            case FailType.CombatMajority:
                int currentDeaths = ProfileManager.Instance.Profile.KeyData.GetInt(APPRENTICE_FAILSLEFT, FAILSLEFT_UNSET);
                // For a first combat failure the counter starts at 2. An existing player gets the
                // pending flag plus one extra, so 3 is decremented to 2 and stored, while a new
                // player stores 1.
                if (currentDeaths == FAILSLEFT_UNSET)
                {
                    currentDeaths = s_failPromptRate[0];
                    //check if existing player - if so they should be prompted when returning
                    if (IsExistingPlayer())
                    {
                        s_displayNextReturn = true;
                        currentDeaths++;
                    }
                }
                currentDeaths--;
                ProfileManager.Instance.Profile.KeyData.SetInt(APPRENTICE_FAILSLEFT, currentDeaths);
                break;
        }
    }

    static bool IsExistingPlayer()
    {
        int creationVersion = ProfileManager.Instance.Profile.CreationSVNBuild;
        return (creationVersion < s_saveCreateCutoff);
    }

    static FailType GetFailType(Player a_player, Challenge a_challenge)
    {
        // Only unscored challenges whose status is Fail or InProgress are classified. Checks run
        // in order: combat death, then a failure in the first campaign challenge, then a combat
        // share above half.
        Debug.LogFormat("[ApprenticeMode] Calculating fail type for {0}", a_challenge.Status.ToString());

        //plays died during a fail challenge?
        if ((a_challenge.Status == Challenge.StatusType.Fail || a_challenge.Status == Challenge.StatusType.InProgress)
            && !a_challenge.IsScored)
        {
            //check for died in combat
            if (a_player.DeathType == PlayerDeathType.Combat)
            {
                Debug.Log("[ApprenticeMode] Died in Combat");
                return FailType.CombatDeath;
            }

            //check if challenge is the fool and for instant death
            if (ChallengeManager.Instance != null)
            {
                ChallengeCard card = ChallengeManager.Instance.FirstCampaignChallengeCard;
                if (card != null
                    && a_challenge.Id == card.ChallengePrefab.Id)
                {
                    Debug.Log("[ApprenticeMode] Died in The Fool");
                    return FailType.FoolFail;
                }
            }

            //check if took majority of damage from combat
            float totalDamage = a_player.TotalDamageCombat + a_player.TotalDamageEating + a_player.TotalDamageFortune + a_player.TotalDamageOther;
            // Skipping zero total damage avoids dividing by zero. Example: 30 combat and 20 eating
            // damage give 30 / 50 = 0.6, which is CombatMajority.
            if (totalDamage > 0)
            {
                float combatPercent = a_player.TotalDamageCombat / totalDamage;
                Debug.LogFormat("[ApprenticeMode] Combat Damage {0}, Total Damage {1}", a_player.TotalDamageCombat, totalDamage);
                if (combatPercent > 0.5f)
                {
                    Debug.Log("[ApprenticeMode] Majority of Damage was from Combat");
                    return FailType.CombatMajority;
                }
            }
        }

        return FailType.None;
    }

    public static void PromptForApprenticeMode()
    {
        if (Fentera.Settings.SettingsManager.Instance.GeneralSettings.ApprenticeMode) return;

        // The pending flag is handled before the opt-out key or counter is read, and the counter
        // is left unchanged on this path.
        if (s_displayNextReturn)
        {
            s_displayNextReturn = false;
            DisplaySuggestPrompt();
            return;
        }

        int noMore = ProfileManager.Instance.Profile.KeyData.GetInt(APPRENTICE_NOMORE, 0);
        int failsLeft = ProfileManager.Instance.Profile.KeyData.GetInt(APPRENTICE_FAILSLEFT, FAILSLEFT_UNSET);
        int totalPromptShown = ProfileManager.Instance.Profile.KeyData.GetInt(APPRENTICE_TOTALPROMPTS, 0);

        //if no more or fails left - return
        if (noMore == 1) return;

        // The unset value of 100000 is never at or below zero, so no prompt comes from the counter
        // until a combat failure has been recorded.
        if (failsLeft <= 0)
        {
            totalPromptShown++;
            // The prompt count picks the next threshold, clamped to the table's last entry: the
            // first prompt stores 4, the second 6, and every later one stays at 6.
            int nextFailsLeft = s_failPromptRate[Mathf.Clamp(totalPromptShown, 0, s_failPromptRate.Length - 1)];
            ProfileManager.Instance.Profile.KeyData.SetInt(APPRENTICE_FAILSLEFT, nextFailsLeft);
            ProfileManager.Instance.Profile.KeyData.SetInt(APPRENTICE_TOTALPROMPTS, totalPromptShown);
            DisplaySuggestPrompt();
        }
    }

    static void DisplaySuggestPrompt()
    {
        // Only options 0 and 2 get actions here.
        s_suggestDialog = Dialogue.Show(MenuManager.Instance.ApprenticeModeSuggestDialogue);
        s_suggestDialog.SetOptionAction(0, OnSuggest_Yes);
        s_suggestDialog.SetOptionAction(2, OnSuggest_NoMore);
    }

    static void OnSuggest_Yes()
    {
        // Turning the setting on makes both public entry points return at once from then on.
        Fentera.Settings.SettingsManager.Instance.GeneralSettings.ApprenticeMode = true;
        s_suggestDialog.Close();
        s_suggestDialog = null;
    }

    static void OnSuggest_NoMore()
    {
        // Setting this key to 1 ends the count-based prompts in PromptForApprenticeMode.
        ProfileManager.Instance.Profile.KeyData.SetInt(APPRENTICE_NOMORE, 1);
        s_suggestDialog.Close();
        s_suggestDialog = null;
    }
}
