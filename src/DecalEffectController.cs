/*
 * Effect controller tied to a decal: done once the decal is unassigned or no longer alive
 * according to EffectUtils, and the base also reports done. OnEnable falls back to a Decal on the
 * same object, and pre-simulation drives the decal to the given time.
 */
using Fentera;
using UnityEngine;

public class DecalEffectController : EffectController
{
    [SerializeField]
    private Decal m_decal;

    public override bool IsDone
    {
        get { return ((m_decal == null || !EffectUtils.IsDecalAlive(m_decal)) && base.IsDone); }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (m_decal == null)
        {
            m_decal = GetComponent<Decal>();
        }
    }

    public override void PreSimulate(float a_time, float a_dt, bool a_playing, bool a_jump)
    {
        base.PreSimulate(a_time, a_dt, a_playing, a_jump);

        if (m_decal != null)
        {
            // Passes a_time + a_dt, so the decal is posed for the end of this step.
            m_decal.Simulate(a_time + a_dt);
        }
    }
}
