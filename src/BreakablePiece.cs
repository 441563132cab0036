/*
 * Destroys its GameObject through ObjectUtils once Unity reports it is no longer visible to any
 * camera.
 */
using UnityEngine;

public class BreakablePiece : MonoBehaviour {
  private void OnBecameInvisible() {
    ObjectUtils.Destroy(gameObject);
  }
}
