/*
 * After a configured delay, sets the parent object's active state to a configured value, and
 * reports done only once that has happened and the base effect is done. Disabling or destroying
 * the component cancels a pending switch, so it then stays not done until Init runs again.
 */
using UnityEngine;

public class SetEnableEffectController : EffectController
{
    [SerializeField] bool m_enabled;
    [SerializeField] float m_time;

    bool m_isDone = false;

    public override bool IsDone
    {
        get { return m_isDone && base.IsDone; }
    }

    public override void Init(EffectInstance a_effectInstance, Effect.Attachment a_attachment, Model a_model, EffectContext? a_context)
    {
        base.Init(a_effectInstance, a_attachment, a_model, a_context);

        m_isDone = false;
        // Init clears the done flag before scheduling, so a repeated Init restarts the wait.
        Invoke("SetEnabled", m_time);
    }

    protected override void OnDestroy()
    {
        CleanUp();
        base.OnDestroy();
    }

    protected override void OnDisable()
    {
        CleanUp();
        base.OnDisable();
    }

    void CleanUp()
    {
        CancelInvoke("SetEnabled");
    }

    void SetEnabled()
    {
        m_isDone = true;
        transform.parent.gameObject.SetActive(m_enabled);
    }

    public override EffectChannel Channel()
    {
        return EffectChannel.Visual;
    }
}
