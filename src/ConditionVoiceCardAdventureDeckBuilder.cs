/*
 * Passes for a single Card voice parameter when the profile's adventure deckbuilder history count
 * for that card is a positive multiple of m_historyCount.
 */
using UnityEngine;

public class ConditionVoiceCardAdventureDeckBuilder : Condition {

  [SerializeField]
  private int m_historyCount = 6;

  public override bool Check() {
    var parameters = Voice.Instance.ActiveParams;
    if (parameters == null || parameters.Length != 1) {
      return false;
    }

    var card = parameters[0] as Card;
    if (card == null) {
      return false;
    }

    int count = ProfileManager.Instance.Profile.AdventureDeckbuilderHistory[card.AssetId];
    // With 6, counts 6 and 12 pass; 0 and 7 fail.
    return count > 0 && count % m_historyCount == 0;
  }
}
