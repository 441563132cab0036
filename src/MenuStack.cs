/*
 * Keeps an ordered stack of Menu objects, with the top as the last list element, and runs at most
 * one outgoing and one incoming Transition between the old and new top. Every Push or Pop variant
 * changes the list, first forces any unfinished transitions to finish, asks Menu.Transition for
 * the new pair, and finishes zero-length ones at once. Update then advances the outgoing
 * transition until it ends and only afterwards the incoming one. Finishing an outgoing transition
 * destroys menus created on demand that are no longer on the stack, and finishing an incoming one
 * can focus the new menu's selectable group.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class MenuStack : MonoBehaviour
{
    #region SerializedInEditor

    [SerializeField] private MenuManager.StackPriority m_priority;
    /// <summary>
    /// When true, a menu whose incoming transition ends normally gets its UISelectableGroup
    /// focused.
    /// </summary>
    [SerializeField] private bool m_autoFocus = false;

    #endregion

    private Transition m_transitionIn;
    private Transition m_transitionOut;
    /// <summary>
    /// Top of the stack is the last element; CurrentMenu reads it.
    /// </summary>
    private readonly List<Menu> m_stack = new List<Menu>();
    private readonly List<Menu> m_history = new List<Menu>();
    /// <summary>
    /// With the value 1, AddToHistory keeps only the most recently pushed menu.
    /// </summary>
    private int m_historyLength = 1;

    public List<Menu> Stack { get { return m_stack; } }
    public MenuManager.StackPriority Priority { get { return m_priority; } }

    public Transition TransitionIn { get { return m_transitionIn; } }
    public Transition TransitionOut { get { return m_transitionOut; } }

    /// <summary>
    /// True while either transition is still pending; both are nulled by their finish methods.
    /// </summary>
    public bool IsTransitioning { get { return m_transitionIn != null || m_transitionOut != null; } }

    public Menu LastMenu
    {
        get
        {
            if (m_history.Count > 0)
            {
                return m_history[ m_history.Count - 1 ];
            }
            return null;
        }
    }

    public void Update()
    {
        float delta = RealTime.deltaTime;
        // The incoming transition only advances once the outgoing one has finished and been
        // nulled, so a new menu's timer starts after the old menu has left.
        if (m_transitionOut != null)
        {
            if (m_transitionOut.Update(delta))
            {
                SetTransitionOutFinished(m_transitionOut.Menu);
            }
        }
        else if (m_transitionIn != null)
        {
            if (m_transitionIn.Update(delta))
            {
                SetTransitionInFinished(m_transitionIn.Menu, true);
            }
        }
    }

    private void SetTransitionInFinished(Menu a_to, bool allowFocus)
    {
        if ( a_to != null )
        {
            // Passes false here and true on outgoing transitions; Menu decides what each value
            // means.
            a_to.SetAnimatingFinished(false);
            // allowFocus is false when a new stack operation cuts this transition short, so focus
            // goes only to a menu that arrived normally.
            if (allowFocus && m_autoFocus)
            {
                this.Focus(a_to);
            }
        }
        m_transitionIn = null;
    }

    private void SetTransitionOutFinished(Menu a_from)
    {
        if ( a_from != null )
        {
            a_from.SetAnimatingFinished( true );
            // A menu pushed again before its exit finishes is still on the stack, so it is kept.
            if( a_from.InstantiatedOnDemand && m_stack.Contains( a_from ) == false )
            {
                Destroy( a_from.gameObject );
            }
        }
        m_transitionOut = null;
    }

    public Menu CurrentMenu()
    {
        return m_stack.Count == 0 ? null : m_stack[ m_stack.Count - 1 ];
    }

    public bool Pop()
    {
        if ( m_stack.Count > 0 )
        {
            Menu from = CurrentMenu();
            // The popped menu leaves the list before the transition ends, so
            // SetTransitionOutFinished can destroy it if it was created on demand.
            m_stack.RemoveAt( m_stack.Count - 1 );
            Menu to = CurrentMenu();
            
            Debug.Log("[MenuStack] Pop " + name + " from:" + (from != null ? from.name : "null") + " to: " + (to != null ? to.name : "null"));
            // Ends any transitions still running before Menu.Transition builds a new pair, so both
            // fields describe only the latest change.
            if ( m_transitionOut != null )
            {
                SetTransitionOutFinished( m_transitionOut.Menu );
            }

            if ( m_transitionIn != null )
            {
                SetTransitionInFinished( m_transitionIn.Menu, false );
            }

            Menu.Transition( from, to, out m_transitionOut, out m_transitionIn );
            // SetTransitionOutFinished nulls m_transitionOut, so when the outgoing part is absent
            // or zero-length the next check can end a zero-length incoming part in the same call;
            // otherwise Update finishes them in later frames.
            if ( m_transitionOut == null || m_transitionOut.Duration == 0.0f )
            {
                SetTransitionOutFinished( from );
            }
            if ( m_transitionOut == null && m_transitionIn.Duration == 0.0f )
            {
                SetTransitionInFinished( m_transitionIn.Menu, true );
            }
            
            return true;
        }
        return false;
    }

    public bool PopAll()
    {
        Debug.Log( "[MenuStack] PopAll " + name );
        // With null, PopTo empties the whole stack and transitions from the old top to nothing.
        return PopTo( null );
    }

    public bool PopAndPush( Menu push )
    {
        // A menu already on the stack is refused and the method returns false with nothing
        // changed.
        if ( m_stack.Contains( push ) == false )
        {
            Menu from = CurrentMenu();

            Debug.Log("[MenuStack] PopAndPush " + name + " from:" + (from != null ? from.name : "null") + " pushing: " + (push != null ? push.name : "null") );

            // On an empty stack nothing is removed and from is null, so this works like a plain
            // Push.
            if ( m_stack.Count > 0 )
            {
                m_stack.RemoveAt( m_stack.Count - 1 );
            }

            if ( m_transitionOut != null )
            {
                SetTransitionOutFinished( m_transitionOut.Menu );
            }

            if ( m_transitionIn != null )
            {
                SetTransitionInFinished( m_transitionIn.Menu, false );
            }

            Menu.Transition( from, push, out m_transitionOut, out m_transitionIn );

            // The pushed menu is added after Menu.Transition is called but before the outgoing
            // transition can end.
            m_stack.Add( push );
            AddToHistory( push );

            if( m_transitionOut == null || m_transitionOut.Duration == 0.0f )
            {
                SetTransitionOutFinished( from );
            }
            if( m_transitionOut == null && m_transitionIn.Duration == 0.0f )
            {
                SetTransitionInFinished( m_transitionIn.Menu, true );
            }
            return true;
        }
        return false;
    }

    public bool PopToAndPush( Menu popTo, Menu push )
    {
        if( m_stack.Count > 0 && m_stack.Contains( popTo ) && m_stack.Contains( push ) == false )
        {
            Menu from = CurrentMenu();
            
            Debug.Log("[MenuStack] PopToAndPush " + name + " from:" + (from != null ? from.name : "null") + " popTo:" + (popTo != null ? popTo.name : "null") + " push:" + (push != null ? push.name : "null") );
            
            // Everything above popTo is removed; the old top is spared from destruction here
            // because its exit is still to run. E.g. [A,B,C,D] with popTo B and push E removes D
            // and C, destroys C if created on demand, then gives [A,B,E].
            while( CurrentMenu() != popTo )
            {
                if ( m_stack[ m_stack.Count - 1 ].InstantiatedOnDemand && m_stack[ m_stack.Count - 1 ] != from )
                {
                    Destroy( m_stack[ m_stack.Count - 1 ].gameObject );
                }
                m_stack.RemoveAt( m_stack.Count - 1 );
            }

            if ( m_transitionOut != null )
            {
                SetTransitionOutFinished( m_transitionOut.Menu );
            }

            if ( m_transitionIn != null )
            {
                SetTransitionInFinished( m_transitionIn.Menu, false );
            }

            Menu.Transition( from, push, out m_transitionOut, out m_transitionIn );

            m_stack.Add( push );
            AddToHistory( push );

            if( m_transitionOut == null || m_transitionOut.Duration == 0.0f )
            {
                SetTransitionOutFinished( from );
            }
            if( m_transitionOut == null && m_transitionIn.Duration == 0.0f )
            {
                SetTransitionInFinished( m_transitionIn.Menu, true );
            }
            
            return true;
        }
        return false;
    }

    public bool PopTo( Menu menu )
    {
        if( m_stack.Count > 0 && ( m_stack.Contains( menu ) || menu == null ) )
        {
            // When menu is already on top, nothing is popped and true is still returned.
            if( CurrentMenu() != menu ) // We have got more than one menu to pop, so Pop would not work
            {
                Menu from = CurrentMenu();
                // The old top is removed here instead of in the loop, so only its transition-out
                // decides whether it is destroyed. E.g. [A,B,C,D] with PopTo(B): D is removed, the
                // loop removes C, and the transition runs from D to B.
                m_stack.RemoveAt( m_stack.Count - 1 );
                Menu to = CurrentMenu();

                Debug.Log("[MenuStack] PopTo " + name + " from:" + (from != null ? from.name : "null") + " to:" + (menu != null ? menu.name : "null") );

                // With menu null the loop runs until the stack is empty and to becomes null.
                while( to != menu )
                {
                    Menu popped = m_stack[ m_stack.Count - 1 ];
                    Debug.Log( "[MenuStack] PopTo " + ( popped == null ? "null" : popped.name ) );

                    if( popped.InstantiatedOnDemand )
                    {
                        Destroy( popped.gameObject );
                    }

                    m_stack.RemoveAt(m_stack.Count - 1);
                    to = CurrentMenu();
                }

                if ( m_transitionOut != null )
                {
                    SetTransitionOutFinished( m_transitionOut.Menu );
                }

                if ( m_transitionIn != null )
                {
                    SetTransitionInFinished( m_transitionIn.Menu, false );
                }

                Menu.Transition( from, to, out m_transitionOut, out m_transitionIn );

                if( m_transitionOut == null || m_transitionOut.Duration == 0.0f )
                {
                    SetTransitionOutFinished( from );
                }
                if( m_transitionOut == null && m_transitionIn.Duration == 0.0f )
                {
                    SetTransitionInFinished( m_transitionIn.Menu, true );
                }
            }
            return true;
        }
        return false;
    }

    public bool Push( Menu menu )
    {
        Menu from = CurrentMenu();
        // Pushing the menu that is already on top returns false; a menu lower in the stack can
        // still be pushed again, giving a second entry.
        if( menu != from )
        {
            Debug.Log("[MenuStack] Push " + name + " menu:" + (menu != null ? menu.name : "null") );

            if ( m_transitionOut != null )
            {
                SetTransitionOutFinished( m_transitionOut.Menu );
            }

            if ( m_transitionIn != null )
            {
                SetTransitionInFinished( m_transitionIn.Menu, false );
            }

            Menu.Transition( from, menu, out m_transitionOut, out m_transitionIn );

            // from stays in m_stack, so finishing its outgoing transition below does not destroy
            // it.
            m_stack.Add( menu );
            AddToHistory( menu );

            if( m_transitionOut == null || m_transitionOut.Duration == 0.0f )
            {
                SetTransitionOutFinished( from );
            }
            if( m_transitionOut == null && m_transitionIn.Duration == 0.0f )
            {
                SetTransitionInFinished( m_transitionIn.Menu, true );
            }
            return true;
        }
        return false;
    }

    public bool StackContains(Menu menu)
    {
        return m_stack.Contains(menu);
    }

    public void Inject(Menu menu, int index)
    {
        Debug.Log("[MenuStack] Inject " + name + " menu:" + (menu != null ? menu.name : "null") + " to " + index);
        // The index is clamped to the list bounds: with 3 entries, index 10 inserts on top at 3
        // and index -2 inserts at the bottom. No transition runs, even when the menu becomes the
        // new top.
        m_stack.Insert(Mathf.Clamp(index, 0, m_stack.Count), menu);
    }

    public bool Remove( Menu a_menu )
    {
        // Removing the top menu goes through Pop so its transitions run.
        if ( CurrentMenu() == a_menu )
        {
            return Pop();
        }

        // Searches from the top down and removes only the highest match, without a transition and
        // without destroying it.
        for (int i = m_stack.Count - 1; i >= 0; --i)
        {
            Menu menu = m_stack[i];
            if ( menu == a_menu )
            {
                m_stack.RemoveAt( i );
                return true;
            }
        }

        return false;
    }

    private void AddToHistory(Menu a_menu)
    {
        // The oldest entry is dropped once the count passes m_historyLength; entries are added
        // only by push operations, never by pops.
        m_history.Add( a_menu );

        if (m_history.Count > m_historyLength)
        {
            m_history.RemoveAt( 0 );
        }
    }

    public void Focus(Menu a_menu)
    {
        UISelectableGroup group = a_menu.GetComponent<UISelectableGroup>();
        if (group != null)
        {
            // The group is unlocked first so TrySetGroup can switch to it, and it is locked again
            // only if the switch succeeded.
            UISelection.UnlockGroup(group);
            if (UISelection.TrySetGroup(group, false))
            {
                UISelection.LockGroup( group, null );
            }
        }
    }

    /// <summary>
    /// Timer for one side of a menu change; Duration is set by Menu.Transition after construction,
    /// and the Menu field may be null.
    /// </summary>
    public class Transition
    {
        public Menu Menu;
        public float Duration;
        private float m_timer;

        public Transition( Menu a_menu )
        {
            Menu = a_menu;
        }

        public float Timer { get { return m_timer; } }

        public bool Update(float a_delta)
        {
            if ( m_timer < Duration )
            {
                m_timer += a_delta;
            }
            // Time builds up until it reaches Duration; e.g. Duration 0.5 with steps of 0.2 gives
            // 0.2, 0.4 and then 0.6, so this returns true on the third call and keeps returning
            // true after that.
            return m_timer >= Duration;
        }
    }
}
