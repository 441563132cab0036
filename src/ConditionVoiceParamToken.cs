/*
 * Passes when the single voice parameter is a TokenOwner whose Id equals m_tokenId by string
 * value.
 */
using UnityEngine;

public class ConditionVoiceParamToken : Condition {

  [SerializeField]
  private string m_tokenId = null;

  public override bool Check() {
    var parameters = Voice.Instance.ActiveParams;
    if (parameters == null || parameters.Length != 1) {
      return false;
    }

    var token = parameters[0] as TokenOwner;
    if (token == null) {
      return false;
    }
    return token.Id == m_tokenId;
  }
}
