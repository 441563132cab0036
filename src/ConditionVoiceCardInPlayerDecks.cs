/*
 * Counts the profile's challenges whose player deck holds the voice card and passes once that
 * count reaches m_deckCount. The voice parameters must be exactly a Card then a DeckBuilderMode.
 * The mode chooses the encounter or equipment card list, and any other mode fails before counting.
 */
using Fentera.Data;
using System.Collections.Generic;
using UnityEngine;

public class ConditionVoiceCardInPlayerDecks : Condition {

  [SerializeField]
  private int m_deckCount = 6;

  public override bool Check() {
    var parameters = Voice.Instance.ActiveParams;
    if (parameters == null || parameters.Length != 2) {
      return false;
    }

    var card = parameters[0] as Card;
    if (card == null) {
      return false;
    }

    var mode = parameters[1] as DeckBuilderMode;
    if (mode == null) {
      return false;
    }

    bool isEncounterMode = mode is EncounterDeckBuilderMode;
    bool isEquipmentMode = mode is EquipmentDeckBuilderMode;
    if (!isEncounterMode && !isEquipmentMode) {
      return false;
    }

    // Each challenge adds at most one, however many copies of the card it holds.
    int count = 0;
    var data = ProfileManager.Instance.Profile.ChallengeData;
    for (int i = 0; i < data.Count; ++i) {
      ChallengeData challengeData = data[i];

      List<CardData> cards;
      if (isEncounterMode) {
        cards = challengeData.PlayerDeckData.EncounterCardData;
        if (Check(card.CardData.Id, cards)) {
          ++count;
        }
      } else if (isEquipmentMode) {
        cards = challengeData.PlayerDeckData.EquipmentCardData;
        if (Check(card.CardData.Id, cards)) {
          ++count;
        }
      } else {
        throw new System.NotSupportedException();
      }
    }

    return count >= m_deckCount;
  }

  /// <summary>
  /// Compares ids by string value and stops at the first match.
  /// </summary>
  private bool Check(string a_cardId, List<CardData> a_cards) {
    for (int i = 0, count = a_cards.Count; i < count; ++i) {
      if (a_cardId == a_cards[i].Id) {
        return true;
      }
    }
    return false;
  }
}
