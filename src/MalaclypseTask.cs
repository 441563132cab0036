/*
 * Zooms the agent's card at the wheel and offers a redraw button. Choosing redraw adds respins to
 * the wheel spin container's wheel, registers the agent as a replay tracker, turns off the replay
 * prompt, optionally runs a confirm task, and then sends the card back and ends. Cancelling only
 * resets the display and ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

[Name("Malaclypse Task")]
[Category("Wheel")]
public class MalaclypseTask : ActionTask, ITaskHolder
{
  [SerializeField]
  [HideInInspector]
  public ActionTask m_confirmTask;

  private Card m_cardAgent;

  [SerializeField]
  [HideInInspector]
  public BBParameter<int> m_amount = 1;

  public MalaclypseTask() { }

  protected override void OnExecute()
  {
    // The cancel path skips OnRedraw, so it grants no respins.
    Action<Card> cancelAction = (c) =>
    {
      ResetCardDisplay(c);
      OnComplete(c);
    };

    m_cardAgent = agent.GetComponent<Card>();

    CardZoom.ZoomData data = new CardZoom.ZoomData()
    {
      Card = m_cardAgent,
      CancelAction = cancelAction,
      CancelText = UIStrings.Instance.Continue,
      TitleText = UIStrings.Instance.PromptRedraw,
      Position = CardZoom.PositionType.Wheel,
      OnZoomArrived = OnZoomArrived
    };

    UI3D.Instance.CardZoom.Zoom(data);
  }

  /// <summary>
  /// The redraw button is set only once the zoom has arrived. It captures this zoom data so the
  /// handler confirms that same zoom.
  /// </summary>
  private void OnZoomArrived(CardZoom.ZoomData a_zoomData)
  {
    Action<CardZoom.ZoomData> redrawAction = (z) =>
    {
      UI3D.Instance.CardZoom.SendConfirm(z);
      ResetCardDisplay(z.Card);
      OnRedraw(z.Card);
    };

    NavBarButton.Data data = new NavBarButton.Data()
    {
      Action = (s) => redrawAction(a_zoomData),
      Text = UIStrings.Instance.Redraw
    };

    UI2D.Instance.PrimaryNavBar.SetF3Button(data);
  }

  /// <summary>
  /// Used by both paths: unflips the card, restores the redraw prompt title and clears the F3 nav
  /// bar button.
  /// </summary>
  private void ResetCardDisplay(Card a_card)
  {
    a_card.Flipped = false;
    UI3D.Instance.CardZoom.Container.SelectableGroup.TitleContextText = UIStrings.Instance.PromptRedraw;
    UI2D.Instance.PrimaryNavBar.ClearF3Button();
  }

  private void OnRedraw(Card a_card)
  {
    CardContainer container = DeckManager.Instance.WheelSpinContainer;
    WheelOfFortune wheel = container.GetComponent<WheelOfFortune>();

    // Respins add to those already left; m_amount starts at 1.
    wheel.RespinsLeft += m_amount.value;
    wheel.ReplayTrackers.Add(agent);
    wheel.CanPromptReplay = false;

    // With a confirm task, completion waits for that task's callback; without one, the task
    // completes at once.
    if (m_confirmTask != null)
    {
      m_confirmTask.ExecuteAction(agent, (s) =>
      {
        OnComplete(a_card);
      });
    }

    else
    {
      OnComplete(a_card);
    }
  }

  private void OnComplete(Card a_card)
  {
    m_cardAgent.Back();
    EndAction();
  }

  protected override string info
    => "Malaclypse Task\n(while wheel is running)";

  public IEnumerable<Task> Tasks
  {
    get
    {
      if (m_confirmTask != null)
      {
        yield return m_confirmTask;
        foreach (var t in GetTasks(m_confirmTask)) yield return t;
      }
    }
  }
}
