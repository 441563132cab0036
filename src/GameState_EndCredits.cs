/*
 * Runs the end credits. On entering it swaps in the credits music, blends the card camera to its
 * attract camera, and once the blend ends pushes the credits menu and sets its selectable to
 * continue. When the credits controls report that auto-scroll is complete, the credits menu is
 * swapped for the attract menu, whose selectable also continues. Continue, reached by a selection
 * or the Pause button, runs once per visit. It stops coroutines and music, then moves to the
 * token-unlock state if tokens or shards have pending activations, or to the challenge map
 * otherwise.
 */
using System.Collections;
using System;
using Fentera.EnvironmentalStates;
using UnityEngine;

public class GameState_EndCredits : GameState
{
    [SerializeField]
    private Menu m_creditsMenu;

    [SerializeField]
    private UISelectableGroup m_creditSelectGroup;

    [SerializeField]
    private UISelectable m_creditSelectable;

    [SerializeField]
    private Menu m_attractCreditsMenu;

    [SerializeField]
    private UISelectableGroup m_attractSelectGroup;

    [SerializeField]
    private UISelectable m_attractSelectable;

    [SerializeField]
    private CreditsControls m_creditsControls;

    [SerializeField]
    private SoundSet m_music;

    private bool m_continuePressed;


    /// <summary>
    /// The scroll-complete handler is attached once here rather than on each enter, and manual
    /// scrolling is turned off so the list only moves by auto-scroll.
    /// </summary>
    private void Awake()
    {
        if (m_creditsControls != null)
        {
            m_creditsControls.OnAutoScrollComplete += OnScrollComplete;
            m_creditsControls.AllowManualScrolling = false;
        }
    }

    protected override void OnEnter()
    {
        // Unsubscribed in both Continue and OnExit; removing a handler that is already gone from a
        // C# event does nothing.
        UIInputManager.OnInputButton += OnInputButton;

        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
        UIInputManager.OnInputButton -= OnInputButton;

        MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);
        UISelection.UnlockGroup(m_creditSelectGroup);
    }

    private IEnumerator Startup()
    {
        UIManager.Instance.TriggerEffect("credits_start");

        m_music.Init();
        MusicManager.Instance.Replace(m_music);

        CardCamera cardCamera = CardCamera.Instance;

        cardCamera.Add(cardCamera.AttractCamera);

        while (cardCamera.IsActiveCameraBlending)
            yield return null;

        cardCamera.AttractCamera.enabled = true;

        // Push is retried every frame until the menu manager accepts the credits menu.
        while (!MenuManager.Instance.Push(m_creditsMenu))
            yield return null;

        m_continuePressed = false;

        // Selection is blocked before the group is set, and SelectAction is assigned only when
        // TrySetGroup succeeds, so a failed set leaves the credit selectable without this action.
        UISelection.BlockSelection(m_creditSelectGroup);
        UISelection.UnlockGroup(m_creditSelectGroup);

        if (UISelection.TrySetGroup(m_creditSelectGroup))
        {
            UISelection.LockGroup(m_creditSelectGroup);

            m_creditSelectable.SelectAction =
                delegate (UISelectable s)
                {
                    Continue();
                };
        }

        // Startup ends by waiting the auto-scroll delay; StopAllCoroutines in Continue can cut
        // this wait short.
        yield return new WaitForSeconds(m_creditsControls.AutoScrollDelay);
    }

    private void OnInputButton(InputButton a_inputButton)
    {
        if (a_inputButton == InputButton.Pause)
        {
            Continue();
        }
    }

    private void Continue()
    {
        // The flag lets Continue act once per visit even if Pause and a selection both fire;
        // Startup resets it.
        if (!m_continuePressed)
        {
            UIInputManager.OnInputButton -= OnInputButton;

            m_continuePressed = true;

            // Stops Startup and SwitchToAttractCamera if they are still running, so they cannot
            // push menus after leaving.
            StopAllCoroutines();

            UISelection.BlockSelection(m_creditSelectGroup);

            MusicManager.Instance.Pop(m_music);

            UIManager.Instance.TriggerEffect("credits_stop");



            // If there's any pending activations (claiming to gain a token or a shard), go to the unlock state which'll show them.
            if (TokenManager.Instance.AnyPendingActivations || ShardManager.Instance.AnyPendingActivations)
            {
                GameState_TokenUnlock.SHOW_CHALLENGE_CARD = true;
                Game.Instance.SetActiveGameState<GameState_TokenUnlock>();
            }
            // Otherwise just go straight back to the map.
            else
            {
                Game.Instance.SetActiveGameState<GameState_ChallengeMap>();
            }
        }
    }

    private void OnScrollComplete()
    {
        StartCoroutine(SwitchToAttractCamera());
    }

    private IEnumerator SwitchToAttractCamera()
    {
        // PopAndPush is retried each frame until it succeeds, replacing the credits menu with the
        // attract menu.
        while (!MenuManager.Instance.PopAndPush(m_attractCreditsMenu))
            yield return null;

        m_attractSelectable.GetComponent<Transition>().SetAutoShow(0.5f);
        m_attractSelectable.IsSelectable = true;

        m_attractSelectable.SelectAction =
            delegate (UISelectable s)
            {
                Continue();
            };

        UISelection.UnlockGroup(m_attractSelectGroup);

        if (UISelection.TrySetGroup(m_attractSelectGroup))
        {
            UISelection.LockGroup(m_attractSelectGroup);
        }
    }
}
