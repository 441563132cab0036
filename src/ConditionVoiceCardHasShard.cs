/// <summary>
/// Passes when a card was last activated and that card has a shard type.
/// </summary>
public class ConditionVoiceCardHasShard : Condition {
  public override bool Check() {
    if (Card.LastActivatedCard == null) {
      return false;
    }
    if (Card.LastActivatedCard.ShardType == null) {
      return false;
    }
    return true;
  }
}
