using UnityEngine;

public class TimeDilationEffectController : EffectController
{
  [SerializeField]
  private TimeDilation m_timeDilation;

  /*! @brief Indicates if the effect is done and can be destroyed. */
  public override bool IsDone
  {
    get
    {
      // ReferenceEquals skips Unity's overloaded null check, so only an unassigned field counts as
      // null here.
      return (ReferenceEquals(m_timeDilation, null) || !EffectUtils.IsTimeDilationAlive(m_timeDilation)) && base.IsDone;
    }
  }

  protected override void OnEnable()
  {
    base.OnEnable();

    m_timeDilation.Process();
  }

  protected override void OnDisable()
  {
    // Resets the time scale to 1 if the controller is disabled mid-dilation.
    m_timeDilation.Cancel();

    base.OnDisable();
  }

  /*! @brief Returns the management channel of the effect controller.
   *
   * The management channel indicates which system(s) will manage the activation and cleanup of
   * the effect controller.  EffectChannel is a flags enumeration, so effect controllers can be
   * registered with multiple management channels.
   */
  public override EffectChannel Channel()
  {
    return EffectChannel.Visual;
  }
}
