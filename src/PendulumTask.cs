/*
 * Runs the pendulum minigame as a chain of callbacks. Setup registers this instance as the running
 * task, deals every card listening for the replay event into the pendulum container, hides the
 * hand, and fires two setup events in turn before the pendulum is initialised and swung. A
 * selection stops the swing and evaluates it. The replay event then swings again if a listener set
 * Replay, or else stores the result in m_chanceVar, plays effects and shows it. Exit moves the
 * camera out, returns the dealt cards, fires two completion events and ends, while the static
 * RunningTask lets other tasks reach the active instance.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[Name("Pendulum"), Category("Pendulum")]
public class PendulumTask : ObservableTask, IMinigameTask, IKeywordOwner
{
    /// <summary>
    /// Receives the final result; PendulumResultTask can overwrite it through Result.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<ChanceType> m_chanceVar;

    public delegate void PendulumDelegate(PendulumTask a_task);
    /// <summary>
    /// Static hook called with this task just before it ends successfully.
    /// </summary>
    public static PendulumDelegate OnCompleted;

    /// <summary>
    /// Set in Setup and cleared on stop or on a static game reset, so it is null outside a pendulum
    /// run.
    /// </summary>
    private static PendulumTask m_runningTask;
    private Pendulum m_pendulum;
    private ICameraProperties m_nextCamera;
    /// <summary>
    /// Realtime before which selection is ignored; set to 0.2 s after each swing starts.
    /// </summary>
    private float m_allowInputTime;
    /// <summary>
    /// Cards dealt into the pendulum container for this run; they are sent back and cleared in
    /// Exit.
    /// </summary>
    private List<Card> m_cards = new List<Card>();

    [SerializeField, HideInInspector, IncludeParseVariables] public Pendulum.Data m_pendulumData = new Pendulum.Data();

    public static PendulumTask RunningTask
    {
        get { return m_runningTask; }
    }

    public Pendulum.PendulumDifficulty Difficulty
    {
        // Casts the raw data value to the enum with no range check.
        get { return (Pendulum.PendulumDifficulty)m_pendulumData.Difficulty; }
    }

    public ChanceType Result
    {
        get { return m_chanceVar.value; }
        set { m_chanceVar.value = value; }
    }

    public override ICameraProperties Camera
    {
        get { return CardCamera.Instance.PendulumCamera; }
    }

    protected override Menu Menu
    {
        get { return MenuManager.Instance.PendulumMenu; }
    }

    /// <summary>
    /// Subscribed to the game reset only while a run is active, so a reset mid-run drops the static
    /// reference.
    /// </summary>
    private static void StaticReset()
    {
        m_runningTask = null;
    }

    protected override void OnStop()
    {
        m_runningTask = null;

        GameResetHelper.OnStaticReset -= StaticReset;

        base.OnStop();
    }

    protected override IEnumerator Setup()
    {
        m_runningTask = this;

        GameResetHelper.OnStaticReset += StaticReset;

        // Check for pendulum replay cards
        var replayCardEventListeners = EventManager.GetListeners(typeof(CardEventPendulumReplay));
        m_cards.Clear();

        // Only listeners that are CardEventListener components sitting on a Card are added; others
        // are skipped.
        for (int i = 0; i < replayCardEventListeners.Count; ++i)
        {
            var cardEventListener = replayCardEventListeners[i] as CardEventListener;
            if (cardEventListener != null)
            {
                var card = cardEventListener.GetComponent<Card>();
                if (card != null)
                {
                    m_cards.Add(card);
                }
            }
        }

        for (int i = 0; i < m_cards.Count; ++i)
        {
            // Dealt before the base setup coroutine runs.
            Card.Deal(m_cards[i], DeckManager.Instance.PendulumContainer);
        }

        DeckManager.Instance.HidePlayerHand(false, true);

        // Voice and the setup events wait until the base observable setup has finished.
        yield return StartCoroutine(base.Setup());

        Voice.Instance.PostTrigger(Voice.Trigger.PendulumStart);

        Setup1();
    }

    private void Setup1()
    {
        // Setup1 and Setup2 fire the card and simple setup events in sequence, each moving on only
        // in its completion callback, so both finish before the pendulum is initialised.
        EventManager.Trigger<CardEventPendulumSetup>(c => Setup2());
    }

    private void Setup2()
    {
        EventManager.Trigger<SimpleEventPendulumSetup>(c => SetupComplete());
    }

    private void SetupComplete()
    {
        m_pendulum = CardTable.Instance.Pendulum;
        // The ready handler is attached before Init and detached in OnPendulumReady, so it runs
        // once per setup.
        m_pendulum.OnReady += OnPendulumReady;
        m_pendulum.Init(TriggerEffect, m_pendulumData);

        TriggerEffect("pendulum_show");
    }

    private void OnPendulumReady()
    {
        m_pendulum.OnReady -= OnPendulumReady;

        SwingPendulum();
    }

    private void SwingPendulum()
    {
        TriggerEffect("pendulum_swing");
        // Selecting the default selectable triggers evaluation; the group and hovered object are
        // locked only if the group became current.
        m_pendulum.SelectableGroup.DefaultSelectable.SelectAction = s => EvaluatePendulum();
        UISelection.UnlockGroup(m_pendulum.SelectableGroup);
        if (UISelection.TrySetGroup(m_pendulum.SelectableGroup, m_pendulum.SelectableGroup.DefaultSelectable))
        {
            UISelection.LockGroup(m_pendulum.SelectableGroup);
            UISelection.LockHoveredObject(m_pendulum.SelectableGroup);
        }
        m_pendulum.Swing();

        // Delay user input so that they don't accidentally prompt their replay last frame
        m_allowInputTime = Time.realtimeSinceStartup + .2f;
    }

    private void EvaluatePendulum()
    {
        // If we the call came too early then ignore it. This is likely if a user rapidly clicked on it as the
        // replay animation started
        if (Time.realtimeSinceStartup < m_allowInputTime)
        {
            return;
        }

        TriggerEffect("pendulum_stop");

        UISelection.BlockSelection(m_pendulum.SelectableGroup);

        // Stop the arm from swinging
        m_pendulum.Stop();

        // Glow the arm with the result
        m_pendulum.GlowArm();

        // Evaluate gives the current result and GetBestChanceType the best available one; replay
        // is offered only when the best beats the current.
        ChanceType result = m_pendulum.Evaluate();
        ChanceType bestResult = m_pendulum.GetBestChanceType();

        // If the result can be better then show the replay button
        m_pendulum.CanPromptReplay = Pendulum.IsChanceBetter(bestResult, result);
        // Cleared so that only a replay event listener can request another swing.
        m_pendulum.Replay = null;

        // Replay listeners run first; CommenceReplay then checks whether any of them set Replay.
        EventManager.Trigger<CardEventPendulumReplay>(a => CommenceReplay());
    }

    // Called once the replay event has been handled; swings again if a replay was requested
    private void CommenceReplay()
    {
        if (m_pendulum.Replay != null)
        {
            m_pendulum.StopGlowArm();
            SwingPendulum();
        }
        else
        {
            OnCancelRespin();
        }
    }

    private void OnCancelRespin()
    {
        // The result is read again here, after any replays have finished.
        ChanceType result = m_pendulum.Evaluate();

        UISelection.BlockSelection(m_pendulum.SelectableGroup);

        string effect = string.Empty;
        // A result outside these four leaves effect empty, so no result effect plays; the voice
        // still says lose, since only Success and HugeSuccess count as wins.
        switch (result)
        {
            case ChanceType.Failure: effect = "failure"; break;
            case ChanceType.HugeFailure: effect = "hugefailure"; break;
            case ChanceType.Success: effect = "success"; break;
            case ChanceType.HugeSuccess: effect = "hugesuccess"; break;
        }

        Voice.Instance.PostTrigger(result == ChanceType.Success || result == ChanceType.HugeSuccess ? Voice.Trigger.PendulumWin : Voice.Trigger.PendulumLose);

        if (!string.IsNullOrEmpty(effect))
        {
            // For example, HugeSuccess becomes "pendulum_result_hugesuccess", fired on both the
            // encounter panel and the pendulum.
            effect = "pendulum_result_" + effect;
            TriggerEffect(effect);
            m_pendulum.TriggerEffect(effect);
        }

        TriggerEffect("pendulum_done");

        // The result is stored before it is displayed; an unset variable is logged and the run
        // carries on.
        if (m_chanceVar != null)
        {
            m_chanceVar.value = result;
        }
        else
        {
            Debug.LogError("PendulumTask->OnCancelRespin() - m_chanceVar has not been set! Please configure this task correctly.");
        }

        StartCoroutine(ShowResult(result));
    }

    private IEnumerator ShowResult(ChanceType a_result)
    {
        // Wait 0.75 s, start showing the result, then stop the arm and its glow.
        yield return new WaitForSeconds(0.75f);
        m_pendulum.ShowResult(a_result, OnResultShown);
        m_pendulum.StopArm();
        m_pendulum.StopGlowArm();
    }

    private void OnResultShown()
    {
        EventManager.Trigger<CardEventPendulumResult>(a => OnResultShownComplete());
    }

    private void OnResultShownComplete()
    {
        StartCoroutine(Exit());
    }

    private IEnumerator Exit()
    {
        yield return new WaitForSeconds(0.25f);

        // Looks ahead to the next observable task; an extra 0.5 s pause is added when its camera
        // differs from this one, including when there is no next task.
        ObservableTask nextTask = GetNextObservableTask(node as ConditionNode);
        m_nextCamera = nextTask == null ? null : nextTask.Camera;

        if (m_nextCamera != Camera)
        {
            yield return new WaitForSeconds(0.5f);
        }

        m_pendulum.OnPlayFinish();

        yield return StartCoroutine(TransitionCameraOut());

        // Cards dealt in Setup are sent back only after the camera has transitioned out.
        for (int i = 0; i < m_cards.Count; ++i)
        {
            m_cards[i].Back();
        }

        m_cards.Clear();

        DeckManager.Instance.ShowPlayerHand(false, true);

        Complete1();
    }

    private void Complete1()
    {
        // The card and simple completion events fire in order, each in the previous callback,
        // before analytics, OnCompleted and EndAction.
        EventManager.Trigger<CardEventPendulumComplete>(a => Complete2());
    }

    private void Complete2()
    {
        EventManager.Trigger<SimpleEventPendulumComplete>(a => CompleteComplete());
    }

    private void CompleteComplete()
    {
        Analytics.PostPendulumComplete(this);

        if(OnCompleted != null)
        {
            OnCompleted(this);
        }

        EndAction(true);
    }

    /// <summary>
    /// Every effect name is routed to the encounter panel.
    /// </summary>
    private void TriggerEffect(string a_effect)
    {
        CardTableManager.Instance.EncounterPanel.TriggerEffect(a_effect);
    }

    public string Title
    {
        get { return "Pendulum"; }
    }

    public IEnumerable<Keyword> Keywords
    {
        get { yield return Keyword.Pendulum; }
    }
}
