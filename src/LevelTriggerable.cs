/*
 * Base for objects a LevelTrigger notifies, passing them the trigger's configured id.
 */
using System;
using UnityEngine;

public abstract class LevelTriggerable : MonoBehaviour
{
  public abstract void OnTrigger(String a_id);
}
