/*
 * Passes when at least half the current challenge's encounter cards can give tokens: 2 of 4
 * passes, 1 of 3 fails. An empty list fails, and ids with no matching card count as non-token.
 */
using Fentera.Data;

public class ConditionVoiceEncounterTokens : Condition {
  public override bool Check() {
    int tokenEncounterCount = 0;
    var cards = AssetManager.Instance.Cards;
    var list = Challenge.Instance.Data.PlayerDeckData.EncounterCardData;
    for (int i = 0; i < list.Count; ++i) {
      CardData cardData = list[i];
      Card card = cards.GetById(cardData.Id);
      if (card != null && card.CanGiveTokens) {
        ++tokenEncounterCount;
      }
    }
    return list.Count > 0 && tokenEncounterCount >= (list.Count - tokenEncounterCount);
  }
}
