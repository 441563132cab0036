/*
 * Runs a level exit that completes when the player enters it. Start announces the instance through
 * the static OnTriggerExitEnabled hook and caches its colliders. The Complete coroutine then
 * disables those colliders and activates the listed objects. It optionally plays an animation
 * until the animator reports that state exited, then raises the per-instance OnComplete.
 */
using Fentera;
using System.Collections;
using UnityEngine;

public class ExitTrigger : MonoBehaviour
{
    public delegate void TriggerExitDelegate(ExitTrigger a_exitTrigger);

    public static TriggerExitDelegate OnTriggerExitEnabled { get; set; }

    [SerializeField]
    private GameObject[] m_enableOnComplete = null;
    [SerializeField]
    private AnimatorProxy m_animator = null;
    [SerializeField]
    private string m_animation = null;

    private TriggerExitDelegate m_onComplete;
    private bool m_isComplete;
    Collider[] m_colliders;

    public TriggerExitDelegate OnComplete
    {
        get
        {
            return m_onComplete;
        }
        set
        {
            m_onComplete = value;
        }
    }

    public bool IsComplete
    {
        get
        {
            return m_isComplete;
        }
    }

    void Start()
    {
        // Only listeners subscribed before this Start runs hear about this instance.
        if (OnTriggerExitEnabled != null)
        {
            OnTriggerExitEnabled.Invoke(this);
        }

        m_colliders = GetComponents<Collider>();
    }

    private void OnTriggerEnter(Collider a_other)
    {
        Targetable targetable = a_other.GetTargetable();
        if (targetable != null)
        {
            PlayerController playerController = targetable.GetComponent<PlayerController>();
            if (playerController != null)
            {
                // Complete runs up to its first yield right away, so the colliders are off before
                // any later entry could start a second run.
                StartCoroutine(Complete());
            }
        }
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        m_isComplete = true;
    }

    IEnumerator Complete()
    {
        foreach (Collider collider in m_colliders)
        {
            collider.enabled = false;
        }

        for (int i = 0; i < m_enableOnComplete.Length; ++i)
        {
            m_enableOnComplete[i].SetActive(true);
        }        

        if (!string.IsNullOrEmpty(m_animation))
        {
            m_animator.Trigger(m_animation);
            // OnAnimationExit sets m_isComplete, which ends the wait loop below on the next frame.
            m_animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            while (!m_isComplete)
            {
                yield return null;
            }
        }
        else
        {
            // With no animation name, the exit completes in the same frame it was entered.
            m_isComplete = true;
        }

        if (m_onComplete != null)
        {
            m_onComplete(this);
        }
    }
}
