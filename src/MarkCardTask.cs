/*
 * Puts the mark resolved from a blackboard mark link on the agent card, or does nothing when there
 * is no card, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Mark Card")]
public class MarkCardTask : ActionTaskCard
{
  [SerializeField]
  [HideInInspector]
  public BBParameter<CardMarkLink> m_mark = new BBParameter<CardMarkLink>();

  public MarkCardTask() { }

  protected override void OnExecute()
  {
    Card card = Card;
    if(card != null)
    {
      card.SetMark(m_mark.value.Resolve());
    }
    EndAction();
  }
}
