using System;
using System.Collections;
using System.Collections.Generic;

using Fentera;
using Fentera.Platform;
using Fentera.Data;

using UnityEngine;

using Fentera.EnvironmentalStates;

/// <summary>
/// Finds the player's last save, or starts a new file, if no data exists
/// </summary>
public class GameState_Start : GameState {
    /// <summary>
    /// Set only on the hand-off to the intro, so that OnExit leaves the primary menu stack alone
    /// for the intro state.
    /// </summary>
    private bool m_isIntro;

    protected override void OnEnter() {
        StartCoroutine(Startup());
    }

    protected override void OnExit() {
        // The intro keeps the primary menus open. Every other exit from Start clears them.
        if (!m_isIntro)
        {
            MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);
        }
    }

    private IEnumerator Startup() {

        IPlatform currentPlatform = PlatformLocator.GetCurrentPlatform();

        // loading profiles is async, need to wait for it to finish
        while(currentPlatform.PerformingAsyncIO) {
            yield return null;
        }

        ProfileManager profileManager = ProfileManager.Instance;

        bool reset = profileManager.CheckForUpdate();

        // A failure here is logged and startup carries on, so a bad equipment blob cannot block
        // the start screen.
        try
        {
            // equipment stats
            // global data
            EquipmentStats.Instance.LoadGlobalData(profileManager.Profile.EquipmentData);
        }
        catch (Exception)
        {
            Debug.LogError("Error loading Equipment Stats from Global Data");
        }

        SaveData save = profileManager.Profile.SaveData;

        // moved to challenge setup, here now to avoid showing challenge card in player hand on start screen
        
        Player.Instance.ClearInventory();
        Player.Instance.Init();
        // Both the pending state and Show are applied only when a caravan manager exists in the
        // scene.
        if (CaravanEnvironmentStateManager.Instance != null)
        {
            CaravanEnvironmentStateManager.SetPendingState((EnvironmentStateCaravanType) profileManager.Profile.CaravanEnvironmentState);
            CaravanEnvironmentStateManager.Instance.Show();
        }
        Analytics.Reset();

        // Wait one frame after the player reset and analytics reset before choosing the next
        // state.
        yield return null;

        GameState_Map.FirstChallengeRun = false;

        AddonManager addonManager = AddonManager.Instance;

        // if a save exists, resume the game
        if (save != null) {

            profileManager.LoadProgress(save);
            addonManager.ApplyNewAddons();

            Analytics.PostChallengeContinue();

            yield return null;

            Game.Instance.SetActiveGameState<GameState_Map>();
        }

        // in the Unity editor, some game states do not have profile data behind them
        // make the Start a pass-through, if a challenge card has been set up in-editor
        // just start the challenge
        else if (Challenge.Instance != null)
        {
            addonManager.ApplyNewAddons();
            Game.Instance.SetActiveGameState<GameState_ChallengeMap>();
        }

        // otherwise, start a new save file, sequence of starting tables
        else {
            addonManager.ApplyNewAddons();

            // The token unlock screen is reached only when this is not a first run.
            if (IsFirstRun(ProfileManager.Instance.Profile)) {
                m_isIntro = true;
                Game.Instance.SetActiveGameState<GameState_Intro>();
            } else {
                if(TokenManager.Instance.AnyPendingActivations) {
                    Game.Instance.SetActiveGameState<GameState_TokenUnlock>();
                } else {
                    Game.Instance.SetActiveGameState<GameState_Attract>();
                }
            }
        }
    }

    /// <summary>
    /// True only when the profile has no challenge data and a first campaign card exists. A missing
    /// first card logs an error and counts as not first run.
    /// </summary>
    public static bool IsFirstRun(ProfileData a_saveData) {

        if(a_saveData.ChallengeData.Count == 0) {

            ChallengeCard firstCard = ChallengeManager.Instance.FirstCampaignChallengeCard;

            if(firstCard == null) {
                Debug.LogError("either ChallengeManager has no challenge tiers or the first challenge tier has no challenges in it.");
                return false;
            } else {
                return true;
            }
        } else {
            return false;
        }
    }
}
