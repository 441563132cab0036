/*
 * Base for the states run by the state machines. Enter and Exit set Transitioning, then call
 * TransitionIn or TransitionOut, which by default clear the flag at once and call OnEnter or
 * OnExit. Subclasses can override the transitions to finish later. OnExit raises OnStateExit,
 * which the machines wait for before entering the next state.
 */
using UnityEngine;

public abstract class SimpleState : MonoBehaviour
{
    private bool m_transitioning = false;

    public bool Transitioning
    {
        get
        {
            return m_transitioning;
        }
    }

    public delegate void StateDelegate( SimpleState a_state );
    public StateDelegate OnStateExit { get; set; }

    protected virtual void Awake()
    {
    }

    void Update()
    {
        OnUpdate();
    }

    public void Enter()
    {
        m_transitioning = true;
        TransitionIn();
    }

    public void Exit()
    {
        m_transitioning = true;
        TransitionOut();
    }

    protected virtual void TransitionIn()
    {
        m_transitioning = false;
        OnEnter();
    }

    protected virtual void TransitionOut()
    {
        m_transitioning = false;
        OnExit();
    }

    protected virtual void OnEnter()
    {
    }

    /// <summary>
    /// An override that skips this base call never raises OnStateExit, so the machine never
    /// advances.
    /// </summary>
    protected virtual void OnExit()
    {
        if( OnStateExit != null )
        {
            OnStateExit( this );
        }
    }

    protected virtual void OnUpdate()
    {
    }
}
