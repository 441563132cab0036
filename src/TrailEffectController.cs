using UnityEngine;

public class TrailEffectController : EffectController
{
  [SerializeField]
  private TrailWorldProxy m_trail;

  /*! @brief Indicates if the effect is done and can be destroyed. */
  public override bool IsDone
  {
    get
    {
      // Done only when the trail proxy is unassigned or no longer alive and the base controller is
      // done too, so a trail can finish fading first.
      return (ReferenceEquals(m_trail, null) || !EffectUtils.IsTrailAlive(m_trail)) && base.IsDone;
    }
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
