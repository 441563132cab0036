using UnityEngine;
using Fentera;
using Fentera.Settings;
using System.Collections;

/*! @brief TimeDilation component provides the ability for time to be slowed during an action.
 *
 * You can use this however you wish, but it is used within TimeDilationEffectController to provide
 * hit pause.
 */
public class TimeDilation : MonoBehaviour
{

  [SerializeField]
  private float m_duration;

  [SerializeField]
  private float m_interval;

  [SerializeField]
  private AnimationCurve m_timeScale;

  /// <summary>Indicates if the time dilation is active.</summary>
  public bool IsActive
  {
    get
    {
      return m_isActive;
    }
  }

  /// <summary>Start the time dilation process for the current settings.</summary>
  public void Process()
  {
    float t = Game.RealTime;
    // m_lastTimeDilation is static, so the interval is shared by every TimeDilation; a call within
    // m_interval of the last started dilation anywhere is ignored.
    if (t - m_lastTimeDilation >= m_interval)
    {
      m_lastTimeDilation = t;
      // A new dilation replaces any curve still running on this instance.
      StopAllCoroutines();
      StartCoroutine(DoProcess());
    }
  }

  /// <summary>Cancel the time dilation process if it is active.</summary>
  public void Cancel()
  {
    if (m_isActive)
    {
      Game.Instance.TimeScale = 1;
      m_isActive = false;

      StopAllCoroutines();
    }
  }

  ///////////////////////////////////////////////////////////////////////

  IEnumerator DoProcess()
  {
    bool doHitPause = true;
    SettingsManager manager = SettingsManager.Instance;
    if (manager)
    {
      doHitPause = manager.GeneralSettings.HitPause;
    }
    
    m_isActive = true;

    // Real time is used so the slowed time scale does not stretch the dilation's own duration.
    float time = Game.RealTime;
    while (Game.RealTime - time < m_duration)
    {
      // Normalised progress, e.g. 0.1 seconds into a 0.4 second duration evaluates the curve at
      // 0.25.
      float t = (Game.RealTime - time) / m_duration;
      if (doHitPause)
      {
        Game.Instance.TimeScale = m_timeScale.Evaluate(t);
      }
      yield return null;
    }

    Game.Instance.TimeScale = 1;
    
    m_isActive = false;
  }

  private bool m_isActive = false;

  private static float m_lastTimeDilation = float.MinValue;
}
