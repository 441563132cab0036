/*
 * Passes when the assigned TokenOwner's Id is in the current profile's TokenOwners; an unassigned
 * owner, missing ProfileManager or missing profile all fail.
 */
using UnityEngine;

public class ConditionToken : Condition {
  [UnityEngine.SerializeField]
  private TokenOwner m_tokenOwner = null;

  public override bool Check() {
    if (m_tokenOwner == null) {
      return false;
    }

    ProfileManager instance = ProfileManager.Instance;
    if (instance == null || instance.Profile == null) {
      return false;
    }

    return instance.Profile.TokenOwners.Contains(m_tokenOwner.Id);
  }
}
