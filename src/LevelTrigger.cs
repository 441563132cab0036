/*
 * Forwards the configured id to the linked triggerable when a collider under a PlayerController
 * enters, then deactivates itself.
 */
using System;
using UnityEngine;

public class LevelTrigger : MonoBehaviour
{
  [SerializeField]
  private LevelTriggerable m_triggerable = null;

  [SerializeField]
  private String m_id = null;

  void OnTriggerEnter(Collider other)
  {
    PlayerController pc = ObjectUtils.GetParent<PlayerController>(other.transform);
    if (pc == null)
    {
      return;
    }

    if (m_triggerable != null)
    {
      m_triggerable.OnTrigger(m_id);
    }

    // Deactivating the object stops further trigger callbacks, so it fires only once.
    gameObject.SetActive(false);
  }
}
