/*
 * Hits a random subset of CombatManager's valid targets in waves. Engaging snapshots every target
 * passing IsTarget. Each Apply then picks between m_min and m_max of them, removes them so none is
 * hit twice, and reschedules itself after a random interval in m_interval. Once the pool is empty
 * the proxy disengages.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CombatProxyScatter : CombatProxy
{
  //==================================================================================================================//
  //  Member Data                                                                                                     //
  //==================================================================================================================//

  [SerializeField]
  private Vector2 m_interval = new Vector2(0.2f, 0.8f);

  [SerializeField]
  private int m_min = 1;

  [SerializeField]
  private int m_max = 3;

  private List<Targetable> m_targets = new List<Targetable>();

  //==================================================================================================================//
  //  Methods                                                                                                         //
  //==================================================================================================================//

  protected override void OnEngage()
  {
    m_targets.AddRange(CombatManager.Instance.Targets.Where((t) => IsTarget(t)));

    this.Apply();
  }

  protected override void OnDisengage()
  {
    m_targets.Clear();
  }

  private void Apply()
  {
    // Integer Random.Range excludes its upper bound, hence the +1; min 1 and max 3 yields 1, 2 or
    // 3.
    int count = Random.Range(m_min, m_max + 1);

    while (count-- > 0 && m_targets.Count > 0)
    {
      int index = Random.Range(0, m_targets.Count);

      Targetable target = m_targets[index];
      m_targets.RemoveAt(index);

      ApplyEffects(new CombatTarget(target), transform);
    }

    if (m_targets.Count > 0)
      Invoke("Apply", Random.Range(m_interval.x, m_interval.y));
    else
      this.Disengage();
  }
}
