/*
 * Prepares a challenge before handing control to the map state. It either skips straight to
 * GameState_Map or runs a staged sequence of level load, deal and optional intro. When the card
 * table scene has to change, the loader receives both the deal coroutine and OnSetupComplete. The
 * mComplete flag then makes OnSetupComplete a two-call gate, so the map state is entered only
 * after the second call. The static m_restart flag changes the routing and is cleared once its
 * fade has run.
 */
using System.Collections;
using Fentera;
using UnityEngine;

public class GameState_ChallengeSetup : GameState
{
    /// <summary>
    /// Set outside this class; while true it forces the staged path, and Setup_2_Deal resets it
    /// after starting a 2 second fade.
    /// </summary>
    public static bool m_restart;

    private IntroCutscene m_introCutscene;
    /// <summary>
    /// Gate for OnSetupComplete: false means one more call is expected before OnReady runs, true
    /// means the next call proceeds.
    /// </summary>
    private bool mComplete;

    protected override void OnEnter()
    {
        Debug.Log("[ChallengeSetup] OnEnter");

        if (IsDefaultChallengeSetup())
        {
            OnReady();
        }
        else
        {
            Setup_1_Level();
        }
    }

    protected override void OnExit()
    {
        Debug.Log("[ChallengeSetup] OnExit");

        CardCamera.Instance.RemoveAll();
    }

    /// <summary>
    /// True only when this is not a restart, the card table scene must change, and dealing is
    /// enabled; in that case the map state is entered without loading or dealing here.
    /// </summary>
    private bool IsDefaultChallengeSetup()
    {
        return
            !m_restart &&
            CardTableLoader.Instance.SceneChangeRequired(Challenge.Instance.ChallengeSetup.CardTableScene) &&
            !Challenge.Instance.ChallengeSetup.NoDeal;
    }

    private void OnReady()
    {
        Debug.Log("[ChallengeSetup] Ready");

        Game.Instance.SetActiveGameState<GameState_Map>();
    }

    private void Setup_1_Level()
    {
        Debug.Log("[ChallengeSetup] 1 - Level");

        if (CardTableLoader.Instance.SceneChangeRequired(Challenge.Instance.ChallengeSetup.CardTableScene))
        {
            Debug.Log("[ChallengeSetup] 1 - Level | Load Level");

            // The loader is handed OnSetupComplete as a callback, and the deal/intro chain also
            // ends in OnSetupComplete, so two calls are expected: the first only flips this flag,
            // the second continues.
            mComplete = false;

            StartCoroutine(CardTableLoader.Instance.SetScene(
                Challenge.Instance.ChallengeSetup.CardTableScene,
                Setup_2_Deal(),
                OnSetupComplete)
            );
        }
        else
        {
            Debug.Log("[ChallengeSetup] 1 - Level | Continue");

            // No loader callback will come on this path, so the single OnSetupComplete at the end
            // of the intro proceeds straight away.
            mComplete = true;
            StartCoroutine(Setup_2_Deal());
        }
    }

    private IEnumerator Setup_2_Deal()
    {
        Debug.Log("[ChallengeSetup] 2 - Deal");


        CardTableChallengeProps.Instance.CreateProps();
        if (Challenge.Instance.ChallengeSetup.NoDeal)
        {
            Debug.Log("[ChallengeSetup] 2 - Deal | NoDeal");


            // Force the player into the map without a deal
            GameState_Map.QuickDeal = true;

            DeckBuilder.Instance.QuickChallengeStart();
            GameState_Map.MAP_TRANSITION = GameState_Map.MapCameraTransition.Quick;

            CardCamera.Instance.Add(CardCamera.Instance.MapCamera);
            Encounter.DungeonEncounterHistory.Clear();
            Encounter.LevelEncounterHistory.Clear();

            foreach (var container in DeckManager.Instance.TableDecks)
            {
                container.Clear();
            }

            // Table decks and both encounter histories are cleared first, so the silent setup
            // starts from empty containers.
            yield return StartCoroutine(CardTableManager.Instance.SilentDungeonSetup());
            DeckManager.Instance.ShowPlayerHand(false, false);
            DeckManager.Instance.StatHand.RefreshStatHand();

            DeckManager.Instance.HideDecksAndSpreads(true);
        }
        else
        {
            GameState_Map.MAP_TRANSITION = GameState_Map.MapCameraTransition.DealSequence;
        }

        if (m_restart)
        {
            UI3D.Instance.UICameraFade.FadeOut(2.0f);
            m_restart = false;
        }

        Debug.Log("[ChallengeSetup] 2 - Deal | Continue");
        yield return StartCoroutine(Setup_3_Intro());
    }

    private IEnumerator Setup_3_Intro()
    {
        Debug.Log("[ChallengeSetup] 3 - Intro");

        // The intro plays if the challenge has one and either the debug cheat forces it or the
        // challenge has been attempted at most once, e.g. TimesAttempted 0 or 1 plays it, 2 skips
        // it.
        if (
            (DebugMenu_Cheats.ForceChallengeIntroductions && Challenge.Instance.ChallengeSetup.HasIntro) ||
            (Challenge.Instance.ChallengeSetup.HasIntro && Challenge.Instance.Data.TimesAttempted <= 1)
            )
        {
            m_introCutscene = ObjectUtils.Instantiate(Challenge.Instance.ChallengeSetup.Intro, transform);

            yield return StartCoroutine(DoIntro());
        }
        else
        {
            OnSetupComplete();
        }
    }

    /// <summary>
    /// Runs the three cutscene phases strictly in sequence, then destroys the instance before
    /// reporting completion.
    /// </summary>
    private IEnumerator DoIntro()
    {
        yield return StartCoroutine(m_introCutscene.PreIntro());
        yield return StartCoroutine(m_introCutscene.Play());
        yield return StartCoroutine(m_introCutscene.PostIntro());
        ObjectUtils.Destroy(m_introCutscene.gameObject);
        OnSetupComplete();
    }

    private void OnSetupComplete()
    {
        Debug.Log("[ChallengeSetup] 3 - Setup Complete");

        if (mComplete == false)
        {
            Debug.Log("[ChallengeSetup] 3 - Setup Complete | Waiting");
            mComplete = true;
        }
        else
        {
            Debug.Log("[ChallengeSetup] 3 - Setup Complete | Continue");
            OnReady();
        }
    }

    /// <summary>
    /// Waits one frame and then enters the map state.
    /// </summary>
    IEnumerator PlayIntro()
    {
        yield return null;

        OnReady();
    }
}
