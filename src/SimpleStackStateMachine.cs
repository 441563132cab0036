using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// simple state machine with a navigation stack
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class SimpleStackStateMachine<T> : MonoBehaviour where T : SimpleState
{
    [SerializeField]
    private T[] m_states = null;

    private T m_activeState;
    private T m_nextState;
    private Stack<T> m_stack = new Stack<T>();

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

    /// <summary>
    /// Every state starts inactive. Only the state being entered is switched on, in GoToNextState.
    /// </summary>
    void Awake()
    {
        foreach( T state in m_states )
        {
            state.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Pushes state onto the stack
    /// </summary>
    public void Push<T1>() where T1 : T
    {
        // T1 must match an entry in m_states. GetState returns null when none does.
        var state = GetState<T1>();
        m_nextState = state;

        // only push if the state doesn't match the previous state pushed to the stack
        if( m_stack.Count == 0 || m_stack.Peek() != state )
        {
            m_stack.Push( state );
            UpdateState();
        }
    }

    /// <summary>
    /// Pops the top state from the stack
    /// </summary>
    public void Pop()
    {
        // Needs at least two entries. Popping an empty stack throws, and so does UpdateState's
        // Peek when the stack ends up empty.
        m_stack.Pop();
        UpdateState();
    }

    /// <summary>
    /// pops until we are at the specified state using it as if it was a back button
    /// </summary>
    public void PopTo<T1>() where T1 : T
    {
        //If the stack does not contains this state, we should just leave this function, because it will never reach the given state
        if( !m_stack.Any( s => s is T1 ) )
        {
            return;
        }

        // Stops at the topmost T1 state. The guard above ensures one exists, so the stack never
        // empties here.
        while( m_stack.Count > 0 )
        {
            var stateType = m_stack.Peek();

            if( stateType is T1 )
            {
                break;
            }

            m_stack.Pop();
        }

        // Runs even when T1 was already on top, so the active state exits and enters again.
        UpdateState();
    }

    /// <summary>
    /// The first match in m_states order wins.
    /// </summary>
    T GetState<T1>() where T1 : T
    {
        foreach( var state in m_states )
        {
            if( state is T1 )
            {
                return state;
            }
        }

        return null;
    }

    /// <summary>
    /// With a state active, the next one is entered only from its OnStateExit callback. With none
    /// active, it is entered at once.
    /// </summary>
    void UpdateState()
    {
        // This overwrites any pending target, so calls made during one exit enter only the latest
        // top.
        m_nextState = m_stack.Peek();

        if( m_activeState != null )
        {
            // Subscribe before Exit, because the base TransitionOut raises OnStateExit inside Exit
            // itself. A later subscription would miss it.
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
        // Clearing the pending state stops a repeated exit callback from entering it again.
        m_activeState = m_nextState;
        m_nextState = null;

        // The GameObject is activated before Enter so its Update runs from the first frame.
        m_activeState.gameObject.SetActive( true );
        m_activeState.Enter();
    }

    private void OnActiveStateExited( SimpleState a_state )
    {
        // Each UpdateState subscribes again, so unsubscribing keeps it to one transition per exit.
        a_state.OnStateExit -= OnActiveStateExited;

        a_state.gameObject.SetActive( false );

        if( m_nextState != null )
        {
            GoToNextState();
        }
    }
}
