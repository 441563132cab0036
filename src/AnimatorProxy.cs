using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands between a model's actions and its Animator: passes parameters and triggers on, keeps a global speed,
/// and, called each LateUpdate by the ModelAnimator, calls the delegate set for a state when the Animator
/// leaves that state.
/// </summary>
public class AnimatorProxy
{
    /// <summary>
    /// Receives null-free state info here: OnStateExited always passes a value.
    /// </summary>
    public delegate void AnimationExitedDelegate(AnimatorStateInfo? a_stateInfo);

    private Animator m_animator;
    private float m_globalSpeed = 1.0f;
    /// <summary>
    /// Keyed by Animator.StringToHash of the name given and matched against the shortNameHash of
    /// the state left, so the name must be the state's short name.
    /// </summary>
    private Dictionary<int, AnimationExitedDelegate> m_stateExitedDelegates = new Dictionary<int, AnimationExitedDelegate>();
    /// <summary>
    /// Null until the first LateUpdate, so that first call reports no exit.
    /// </summary>
    private AnimatorStateInfo? m_lastState;

    public AnimatorProxy(Animator a_animator)
    {
        m_animator = a_animator;
    }

    public Animator Animator { get { return m_animator; } }
    public Transform transform { get { return m_animator.transform; } }

    #region Parameters

    public int StringToHash(string a_name)
    {
        return Animator.StringToHash(a_name);
    }

    public void SetFloat(string a_name, float a_value)
    {
        m_animator.SetFloat(a_name, a_value);
    }

    public void SetFloat(int a_id, float a_value)
    {
        m_animator.SetFloat(a_id, a_value);
    }

    public float GetFloat(string a_name)
    {
        return m_animator.GetFloat(a_name);
    }

    public float GetFloat(int a_id)
    {
        return m_animator.GetFloat(a_id);
    }

    public void SetBool(string a_name, bool a_value)
    {
        m_animator.SetBool(a_name, a_value);
    }

    public void SetBool(int a_id, bool a_value)
    {
        m_animator.SetBool(a_id, a_value);
    }

    public void Trigger(string a_name)
    {
        if (!string.IsNullOrEmpty(a_name))
            m_animator.SetTrigger(a_name);
    }

    public void ResetTrigger(string a_name)
    {
        if (!string.IsNullOrEmpty(a_name))
            m_animator.ResetTrigger(a_name);
    }

    public void SetGlobalSpeed(float a_speed)
    {
        m_globalSpeed = a_speed;
        // A separate copy is kept: GetGlobalSpeed answers the value last set here, not any later
        // change to animator.speed.
        m_animator.speed = a_speed;
    }

    public float GetGlobalSpeed()
    {
        return m_globalSpeed;
    }

    #endregion // Parameters

    #region State Exits

    /// <summary>
    /// Sets the delegate called when the Animator next leaves the named state; null clears it.
    /// </summary>
    public void SetStateExitedDelegate(string a_state, AnimationExitedDelegate a_delegate)
    {
        if (string.IsNullOrEmpty(a_state))
            return;

        int hash = Animator.StringToHash(a_state);
        if (a_delegate == null)
            m_stateExitedDelegates.Remove(hash);
        else
            m_stateExitedDelegates[hash] = a_delegate;
    }

    public AnimatorEvents GetAnimatorEvents()
    {
        AnimatorEvents animatorEvents = m_animator.GetComponent<AnimatorEvents>();
        // The component is added on first use, so callers always get one.
        if (animatorEvents == null)
            animatorEvents = m_animator.gameObject.AddComponent<AnimatorEvents>();
        return animatorEvents;
    }

    /// <summary>
    /// Notes the state of the base layer; when it has changed since the last call, the state left has exited.
    /// </summary>
    public void LateUpdate()
    {
        if (m_animator == null)
            return;

        AnimatorStateInfo current = m_animator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo? last = m_lastState;
        // States are compared by full path, so leaving for a state of the same short name in
        // another sub-machine still counts as an exit.
        m_lastState = current;

        if (last.HasValue && last.Value.fullPathHash != current.fullPathHash)
            OnStateExited(last.Value);
    }

    private void OnStateExited(AnimatorStateInfo a_stateInfo)
    {
        AnimationExitedDelegate exited;
        if (m_stateExitedDelegates.TryGetValue(a_stateInfo.shortNameHash, out exited))
        {
            // The delegate is removed before it is called, so it fires once. A delegate it sets
            // for the same state is kept for the next exit.
            m_stateExitedDelegates.Remove(a_stateInfo.shortNameHash);
            exited(a_stateInfo);
        }

        // Only the base layer (0) is watched.
        AnimatorEvents animatorEvents = m_animator.GetComponent<AnimatorEvents>();
        if (animatorEvents != null)
            animatorEvents.StateExited(a_stateInfo);
    }

    #endregion // State Exits
}
