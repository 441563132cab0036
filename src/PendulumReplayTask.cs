/*
 * Zooms the agent card with a retry prompt and offers two ways out. The zoom's continue button
 * simply finishes. An F3 retry button, added once the zoom arrives, arms a pendulum replay with
 * the configured difficulty and time offsets, optionally runs a nested confirm task, and then
 * finishes. Both paths reset the card display and send the agent card back before EndAction.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Collections.Generic;

[Name("Pendulum Replay"), Category("Pendulum")]
public class PendulumReplayTask : ActionTask, ITaskHolder
{
    /// <summary>
    /// Optional task run after a retry is requested; the card goes back when it completes.
    /// </summary>
    [SerializeField, HideInInspector] public ActionTask m_confirmTask;

    private Card m_cardAgent;

    /// <summary>
    /// Copied, together with m_timeOffset, into the PendulumReplay created when retry is chosen.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<int> m_difficultyOffset = 0;
    [SerializeField, HideInInspector] public BBParameter<float> m_timeOffset = 0f;

    protected override void OnExecute()
    {
        System.Action<Card> confirmAction = (c) =>
        {
            ResetCardDisplay(c);
            OnComplete(c);
        };

        m_cardAgent = agent.GetComponent<Card>();

        CardZoom.ZoomData zoomData = new CardZoom.ZoomData
        {
            Card = m_cardAgent,
            CancelAction = confirmAction,
            CancelText = UIStrings.Instance.Continue,
            TitleText = UIStrings.Instance.PendulumRetryPrompt,
            Position = CardZoom.PositionType.Pendulum,
            OnZoomArrived = OnZoomArrived,
        };

        UI3D.Instance.CardZoom.Zoom(zoomData);
    }

    /// <summary>
    /// The retry button is added only after the zoom reaches its place; its closure captures this
    /// zoom data so the confirm is sent for the same zoom.
    /// </summary>
    private void OnZoomArrived(CardZoom.ZoomData a_zoomData)
    {
        System.Action<CardZoom.ZoomData> redrawAction = (z) =>
        {
            UI3D.Instance.CardZoom.SendConfirm(z);
            ResetCardDisplay(z.Card);
            OnRedraw(z.Card);
        };

        UI2D.Instance.PrimaryNavBar.SetF3Button(new NavBarButton.Data { Action = (s) => redrawAction(a_zoomData), Text = UIStrings.Instance.Retry });
    }

    private void ResetCardDisplay(Card a_card)
    {
        // Unflip the card, restore the zoom title and remove the retry button so neither path
        // leaves it active.
        a_card.Flipped = false;
        UI3D.Instance.CardZoom.Container.SelectableGroup.TitleContextText = UIStrings.Instance.PendulumRetryPrompt;
        UI2D.Instance.PrimaryNavBar.ClearF3Button();
    }

    private void OnRedraw(Card a_card)
    {
        Pendulum pendulum = CardTable.Instance.Pendulum;

        // A non-null Replay is what PendulumTask.CommenceReplay checks to swing again; the agent
        // is tracked and further replay prompts are switched off.
        pendulum.Replay = new PendulumReplay { DifficultyOffset = m_difficultyOffset.value, TimeOffset = m_timeOffset.value };
        pendulum.ReplayTrackers.Add(agent);
        pendulum.CanPromptReplay = false;

        if (m_confirmTask != null)
        {
            m_confirmTask.ExecuteAction(agent, (s) => OnComplete(a_card));
        }
        else
        {
            OnComplete(a_card);
        }
    }

    private void OnComplete(Card a_card)
    {
        // EndAction waits in OnCardBack until the cached agent card has finished going back.
        m_cardAgent.Back(OnCardBack);
    }

    private void OnCardBack(Card a_card, CardContainer a_container)
    {
        EndAction();
    }

    protected override string info
    {
        get
        {
            return "Activate Pendulum Replay";
        }
    }

    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_confirmTask != null)
            {
                yield return m_confirmTask;
                foreach (var task in GetTasks(m_confirmTask))
                {
                    yield return task;
                }
            }
        }
    }
}
