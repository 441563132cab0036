/*
 * Ends with success as soon as it runs. Its other part exposes a blackboard list of card links as
 * cards to callers that read card holders.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Map")]
[Name("Queue Tamper (DEPRECATED)")]
public class MapTamperQueueTask : ActionTask, ICardHolder
{
  [SerializeField]
  [HideInInspector]
  public BBParameter<List<CardLink>> m_cardPrefabs = new BBParameter<List<CardLink>>();

  public MapTamperQueueTask() { }

  protected override void OnExecute()
  {
    EndAction(true);
  }

  /// <summary>
  /// Resolves each link lazily and skips links that resolve to null. A null list yields nothing.
  /// </summary>
  public IEnumerable<Card> GetCards()
  {
    if (m_cardPrefabs.value != null)
    {
      for (int i = 0; i < m_cardPrefabs.value.Count; i++)
      {
        Card card = m_cardPrefabs.value[i].Resolve();
        if (card != null)
          yield return card;
      }
    }
  }
}
