/*
 * Passes when the single DeckBuilderMode voice parameter is an instance of the deck builder mode
 * class named by m_mode.
 */
using Fentera;
using UnityEngine;

public class ConditionVoiceDeckBuilderNewMode : Condition {

  /// <summary>
  /// Each value maps to exactly one mode class in Check.
  /// </summary>
  public enum Mode {
    Encounters,
    Equipment,
    Companion,
    Loadout,
  }

  [SerializeField]
  private Mode m_mode = Mode.Encounters;

  public override bool Check() {
    var parameters = Voice.Instance.ActiveParams;
    if (parameters == null || parameters.Length != 1) {
      return false;
    }

    var mode = parameters[0] as DeckBuilderMode;
    if (mode == null) {
      return false;
    }

    switch (m_mode) {
    case Mode.Encounters:
      return mode is EncounterDeckBuilderMode;
    case Mode.Equipment:
      return mode is EquipmentDeckBuilderMode;
    case Mode.Companion:
      return mode is CompanionDeckBuilderMode;
    case Mode.Loadout:
      return mode is LoadoutDeckBuilderMode;
    default:
      // Reached only for values outside the four listed, such as a cast integer.
      throw new System.NotSupportedException();
    }
  }
}
