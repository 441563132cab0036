/*
 * Passes when the single voice parameter is the same Companion this condition sits under, found
 * with GetComponentInParent; any other count, type or a missing parent companion fails.
 */
using Fentera;

public class ConditionVoiceCompanion : Condition {
  public override bool Check() {
    var parameters = Voice.Instance.ActiveParams;
    if (parameters == null || parameters.Length != 1) {
      return false;
    }

    var companion = parameters[0] as Companion;
    if (object.ReferenceEquals(companion, null)) {
      return false;
    }

    Companion parentCompanion = GetComponentInParent<Companion>();
    if (object.ReferenceEquals(parentCompanion, null)) {
      return false;
    }

    return object.ReferenceEquals(parentCompanion, companion);
  }
}
