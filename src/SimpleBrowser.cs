/*
 * Lays out the active children of a content transform in one row or column at a fixed step, and
 * tweens that content so a window of m_numDisplayItems items stays in view. Reposition rebuilds
 * the child list, places each child, centres the content and then calls ScrollToItem. ScrollToItem
 * clamps an index and, when the list is longer than the window, slides the window [m_lowerBound,
 * m_upperBound] by one slot and tweens the content. Scroll-wheel, navigate, select and hover
 * callbacks from the group and from each child all end in ScrollToItem or in recording
 * m_currentIndex, so Reposition must have run to build m_children first.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UISelectableGroup))]
public class SimpleBrowser : MonoBehaviour
{
    /// <summary>
    /// Horizontal lays items out along +x (rightwards), Vertical along -y (downwards).
    /// </summary>
    private enum Direction
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Sorting only reorders m_children after they are collected, so it changes both the slot each
    /// child gets and the index used for it.
    /// </summary>
    private enum Sorting
    {
        None,
        Alphabetic
    }

    [SerializeField]
    private Direction m_direction = Direction.Horizontal;

    [SerializeField]
    private Sorting m_sorting = Sorting.None;

    /// <summary>
    /// Size plus padding is the step between neighbours: size 100 and padding 10 place items 110
    /// units apart.
    /// </summary>
    [SerializeField]
    private float m_itemSize = 0;

    [SerializeField]
    private float m_itemPadding = 0;

    /// <summary>
    /// Scrolling is enabled only when there are more active children than this.
    /// </summary>
    [SerializeField]
    private int m_numDisplayItems = 4;

    /// <summary>
    /// Duration in seconds of each scroll tween.
    /// </summary>
    [SerializeField]
    private float m_scrollSpeed = 0.3f;

    [SerializeField]
    private Transform m_contentTransform = null;

    /// <summary>
    /// Active children in layout order; a child's list index is its slot and is the index every
    /// other method uses.
    /// </summary>
    protected List<Transform> m_children;

    private int m_currentIndex;

    private UISelectableGroup m_selectableGroup;

    /// <summary>
    /// The running tween is destroyed before a new one starts, so two tweens never drive
    /// localPosition at once.
    /// </summary>
    private GoTween m_tween;

    /// <summary>
    /// m_lowerBound and m_upperBound are inclusive window indices. They always move together, so
    /// they stay m_numDisplayItems - 1 apart, e.g. 0..3 for a window of 4.
    /// </summary>
    private int m_lowerBound;

    private int m_upperBound;

    public Transform ContentTransform
    {
        get
        {
            return m_contentTransform;
        }
    }

    bool CanScroll
    {
        get
        {
            return m_children.Count > m_numDisplayItems;
        }
    }

    void Awake()
    {
        m_selectableGroup = GetComponent<UISelectableGroup>();
        // Scroll-wheel input on the group is routed to HandleOnScrolled.
        m_selectableGroup.ScrollAction = HandleOnScrolled;

        m_lowerBound = 0;
        m_upperBound = m_numDisplayItems - 1;
    }


    void OnEnable()
    {
    }

    protected void HandleOnScrolled( UISelectable a_selectable, float a_delta )
    {
        // A negative delta asks for the item one past the window and a positive delta for the one
        // before it. At either end of the list the clamp in ScrollToItem keeps the index inside
        // the window, so nothing moves.
        if( a_delta < 0.0f )
        {
            ScrollToItem( m_upperBound + 1 );
        }
        else if( a_delta > 0.0f )
        {
            ScrollToItem( m_lowerBound - 1 );
        }
    }

    protected void HandleOnNavigate( InputButton a_inputButton )
    {
        // Horizontal lists react only to Left/Right and vertical lists only to Up/Down; -1 steps
        // toward the first item.
        if( m_direction == Direction.Horizontal )
        {
            switch( a_inputButton )
            {
                case InputButton.Left:
                    Scroll( -1 );
                    break;
                case InputButton.Right:
                    Scroll( 1 );
                    break;
            }
        }
        else if( m_direction == Direction.Vertical )
        {
            switch( a_inputButton )
            {
                case InputButton.Up:
                    Scroll( -1 );
                    break;
                case InputButton.Down:
                    Scroll( 1 );
                    break;
            }
        }
    }

    /// <summary>
    /// Steps from m_currentIndex and clamps the result: with 6 children, index 5 and delta +1 gives
    /// 6, clamped to 5. Does nothing when the list fits the window.
    /// </summary>
    void Scroll( int a_delta )
    {
        if( CanScroll )
        {
            int current = m_currentIndex;
            int val = current;
            val += a_delta;
            val = Mathf.Clamp( val, 0, m_children.Count - 1 );

            ScrollToItem( val );
        }
    }

    /// <summary>
    /// Rebuilds the list in hierarchy order. Only children whose own active flag is set are
    /// included, and each one is set up before it is added.
    /// </summary>
    void UpdateChildren()
    {
        m_children = new List<Transform>();

        int numChildren = ContentTransform.childCount;
        for( int i = 0; i < numChildren; ++i )
        {
            Transform child = ContentTransform.GetChild( i );

            if( child.gameObject.activeSelf )
            {
                SetupChild( child );
                m_children.Add( child );
            }
        }

        if( m_sorting != Sorting.None )
        {
            if( m_sorting == Sorting.Alphabetic )
            {
                // Orders children by GameObject name using string.Compare.
                m_children.Sort( ( a, b ) => string.Compare( a.name, b.name ) );
            }
        }
    }

    /// <summary>
    /// Removing each handler before adding it leaves exactly one subscription, however often
    /// Reposition runs. Subclasses can extend this setup.
    /// </summary>
    protected virtual void SetupChild( Transform a_child )
    {
        UISelectable selectable = a_child.GetComponent<UISelectable>();
        if( selectable != null )
        {
            selectable.OnSelectEvent -= HandleOnSelected;
            selectable.OnSelectEvent += HandleOnSelected;
            selectable.OnNavigateEvent -= HandleOnNavigate;
            selectable.OnNavigateEvent += HandleOnNavigate;
            selectable.ScrollAction = HandleOnScrolled;
        }
    }

    /// <summary>
    /// Finds the selected child's index. For non-controller devices it records the index and
    /// scrolls to it; for controllers the hover path does the scrolling instead.
    /// </summary>
    void HandleOnSelected( UISelectable a_selectable )
    {
        for( int i = 0; i < m_children.Count; ++i )
        {
            UISelectable childSelectable = m_children[i].GetComponent<UISelectable>();
            if( childSelectable == a_selectable )
            {
                if( Fentera.InputManager.ActiveDeviceClass != InControl.InputDeviceClass.Controller )
                {
                    m_currentIndex = i;
                    ScrollToItem( m_currentIndex );
                }
                break;
            }
        }
    }

    /// <summary>
    /// Matches the hovered group against each child's group. A controller hover scrolls to that
    /// child, while other devices only record its index.
    /// </summary>
    protected void HandleOnChildHover( UISelectableGroup a_group, UISelectable a_child, bool a_hovered )
    {
        for( var i = 0; i < m_children.Count; ++i )
        {
            var childGroup = GetChildSelectableGroup( m_children[i] );
            if( childGroup == a_group )
            {
                if( a_hovered )
                {
                    if( Fentera.InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller )
                    {
                        ScrollToItem( i );
                    }
                    else
                    {
                        m_currentIndex = i;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Subclasses override this to map a child to the group that HandleOnChildHover compares
    /// against.
    /// </summary>
    protected virtual UISelectableGroup GetChildSelectableGroup( Transform a_child )
    {
        return null;
    }

    /// <summary>
    /// ContextMenu lets Reposition be run from the inspector.
    /// </summary>
    [ContextMenu( "Reposition" )]
    public void Reposition()
    {
        UpdateChildren();

        for( int i = 0; i < m_children.Count; ++i )
        {
            var childPos = Vector3.zero;

            if( m_direction == Direction.Horizontal )
            {
                // With a step of 110, item 3 goes to x = 330, or y = -330 when vertical.
                childPos.x = ( m_itemSize + m_itemPadding ) * i;
            }
            else if( m_direction == Direction.Vertical )
            {
                childPos.y = -( m_itemSize + m_itemPadding ) * i;
            }

            m_children[i].transform.localPosition = childPos;
        }

        // Move the content to the centre
        var contentPos = ContentTransform.localPosition;
        // When everything fits, the whole row is centred: 3 items with a step of 110 put the
        // content at x = -110, so the middle item sits at 0.
        if( !CanScroll )
        {
            var displayCount = Mathf.Min( m_numDisplayItems, m_children.Count );
            if( m_direction == Direction.Horizontal )
            {
                contentPos.x = -( m_itemSize + m_itemPadding ) * ( displayCount - 1 ) * 0.5f;
            }
            else if( m_direction == Direction.Vertical )
            {
                contentPos.y = ( m_itemSize + m_itemPadding ) * ( displayCount - 1 ) * 0.5f;
            }
        }
        else
        {
            // Centre the current item
            var halfWay = m_lowerBound + ( m_numDisplayItems / 2 );

            // halfWay uses integer division: lower bound 2 and window 4 give 4, so x = -440 and
            // item 4 sits at the origin. With an even window, the item just past the middle is the
            // one centred.
            if( m_direction == Direction.Horizontal )
            {
                contentPos.x = -( halfWay ) * ( m_itemSize + m_itemPadding );
            }
            else if( m_direction == Direction.Vertical )
            {
                contentPos.y = ( halfWay ) * ( m_itemSize + m_itemPadding );
            }
        }

        ContentTransform.localPosition = contentPos;

        // Re-applies the current index against the rebuilt list.
        ScrollToItem( m_currentIndex );
    }

    public void ScrollToItem( int a_index )
    {
        a_index = Mathf.Clamp( a_index, 0, m_children.Count - 1 );

        if( CanScroll )
        {
            bool change = false;
            // The window moves only one slot per call, however far the index is: window 2..5 with
            // index 6 becomes 3..6.
            if( a_index < m_lowerBound )
            {
                change = true;
                m_upperBound -= 1;
                m_lowerBound -= 1;
            }
            else if( a_index > m_upperBound )
            {
                change = true;
                m_upperBound += 1;
                m_lowerBound += 1;
            }

            if( change )
            {
                // Uses the same centring formula as Reposition, so a tween ends where Reposition
                // would place the content.
                var halfWay = m_lowerBound + ( m_numDisplayItems / 2 );

                if( m_tween != null )
                {
                    m_tween.destroy();
                }

                var pos = ContentTransform.localPosition;
                if( m_direction == Direction.Horizontal )
                {
                    pos.x = -( halfWay ) * ( m_itemSize + m_itemPadding );
                }
                else if( m_direction == Direction.Vertical )
                {
                    pos.y = ( halfWay ) * ( m_itemSize + m_itemPadding );
                }

                m_tween = Go.to( ContentTransform, m_scrollSpeed, new GoTweenConfig().localPosition( pos, false ) );
            }
        }

        // m_currentIndex is updated even when the list cannot scroll.
        m_currentIndex = a_index;
    }
}
