/*
 * Passes when the single voice parameter, as a CreatureType, shares any flag with m_creatureTypes;
 * the default 0 selects no flags, so it cannot pass.
 */
using UnityEngine;

public class ConditionVoiceParamCreatureType : Condition {

  [SerializeField]
  [EnumFlag]
  private CreatureType m_creatureTypes = 0;

  public override bool Check() {
    var parameters = Voice.Instance.ActiveParams;
    if (parameters == null || parameters.Length != 1) {
      return false;
    }

    // This unboxing cast throws if the parameter is not boxed as a CreatureType or its underlying
    // type.
    var creatureType = (CreatureType)parameters[0];
    if ((creatureType & m_creatureTypes) != 0) {
      return true;
    }

    return false;
  }
}
