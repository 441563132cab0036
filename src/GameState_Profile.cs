/*
 * Opens the player profile and loads the card table scene before entering GameState_Start. If no
 * profile is loaded, Startup has the save slot selector choose a slot and waits on
 * m_saveSlotSelected, which OnSlotSelected sets. It then disables achievements for modded slots,
 * loads mod assets, challenge sets and shards, and waits on an update dialogue when one is needed.
 * The card table scene, or the one for a saved challenge, is preloaded and then loaded if still
 * absent. The start scene is unloaded before campfire art and card templates are preloaded.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using Fentera.Platform;
using Fentera;

using Fentera.EnvironmentalStates;
using Fentera.Data;
using Fentera.UI;

// manages the loading of the encounter scene (not actually starting the encounter)
public class GameState_Profile : GameState {

    [SerializeField]
    private Dialogue m_profileUpdateDialoguePrefab;
    
    [SerializeField]
    private CustomisationHelper m_customisationHelper;
    
    protected override void OnEnter() {
        StartCoroutine(Startup());
    }

    protected override void OnExit() {
    }

    /// <summary>
    /// Reset to false before ChooseSlot, so a true value from an earlier entry cannot skip the
    /// wait.
    /// </summary>
    private bool m_saveSlotSelected;
    private IEnumerator Startup() {
        ProfileManager profileManager = ProfileManager.Instance;

        int numUsedSlots = ProfileUtils.GetUsedSlotCount(profileManager.ProfileCollection);

        Debug.LogFormat("{0} filled slots", numUsedSlots);

        // Profile loading can be skipped via the Unity editor.
        if(ProfileManager.Instance.Profile == null) {
            UISaveSlotSelector.Instance.Init();

            m_saveSlotSelected = false;
            UISaveSlotSelector.Instance.ChooseSlot(OnSlotSelected);

            while(!m_saveSlotSelected) {
                yield return null;
            }

            profileManager.SetPlayerProfile(profileManager.SaveSlot);
        }

        if(profileManager.SaveSlotData.UsesMods) {
            AchievementManager achievementManager = AchievementManager.Instance;

            if(achievementManager != null) {
                achievementManager.DisableAchievements();
            }
        }

        yield return StartCoroutine(AssetManager.Instance.LoadModAssets());

        ChallengeManager.Instance.PopulateChallengeSets();

        Fentera.Data.SaveData saveData = ProfileManager.Instance.Profile.SaveData;

        ShardManager.Instance.LoadShards(saveData);

        if(profileManager.CheckForUpdate()) {
            Dialogue dialogue = Dialogue.Show(m_profileUpdateDialoguePrefab);

            // Startup waits here until the update dialogue has been closed.
            while(Dialogue.IsOpen(dialogue)) {
                yield return null;
            }
        }

        // if we are continuing a save, preload the card scene for that card

        if(ProfileManager.Instance.Profile.SaveData != null) {
            Debug.Log("[GameState_Profile] Existing Save Data");
            // the card could be null, if either (a) they changed the card id at some point or (b) a new language reformatted ids
            ChallengeCard challengeCard = CardManager.Instance.GetCardById(ProfileManager.Instance.Profile.SaveData.ChallengeCardData.Id) as ChallengeCard;

            // A missing id or a card that is not a ChallengeCard gives null, which leaves the
            // current card table scene assignment in place.
            if(challengeCard != null) {
                Debug.Log("[GameState_Profile] Challenge Card");
                if(CardTableLoader.Instance.SceneChangeRequired(challengeCard.ChallengePrefab.ChallengeSetup.CardTableScene)) {
                }
                Debug.Log("[GameState_Profile] Assigning Scene");
                CardTableLoader.Instance.AssignChallengeScene(challengeCard.ChallengePrefab);
            }
        }

        // preload card scene (either the home scene or the one the player left off in)

        if(!SceneManager.GetSceneByName(CardTableLoader.Instance.CardTableScene.SceneName).isLoaded) {
            Debug.Log("[GameState_Profile] Start Preloading Card Table: " + CardTableLoader.Instance.CardTableScene.SceneName);
            AssetBundleManager.Instance.LoadLevelAsync(CardTableLoader.Instance.CardTableScene.SceneReference, true);
        }
        yield return null;

        Debug.Log("Loading from slot " + profileManager.SaveSlot);

        yield return null;

        {
            UnityEngine.SceneManagement.Scene cardScene = SceneManager.GetSceneByName(CardTableLoader.Instance.CardTableScene.SceneName);

            if(!cardScene.IsValid() || !cardScene.isLoaded ) {
                Debug.Log("[GameState_Profile] Load Card Table: " + CardTableLoader.Instance.CardTableScene.SceneName);
                AssetBundleLoadOperation cardTableLoad = AssetBundleManager.Instance.LoadLevelAsync(CardTableLoader.Instance.CardTableScene.SceneReference, true, true);
                cardTableLoad.AllowSceneActivation = true;
                Debug.Log("[GameState_Profile] Wait for card scene load");
                AssetBundleManager.Instance.LogInProgressOperations();
                // The load operation is advanced by hand, yielding each Current value until
                // MoveNext reports it has finished.
                while(cardTableLoad.MoveNext()) {
                    yield return cardTableLoad.Current;
                }
                Debug.Log("[GameState_Profile] Card scene load complete");
            }
            Debug.Log("[GameState_Profile] Card scene loaded");

            yield return null;

            // start_scene is unloaded only after the card table scene is loaded, and Startup waits
            // until the unload completes.
            AsyncOperation unloadStart = SceneManager.UnloadSceneAsync("start_scene");
            while(!unloadStart.isDone) {
                yield return null;
            }
        }

        yield return null;

        yield return StartCoroutine(CardManager.Instance.PreloadCampfireArt());

        yield return StartCoroutine(CardManager.Instance.Templates.PreloadCardTemplates());

        // Sets the load spinner to auto-hide, after GameState_StartScreen set it to auto-show.
        MenuManager.Instance.LoadSpinner.SetAutoHide(false);
        Game.Instance.SetActiveGameState<GameState_Start>();
    }

    private void OnSlotSelected() {
        m_saveSlotSelected = true;
    }
}
