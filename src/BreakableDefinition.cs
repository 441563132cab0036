/*
 * Lists the debris bodies that Breakable pushes when it breaks.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakableDefinition : MonoBehaviour {
  [SerializeField]
  private Transform[] m_impulseBodies = null;
  
  /// <summary>
  /// Resolves each configured transform by name among this object's children; names with no match
  /// are dropped, so the array can be shorter than the list.
  /// </summary>
  public Transform[] GetBreakableImpulseBodies() {
    var transforms = new List<Transform>();
    for (int i = 0; i < m_impulseBodies.Length; ++i) {
      Transform transform = ObjectUtils.FindChild(base.transform, m_impulseBodies[i].name);
      if (transform != null) {
        transforms.Add(transform);
      }
    }
    return transforms.ToArray();
  }
}
