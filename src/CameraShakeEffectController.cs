/*
 * Visual-channel effect controller that is done once its camera shake is unassigned or no longer
 * alive according to EffectUtils, and the base also reports done.
 */
using Fentera;
using UnityEngine;

public class CameraShakeEffectController : EffectController
{
    [SerializeField]
    private CameraShake m_cameraShake;

    public override bool IsDone
    {
        get { return ((ReferenceEquals(m_cameraShake, null) || !EffectUtils.IsCameraShakeAlive(m_cameraShake)) && base.IsDone); }
    }

    public override EffectChannel Channel()
    {
        return EffectChannel.Visual;
    }
}
