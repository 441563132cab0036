/*
 * Runs one settings page of the pause menu: the pause menu buttons plus this page's controls, all
 * joined in one selectable group. Awake wires the controls and builds the group. When the parent
 * Menu starts showing, the page binds button events, pauses a playing level, unlocks the group,
 * tries to make it active and replays the current hover. When the Menu starts hiding, it unbinds
 * the hover handlers, resumes a paused level and disables the selector. The selector is a
 * highlight that tweens to each hovered control.
 */
using System;
using UnityEngine;


public class SettingsScreen : PauseMenuController
{
    /*************
	 * VARIABLES *
	 *************/
    [SerializeField] private PauseMenuManager.State.StateName m_stateName;
    [SerializeField] protected UISelectable[] m_controls;
    [SerializeField] private GameObject m_selector;

    private Action<UISelectable, bool> m_onPauseMenuItemSelected;
    private Action<UISelectable, bool> m_onControlSelected;
    private GoTween m_selectorTween;



    /************
	 * ACCESSOR *
	 ************/
    private Menu Menu { get { return ObjectUtils.GetParent<Menu>( transform ); } }
    public override UISelectableGroup SelectableGroup { get { return GetComponent<UISelectableGroup>(); } }
    public override Action<UISelectable, bool> OnControlItemSelected { get { return m_onControlSelected; } set { m_onControlSelected = value; } }
    public override Action<UISelectable, bool> OnPauseMenuItemSelected { get { return m_onPauseMenuItemSelected; } set { m_onPauseMenuItemSelected = value; } }



    /*****************
	 * INITIALISATON *
	 *****************/
    protected virtual void Awake()
    {
        var menu = Menu;
        menu.OnTransitionStart += OnTransitionStart;

        foreach ( var control in m_controls )
        {
            control.OnHoverEvent += OnControlSelected;
            // Cancel on any control sends hover back to the button that opens this page.
            control.CancelAction = ( s ) => OnControlCancel();
        }

        // Initialises the selectable group
        var group = SelectableGroup;
        if ( m_buttonSet != null )
        {
            // Buttons are added before controls, so the group lists the buttons first.
            foreach ( PauseMenuButton button in m_buttonSet.Buttons ) group.Add( button.Selectable );
        }

        // Add the controls here
        foreach ( var control in m_controls ) group.Add( control );
        group.OnFocus += OnSelectableGroupFocus;
        // Runs the lost-focus branch so the page starts with the selector disabled. That branch
        // never reads the null group.
        OnSelectableGroupFocus( null, false );

        if ( m_selector != null ) m_selector.transform.localPosition = m_controls[0].transform.localPosition;
    }



    /**************
	 * MAIN LOGIC *
	 **************/
    /*
	 * When the transition starts for our menu, bind our events and force the selction
	 */
    public virtual void OnTransitionStart( Menu a_menu, bool a_showing )
    {
        if ( a_showing )
        {
            SelectableGroup.ReclaimChildren();

            // Bind events
            if ( m_buttonSet != null )
            {
                foreach ( PauseMenuButton button in m_buttonSet.Buttons )
                {
                    // Handlers are assigned, not added, so repeated shows leave exactly one click
                    // handler and one cancel handler per button.
                    button.OnClick = m => OnMenuItemClicked( m );
                    button.OnCancel = m => OnMenuItemCanceled( m );

                    // This is paired with the removal in the hide branch, so each show adds one
                    // hover handler and each hide takes it away.
                    button.Selectable.OnHoverEvent += OnMenuItemSelected;
                }
            }

            // Trigger the pause state
            if ( Game.Instance.ActiveGameState is GameState_Level_Play )
            {
                Game.Instance.SetActiveGameState<GameState_Level_Pause>();
            }

            UISelection.UnlockGroup( SelectableGroup );
            UISelection.TrySetGroup( SelectableGroup, false );
            // Replays the group's current hover so OnMenuItemSelected runs for it as the page
            // opens.
            OnMenuItemSelected( SelectableGroup.Selection.HoveredObject, true );

        }
        else
        {
            // Unbind events
            if ( m_buttonSet != null )
            foreach ( PauseMenuButton button in m_buttonSet.Buttons )
            {
                button.Selectable.OnHoverEvent -= OnMenuItemSelected;
            }

            // Trigger the resume state
            if ( Game.Instance.ActiveGameState is GameState_Level_Pause )
            {
                Game.Instance.SetActiveGameState<GameState_Level_Play>();
            }

            // Disable the selector
            if ( m_selector != null ) m_selector.GetComponent<UIButton>().isEnabled = false;
        }
    }



    /*************
	 * EVENT BUS *
	 *************/
    private void OnMenuItemClicked( PauseMenuButton a_button )
    {
        // A button with no target returns the menu to the Pause state. A button that targets this
        // page passes a Right input to its own selectable. Any other target does nothing on click.
        if ( a_button.TargetStateName == PauseMenuManager.State.StateName.None )
        {
            OnMenuItemCanceled( a_button );
        }
        else if ( a_button.TargetStateName == m_stateName )
        {
            a_button.Selectable.OnInputButton( InputButton.Right );
        }
    }

    private void OnMenuItemCanceled( PauseMenuButton a_button )
    { 
        MenuManager.Instance.PauseMenuManager.SetState( PauseMenuManager.State.StateName.Pause );
    }

    private void OnMenuItemSelected( UISelectable a_selectable, bool a_selected )
    {
        PauseMenuButton it = a_selectable.GetComponent<PauseMenuButton>();
        if ( it == null ) Debug.LogError( "Button " + a_selectable.name + " doesn't have a SettingsScreenButton", a_selectable );

        // Hovering a button that targets another page switches the pause menu to that page at
        // once.
        if ( a_selected && it != null && it.TargetStateName != m_stateName && it.TargetStateName != PauseMenuManager.State.StateName.None )
        {
            MenuManager.Instance.PauseMenuManager.SetState( it.TargetStateName );
        }

        if ( m_onPauseMenuItemSelected != null ) m_onPauseMenuItemSelected( a_selectable, a_selected );

        // Disable the selector
        if ( m_selector != null )
        {
            if ( a_selected )
            {
                // Hovering a button takes the highlight away from the controls.
                m_selector.GetComponent<UIButton>().isEnabled = false;
            }
        }
    }

    private void OnControlSelected( UISelectable a_selectable, bool a_selected )
    {
        if ( m_onControlSelected != null ) m_onControlSelected( a_selectable, a_selected );

        if ( a_selected )
        {
            // Only hovering a control moves and enables the selector. Unhover leaves it where it
            // is.
            MoveSelector( a_selectable.transform.localPosition );

            if ( m_selector != null )
            {
                m_selector.GetComponent<UIButton>().isEnabled = true;
            }
        }
    }

    protected void OnControlCancel()
    {
        if ( m_buttonSet == null ) return;
        foreach ( PauseMenuButton button in m_buttonSet.Buttons )
        {
            // Hovers the first button whose target is this page. If no button matches, nothing is
            // hovered.
            if ( button.TargetStateName == m_stateName )
            {
                UISelection.TryHover( button.Selectable );
                break;
            }
        }
    }


    // Selector
    private void MoveSelector( Vector3 a_position )
    {
        if ( m_selector != null )
        {
            // Destroying the previous tween first stops two tweens from driving the selector's
            // position at the same time.
            if ( m_selectorTween != null ) m_selectorTween.destroy();
            var tween = new GoTweenConfig().localPosition( a_position ).setEaseType( GoEaseType.SineOut );
            m_selectorTween = Go.to( m_selector.transform, 0.3f, tween );
        }
    }
    private void OnSelectableGroupFocus( UISelectableGroup a_group, bool a_focus )
    {
        if ( m_selector != null )
        {
            if ( a_focus )
            {
                foreach ( var control in m_controls )
                {
                    // On gaining focus, the selector is enabled only if the hovered object is one
                    // of this page's controls. Otherwise it is left as it is.
                    if ( a_group.Selection.HoveredObject == control )
                    {
                        m_selector.GetComponent<UIButton>().isEnabled = true;
                        break;
                    }
                }
            }
            else m_selector.GetComponent<UIButton>().isEnabled = false;
        }
    }
}
