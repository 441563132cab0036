/*
 * Shows the title screen and then hands off to GameState_Profile. StartUp hides the UI models,
 * turns off the UI camera and deactivates the caravan environment. Continue then waits through the
 * idle menu and the StartScreenController before pushing the out menu and restoring what StartUp
 * turned off.
 */
using UnityEngine;
using System.Collections;
using Fentera.EnvironmentalStates;

/// <summary>
/// The first game state, prior to selecting a save / starting a new game
/// </summary>
public class GameState_StartScreen : GameState {
    [SerializeField]
    private Menu m_idleMenu;

    [SerializeField]
    private Menu m_readyMenu;

    [SerializeField]
    private Menu m_outMenu;
    
    [SerializeField]
    private UISelectableGroup m_selectableGroup;
    
    [SerializeField]
    private AnimatedProp m_startSequence;
    
    [SerializeField]
    private Transition[] m_blackBarTransitions;
    
    protected override void OnEnter() {
        StartCoroutine(StartUp());
    }

    protected override void OnExit() {
    }

    private IEnumerator StartUp() {
        UIManager.Instance.TriggerEffect("start_screen_start", null);

        if(UIModels.Instance != null) {
            UIModels.Instance.Hide();
        }

        UI3D.Instance.UICamera.cachedCamera.enabled = false;

        if(CaravanEnvironmentStateManager.Instance != null) {
            CaravanEnvironmentStateManager.Instance.gameObject.SetActive(false);
        }

        yield return StartCoroutine(Continue());
    }


    private IEnumerator Continue() {
        bool skip = false;
        
        if(!skip) {
            // Push is retried each frame until the menu manager accepts the menu.
            while(!MenuManager.Instance.Push(m_idleMenu)) {
                yield return null;
            }

            while(StartScreenController.Instance.IsWaiting()) {
                yield return null;
            }
        } else {
            UIManager.Instance.TriggerEffect("start_screen_sequence_start", null);
            ProfileManager.Instance.UnloadProfile();
        }

        while(!MenuManager.Instance.Push(m_outMenu)) {
            yield return null;
        }

        while(MenuManager.Instance.IsTransitioning) {
            yield return null;
        }

        // The load spinner stays up through GameState_Profile, which sets it to auto-hide once
        // loading ends.
        MenuManager.Instance.LoadSpinner.SetAutoShow();
        UIManager.Instance.TriggerEffect("start_screen_end", null);

        if(UIModels.Instance != null) {
            UIModels.Instance.Show();
        }

        UI3D.Instance.UICamera.cachedCamera.enabled = true;
        yield return null;

        Game.Instance.SetActiveGameState<GameState_Profile>();
    }
}
