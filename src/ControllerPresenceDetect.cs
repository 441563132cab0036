/*
 * Pauses play and shows a dialogue when the device count drops to zero, deferring the work to
 * Update. OnActiveDeviceChanged only sets a static flag. Update acts once the menu manager, game
 * and active state all exist and no dialogue from this component is already up. Closing the
 * dialogue resumes play if the game is still paused.
 */
using InControl;
using UnityEngine;

public class ControllerPresenceDetect : MonoBehaviour
{
	/// <summary>
	/// Static, so a request is shared by all instances and stays set until one of them handles it.
	/// </summary>
	private static bool s_doPauseAction = false;

	[SerializeField]
	private Dialogue m_dialoguePrefab;
	private Dialogue m_currentDialogue = null;

	void Awake ()
    {
    }

    private void OnDestroy()
    {
    }

    private void OnActiveDeviceChanged(InputDevice a_inputDevice)
    {
        Debug.LogWarning("Active Device Changed. Count: " + InputManager.Devices.Count);
        if (InputManager.Devices.Count <= 0)
        {
            s_doPauseAction = true;
        }
    }

    void Update ()
    {
        if (s_doPauseAction && MenuManager.Instance != null && Game.Instance != null && Game.Instance.ActiveGameState != null && m_currentDialogue == null)
        {
            DoPauseAction();
        }
	}

    [ContextMenu("Test Pause Action")]
    private void DoPauseAction()
    {
        // Only the play state is paused; other states keep running while the dialogue shows.
        if (Game.Instance.ActiveGameState is GameState_Level_Play)
        {
            Game.Instance.SetActiveGameState<GameState_Level_Pause>();
        }

        m_currentDialogue = Dialogue.Show(m_dialoguePrefab);
        m_currentDialogue.OnTransitionsComplete += OnDialogClosed;

        s_doPauseAction = false;
    }

    private void OnDialogClosed(Menu a_menu, bool a_showing)
    {
        // Unhooks only on the hide transition; clearing m_currentDialogue lets Update act on a
        // later request.
        if (!a_showing)
        {
            a_menu.OnTransitionsComplete -= OnDialogClosed;

            if (Game.Instance.ActiveGameState is GameState_Level_Pause)
            {
                Game.Instance.SetActiveGameState<GameState_Level_Play>();
            }

            m_currentDialogue = null;
        }
    }
}
