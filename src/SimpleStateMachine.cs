/*
 * Switches among serialized states one at a time, starting from Awake, which deactivates every
 * state object. SetActiveState picks the first state of type T1 as next. With no active state, it
 * enters that state immediately; otherwise it subscribes to OnStateExit, calls Exit, and in the
 * callback deactivates the old object and enters the new one.
 */
using UnityEngine;

public abstract class SimpleStateMachine<T> : MonoBehaviour where T : SimpleState
{
    [SerializeField]
    private T[] m_states = null;

    private T m_activeState;
    private T m_nextState;

    public T[] States
    {
        get
        {
            return m_states;
        }
    }

    public SimpleState ActiveState
    {
        get
        {
            return m_activeState;
        }
    }

    void Awake()
    {
        foreach( T state in m_states )
        {
            state.gameObject.SetActive( false );
        }
    }

    public void SetActiveState<T1>() where T1 : T
    {
        foreach( var state in m_states )
        {
            if( state is T1 )
            {
                m_nextState = state;
                break;
            }
        }

        if( m_activeState != null )
        {
            m_activeState.OnStateExit += OnActiveStateExited;
            m_activeState.Exit();
        }
        else
        {
            GoToNextState();
        }
    }

    void GoToNextState()
    {
        m_activeState = m_nextState;
        m_nextState = null;

        m_activeState.gameObject.SetActive( true );
        m_activeState.Enter();
    }

    private void OnActiveStateExited( SimpleState a_state )
    {
        // The handler is removed at once, so it fires only for the exit it was added for.
        a_state.OnStateExit -= OnActiveStateExited;

        a_state.gameObject.SetActive( false );

        if( m_nextState != null )
        {
            GoToNextState();
        }
    }
}
