/*
 * Turns a Unity component into a UI element that can be hovered, selected, cancelled and moved
 * between with directional input. Most calls are first handed to `selectableProxy` when one is
 * set; otherwise the component raises its own delegates and actions. Directional moves follow the
 * four neighbour links, skip neighbours that are not selectable, and fall back to the group when
 * there is no neighbour. Context text is read from this component or, if it has none, from its
 * group. `OnPress` sets a pressed flag, and `Update` turns a held press into repeated hold actions
 * followed by one release action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member has a default body, so an implementer overrides only what it needs. By default the
/// category is Main, the methods do nothing, and the bool methods return false, meaning the input
/// was not handled.
/// </summary>
public interface IUISelectionObject
{
	SelectionCategory SelectionCategory { get { return SelectionCategory.Main; } }

	void OnInput(string a_input) { }
	
	void Hover(bool a_isOver) { }
	
	void Select(bool a_selected) { }
	
	bool OnInputButton(InputButton a_inputButton) { return false; }

	bool Navigate(InputButton a_inputButton) { return false; }
}

/// <summary>
/// The public members below replace the interface defaults. Note that the `SelectionCategory` here
/// defaults to Menu from the serialized field, not Main.
/// </summary>
public class UISelectable : MonoBehaviour, IUISelectionObject 
{

	public delegate void GroupDegelate( UISelectableGroup a_group );
	public delegate void OnInputHandler( KeyCode a_keyCode );
	public delegate void HoverDelegate(UISelectable a_selectable, bool a_isOver);
	public delegate void EnableDelegate(UISelectable a_selectable, bool a_isEnabled);
	public delegate void ChangeSelectionDelegate(UISelectable a_from, UISelectable a_to);
	public delegate void SelectableDelegate(UISelectable a_selectable);
	public delegate void InputButtonDelegate(InputButton a_inputButton);
	public delegate bool ConditionDelegate(UISelectable a_selectable);

	/// <summary>
	/// When set, `Group`, `CanMoveFrom`, `CanSelect`, `HasSelectAction`, `HasCancelAction`,
	/// `Select`, `Cancel`, `Navigate`, `OnInputButton` and `ProcessInput` all read from or call the
	/// proxy instead of this object.
	/// </summary>
	public UISelectable selectableProxy;

	/// <summary>
	/// `GetTargetSelectable` follows this link until it reaches a selectable without one.
	/// `Hover(true)` redirects here, and the `IsEnabled` setter copies its enabled flag onto this
	/// target.
	/// </summary>
	public UISelectable sendToSelectable;

	/// <summary>
	/// While the `MotionController` has a target, `IsSelectable` returns false unless this is true.
	/// </summary>
	[SerializeField]
	private bool m_selectableInMotion = false;
	private MotionController m_motionController = null;

	[SerializeField]
	private bool m_clickableInMotion = false;

	[SerializeField]
	private bool m_disableOnConsole = false;

    /// <summary>
    /// Used as the key for `UISelectionManager.GetSelection`, so it decides which selection
    /// `IsValid` reads.
    /// </summary>
    [SerializeField]
    private SelectionCategory m_selectionCategory = SelectionCategory.Menu;

	private UISelectableGroup m_group;

	/// <summary>
	/// Cached in `Awake`. `Update` drops a press as soon as this collider is disabled.
	/// </summary>
	private Collider m_collider = null;

	/// <summary>
	/// If a neighbour is null, `Navigate` passes that direction to the group instead. `CanMoveFrom`
	/// is true when any one of the four is set.
	/// </summary>
	public UISelectable selectOnUp;
	public UISelectable selectOnDown;
	public UISelectable selectOnLeft;
	public UISelectable selectOnRight;

	//Holds delegates for any functions subscribed to this input event
	public InputButtonDelegate OnInputButtonEvent;

	/// <summary>
	/// Raised only after `Navigate` reports the input as handled, including when it was handled by
	/// the proxy.
	/// </summary>
	public InputButtonDelegate OnNavigateEvent;

	//Holds the key used to identify this gamepad input
	public string bindingKey = null;

	public EnableDelegate OnEnableEvent;

	public HoverDelegate OnHoverEvent;

	public SelectableDelegate OnDestroyEvent;

	public GroupDegelate OnGroupChanged;

	public ChangeSelectionDelegate OnChangeSelection;

	/// <summary>
	/// This single condition is read only by `CanSelect`. `IsSelectable` uses
	/// `SelectableConditions` instead.
	/// </summary>
	public ConditionDelegate CanSelectCondition;

	public Action<UISelectable> SelectAction;

	public Action<UISelectable> CancelAction;

	public Action<UISelectable, float> ScrollAction;

	/// <summary>
	/// Fired from `Update` once the press lasts longer than `m_pressHoldInitDelay`, then again
	/// every `m_pressHoldDelay` seconds.
	/// </summary>
	public Action<UISelectable> PressHoldAction;

	public Action<UISelectable> HoldReleaseAction;

	[SerializeField]
	[HideInInspector]
	private VariableString m_selectContextText = new VariableString();

	[SerializeField]
	[HideInInspector]
	private VariableString m_titleContextText = new VariableString();

	[SerializeField]
	[HideInInspector]
	private VariableString m_cancelContextText = new VariableString();

	/// <summary>
	/// When true, the library, title text and cancel text fall back to the group's when this object
	/// has none. Select text falls back to the group whatever this flag says.
	/// </summary>
	[SerializeField]
	private bool m_inheritText = true;

	[SerializeField]
	private float m_pressHoldInitDelay = 0.5f;

	[SerializeField]
	private float m_pressHoldDelay = 0.25f;

	/// <summary>
	/// Never null, because the setter swaps a null value for an empty array.
	/// </summary>
	private object[] m_titleContextParams = new object[]{};

	private List<ConditionDelegate> m_selectableConditions = new List<ConditionDelegate>();
	public List<ConditionDelegate> SelectableConditions
	{
		get { return m_selectableConditions; }
	}

	public SelectableDelegate OnSelectEvent;

	public SelectableDelegate OnDeselectEvent;

	public SelectableDelegate OnCancelEvent;

	public bool SelectableInMotion
	{
		get { return m_selectableInMotion;}
		set { m_selectableInMotion = value; }
	}

	public bool ClickableInMotion
	{
		get { return m_clickableInMotion; }
		set { m_clickableInMotion = value; }
	}

	[SerializeField]
	private bool m_ignoreControllerNav = false;

	[SerializeField]
	private bool m_ignoreCollider = false;
	public bool IgnoreControllerNav
	{
		get { return m_ignoreControllerNav; }
		set { m_ignoreControllerNav = value; }
	}

	/// <summary>
	/// Allows this UISelectable to ignore it's collider so that it can be NavOnly
	/// </summary>
	public bool IgnoreCollider
	{
		get { return m_ignoreCollider; }
	}

	private StringLibrary m_contextStringLibrary = null;
    public StringLibrary ContextStringLibrary
	{
		// This object's own library wins. Otherwise the group's library is used only while
		// inheriting, and null is returned if there is no group.
		get { 
			if( m_contextStringLibrary != null )
			{
				return m_contextStringLibrary;
			}
			else if( m_inheritText == true )
			{
				if( Group != null )
				{
					return Group.ContextStringLibrary;
				}
			}
			return null;
		}
		set { m_contextStringLibrary = value; }
	}

    public UISelection Selection
    {
        // Looked up again on every access, so changing `SelectionCategory` takes effect right
        // away.
        get { return UISelectionManager.GetSelection(m_selectionCategory); }
    }

	public UISelectableGroup Group 
	{
		get 
        {
			// Recursive, so a chain of proxies resolves to the last proxy's group.
			if(selectableProxy != null)
			{
				return selectableProxy.Group;
			}

			return m_group; 
		}
        set 
		{
			// Compares against this object's own field, not the proxied value. `OnGroupChanged`
			// fires only when the stored reference actually changes.
			UISelectableGroup prevGroup = m_group;

			m_group = value; 

			if(prevGroup != m_group && OnGroupChanged != null)
			{
				OnGroupChanged(m_group);
			}
		}
	}

    public SelectionCategory SelectionCategory
    {
        get { return m_selectionCategory; }
        set { m_selectionCategory = value; }
    }

    public bool IsSelectable
	{
		get 
		{ 
			// The checks run in this order: enabled, own conditions, the group's child conditions,
			// motion. The first false stops the rest, so later conditions are not evaluated.
			if(IsEnabled == false)
			{
				return false;
			}
			for(int i = 0; i < SelectableConditions.Count; ++i)
			{
				if(SelectableConditions[i](this) == false)
				{
					return false;
				}
			}
			if(Group != null)
			{
				List<ConditionDelegate> groupConditions = Group.ChildSelectableConditions;
				for(int i = 0; i < groupConditions.Count; ++i)
				{
					if(groupConditions[i](this) == false)
					{
						return false;
					}
				}
			}
			if(IsInMotion == true && m_selectableInMotion == false)
			{
				return false;
			}
			return true; 
		}
		set 
		{
			// Only enables or disables the component. Setting true does not make `IsSelectable`
			// true if a condition or motion still blocks it.
			this.IsEnabled = value;
		}
	}

	public bool IsEnabled
	{
		get 
		{
			//We must also check if the game object is active because if it is not, then the updates
			//to OnTriggerEnter/OnTriggerExit will be incorrect
			if(gameObject.activeInHierarchy == false)
			{
				return false;
			}

			return this.enabled; 
		}
		set 
		{
			// On an active object, changing `enabled` makes Unity call `OnEnable` or `OnDisable`,
			// which also raise `OnEnableEvent`. Subscribers can therefore see the event more than
			// once for one change.
			this.enabled = value;

			if(sendToSelectable != null)
			{
				sendToSelectable.enabled = value;
			}

			if(OnEnableEvent != null)
			{
				// Passes `IsEnabled`, not `value`, so an inactive GameObject reports false even
				// after setting true.
				OnEnableEvent(this, IsEnabled);
			}
		}
	}

	public bool IsInMotion
	{
		// False when there was no `MotionController` on the object at `Awake`.
		get { return m_motionController != null && m_motionController.HasTarget; }
	}

    #region Accessors

    public IStringLibraryReader SelectContextText
    {
        get
        {
            // Unlike title and cancel text, this returns null when neither this object nor a group
            // supplies text.
            if (m_selectContextText != null && m_selectContextText.HasKey)
            {
                return m_selectContextText;
            }
            else if( Group != null )
            {
                return Group.SelectContextText;
            }

            return null;
        }
        set
        {
            // Copies the key, then replaces the pair containers with the value's own only when the
            // value is a `VariableString`. For any other reader type the containers are left
            // empty.
            m_selectContextText.SetKey(value, null);
            m_selectContextText.PairContainers.Clear();
            VariableString variableString = value as VariableString;
            if (variableString != null)
            {
                m_selectContextText.PairContainers.AddRange(variableString.PairContainers);
            }
        }
    }

	public IStringLibraryReader TitleContextText
	{
        get
        {
            // Falls back to the group only when inheriting and this object has no key. Otherwise
            // this object's field is returned, even when it has no key.
            if (m_inheritText == true)
            {
                if (m_titleContextText == null || m_titleContextText.HasKey == false)
                {
                    if (Group != null)
                    {
                        return Group.TitleContextText;
                    }
                }
            }
            return m_titleContextText;
        }
        set
        {
            m_titleContextText.SetKey(value, null);
            m_titleContextText.PairContainers.Clear();
            VariableString variableString = value as VariableString;
            if (variableString != null)
            {
                m_titleContextText.PairContainers.AddRange(variableString.PairContainers);
            }
        }
	}
    public object[] TitleContextParams
    {
        get
        {
            // Uses the same test as `TitleContextText`, so the title text and its params always
            // come from the same source.
            if (m_inheritText == true)
            {
                if (m_titleContextText == null || m_titleContextText.HasKey == false)
                {
                    if (Group != null)
                    {
                        return Group.TitleContextParams;
                    }
                }
            }
            return m_titleContextParams;
        }
        set 
        {
            if (value != null)
            {
                m_titleContextParams = value;
            }
            else
            {
                m_titleContextParams = new object[]{};
            }
        }
    }

    public IStringLibraryReader CancelContextText
    {
        get
        {
            if (m_inheritText == true)
            {
                if (m_cancelContextText == null || m_cancelContextText.HasKey == false)
                {
                    if (Group != null)
                    {
                        return Group.CancelContextText;
                    }
                }
            }
            return m_cancelContextText;
        }
        set
        {
            m_cancelContextText.SetKey(value, null);
            m_cancelContextText.PairContainers.Clear();
            VariableString variableString = value as VariableString;
            if (variableString != null)
            {
                m_cancelContextText.PairContainers.AddRange(variableString.PairContainers);
            }
        }
    }

    public bool InheritText
    {
        set { m_inheritText = value; }
    }

	public bool CanMoveFrom
	{
		get 
		{ 
			if(selectableProxy != null)
			{
				return selectableProxy.CanMoveFrom;
			}

			// Only the links are checked, not whether the neighbours are currently selectable.
			return (
				selectOnUp != null || 
				selectOnDown != null || 
				selectOnLeft != null || 
				selectOnRight != null
				); 
		}
	}

	public bool IsValid
	{
		get { return Selection.IsValid; }
	}

    /// <summary>
    /// True if this can select, false if this cannot select or if there is a condition which prevents this from being selected
    /// </summary>
    public bool CanSelect
    {
        get 
        {
			if(selectableProxy != null)
			{
				return selectableProxy.CanSelect;
			}

            // With no condition assigned, this is always true.
            if(CanSelectCondition != null && CanSelectCondition(this) == false) 
            {
                return false;
            }
            return true; 
        }
    }

	/// <summary>
	/// True if this objects select action has been assigned and is not null
	/// </summary>
	public bool HasSelectAction
	{
		get 
		{ 
			if(selectableProxy != null)
			{
				return selectableProxy.HasSelectAction;
			}

			return SelectAction != null;
		}
	}
	
	/// <summary>
	/// True if this object should trigger the cancel action and has a valid cancel action made available.
	/// </summary>
	public bool HasCancelAction
	{
		get 
		{ 
			if(selectableProxy != null)
			{
				return selectableProxy.HasCancelAction;
			}

			return CancelAction != null;
		}
	}

	/// <summary>
	/// True if this UISelectable is used as the fallthorugh selectable for its group.
	/// </summary>
	public bool IsFallthrough
	{
		get 
		{ 
			if(Group == null)
			{
				return false;
			}

			// With a proxy set, `Group` is the proxy's group, so this compares against that
			// group's fallthrough.
			return Group.FallthroughSelectable == this;
		}
	}

	#endregion

	void Awake()
	{
		// Looked up once, so a `Collider` or `MotionController` added later is not seen.
		m_collider = GetComponent<Collider>();
		m_motionController = GetComponent<MotionController>();
	}

    /// <summary>
    /// Performing processing on the Console. 
    /// </summary>
    void Start()
    {
		if(m_disableOnConsole == true)
		{
		}
    }

    
    /// <summary>
    /// Handle processing when this becomes active
    /// </summary>
    void OnEnable()
    {
		if(OnEnableEvent != null)
		{
			OnEnableEvent(this, IsEnabled);
		}
    }

    /// <summary>
    /// Handle processing when this becomes inactive
    /// </summary>
    void OnDisable()
    {
		if(OnEnableEvent != null)
		{
			OnEnableEvent(this, IsEnabled);
		}
    }

	/// <summary>
	/// Used for delegating press and hold calls
	/// </summary>
	void Update()
	{
		// Example with delays of 0.5 and 0.25: the first hold fires when the timer passes 0.5, say
		// at 0.52, which sets the start time to 0.52. The next fires when timer − 0.52 −
		// actionTime > 0.25, around 0.78, setting actionTime to 0.26. The one after needs a timer
		// above 1.03.
		if (m_pressed)
		{
			if (m_collider != null && !m_collider.enabled)
			{
				// Clearing the flag lets the next frame's else branch send the release and reset
				// the timers.
				m_pressed = false;
				return;
			}

			bool fireEvent = false;

			// A start time of zero means no hold has fired yet during this press.
			if (m_lastPressHoldStartTime == 0)
			{
				if (m_pressTimer > m_pressHoldInitDelay)
				{
					m_lastPressHoldStartTime = m_pressTimer;
					fireEvent = true;
				}
			}
			else if ((m_pressTimer - m_lastPressHoldStartTime - m_lastPressHoldActionTime) > m_pressHoldDelay)
			{
				m_lastPressHoldActionTime = m_pressTimer - m_lastPressHoldStartTime;
				fireEvent = true;
			}

			// The timing state advances even without a `PressHoldAction`, but `m_held` is set only
			// when the action actually runs.
			if (fireEvent && PressHoldAction != null)
			{
				m_held = true;
				PressHoldAction(this);
			}

			m_pressTimer += Time.deltaTime;
		}
		else
		{
			// Release is sent only if at least one hold action fired during the press.
			if (m_held && HoldReleaseAction != null)
			{
				HoldReleaseAction(this);
			}

			m_held = false;
			// All timers reset every frame the object is not pressed, so each new press starts
			// over from zero.
			m_pressTimer = 0;
			m_lastPressHoldActionTime = 0;
			m_lastPressHoldStartTime = 0;
		}
	}
	
	/// <summary>
	/// Handle processing when this becomes deleted
	/// </summary>
	void OnDestroy()
	{
		if(OnDestroyEvent != null)
		{
			OnDestroyEvent(this);
		}
    }

	public static UISelectable GetTargetSelectable(GameObject a_gameObject)
	{
		// Returns null for a null object, or for an object without a `UISelectable`.
		if(a_gameObject == null) { return null; }
		UISelectable selectable = a_gameObject.GetComponent<UISelectable>();
		return GetTargetSelectable(selectable);
	}

    public static UISelectable GetTargetSelectable(UISelectable a_selectable)
    {
		if(a_selectable == null) { return null; }
		if(a_selectable.sendToSelectable != null)
		{
			return GetTargetSelectable(a_selectable.sendToSelectable);
		}
		return a_selectable;
    }

    /// <summary>
    /// Processes the sent input for this gameobject. Will prevent hover after clicking on this object by setting the ignore hover in UICamera
    /// Will not process if the object is not active
    /// </summary>
    /// <param name="a_input"></param>
	public void OnInput(string a_input)
	{
		// Checks the component's own `enabled` flag rather than `IsEnabled`. `ProcessInput` runs
		// only when the first three checks pass, and hover is ignored only if that input was
		// handled.
		if(IsValid && enabled && NGUITools.GetActive(gameObject) && ProcessInput(a_input))
		{
			UICamera.ignoreHover = true;
		}
	}
	
	public void Scroll(float a_delta)
	{
		if(ScrollAction != null)
		{
			ScrollAction(this, a_delta);
		}
	}

	#region Private Members

	/// <summary>
	/// Set only by `OnPress`, which has no caller in this class. It is reached as a Unity message,
	/// such as the `OnPress` events that NGUI sends.
	/// </summary>
	bool m_pressed = false;

	float m_pressTimer = 0;
	float m_lastPressHoldActionTime = 0;
	float m_lastPressHoldStartTime = 0;

	bool m_held = false;

	void OnPress(bool a_press)
	{
		m_pressed = a_press;
	}

	public void Hover(bool a_isOver)
	{
		if(sendToSelectable != null)
		{
			// Only entering is redirected. A hover exit falls through to this object's own
			// handling below.
			if(a_isOver)
			{
				UISelection.TryHover(sendToSelectable);
				return;
			}
		}

		// The proxy's subscribers get the proxy as the sender. After that, this object's
		// subscribers are called, and then `OnHover` is broadcast to this object and its children.
		if(selectableProxy != null && selectableProxy.OnHoverEvent != null)
		{
			selectableProxy.OnHoverEvent(selectableProxy, a_isOver);
		}

		if(OnHoverEvent != null)
		{
			OnHoverEvent(this, a_isOver);
		}

		BroadcastMessage("OnHover", a_isOver, SendMessageOptions.DontRequireReceiver);
	}

	bool m_selectionHandled = false;

	/// <summary>
	/// Stops onward navigation from re-entering through this object. For example, if A skips to an
	/// unselectable B and B's skip leads back to A, A's flag blocks a second skip and the chain
	/// ends.
	/// </summary>
	bool m_navigatingOnward = false;

	public void Select(bool a_selected)
	{
		if(selectableProxy != null)
		{
			// With a proxy set, only the proxy raises events. This object's own actions and events
			// stay silent.
			selectableProxy.Select(a_selected);
		}
		else if(a_selected)
		{
			// The action runs before the event, so event subscribers see any state the action
			// changed.
			if(SelectAction != null)
			{
				SelectAction(this);
			}
			if(OnSelectEvent != null)
			{
				OnSelectEvent(this);
			}
		}
		else
		{
			if(OnDeselectEvent != null)
			{
				OnDeselectEvent(this);
			}
		}
	}

	public void Cancel()
	{
		if(selectableProxy != null)
		{
			selectableProxy.Cancel();
		}
		else
		{
			if(CancelAction != null)
			{
				CancelAction(this);
			}
			if(OnCancelEvent != null)
			{
				OnCancelEvent(this);
			}
		}
	}

	public bool OnInputButton(InputButton a_inputButton)
	{
		bool inputHandled = false;

		if(selectableProxy != null)
		{
			// The proxy's return value is ignored. Having a proxy or a subscriber counts as
			// handled, and when both exist, both run.
			selectableProxy.OnInputButton(a_inputButton);
			inputHandled = true;
		}

		if(OnInputButtonEvent != null)
		{
			OnInputButtonEvent(a_inputButton);
			inputHandled = true;
		}

		return inputHandled;
	}

	public bool Navigate(InputButton a_inputButton)
	{
		bool inputHandled = false;

		if(selectableProxy != null)
		{
			selectableProxy.Navigate(a_inputButton);
			inputHandled = true;
		}
		else
		{
			// Without a proxy, only the four directions are handled. Any other button returns
			// false and does not raise `OnNavigateEvent`.
			switch(a_inputButton)
			{
			case InputButton.Left:
				// A direction counts as handled even when there is no neighbour and no group to
				// receive it.
				ChangeSelection(selectOnLeft, a_inputButton);
				inputHandled = true;
				break;
			case InputButton.Right:
				ChangeSelection(selectOnRight, a_inputButton);
				inputHandled = true;
				break;
			case InputButton.Up:
				ChangeSelection(selectOnUp, a_inputButton);
				inputHandled = true;
				break;
			case InputButton.Down:
				ChangeSelection(selectOnDown, a_inputButton);
				inputHandled = true;
				break;
			}
		}

		if(inputHandled)
		{
			if(OnNavigateEvent != null)
			{
				OnNavigateEvent(a_inputButton);
			}
		}

		return inputHandled;
	}

	/// <summary>
	/// Passes input on to this UISelectable's proxy selectable if assigned.
	/// If there is no proxy, will call the group and forward input on to it.
	/// If there is no proxy, and no group, processing cannot happen.
	/// </summary>
	public bool ProcessInput(string a_input)
	{
		if(selectableProxy == null)
		{
			// The group gets the input only if it claims input. Otherwise false is returned, and
			// `OnInput` leaves hover alone.
			if(Group != null && Group.ClaimInput == true)
			{
				Group.ProcessInput(a_input);
				return true;
			}
		}
		else
		{
			selectableProxy.OnInput(a_input);
			return true;
		}
		return false;
	}

	void ChangeSelection(UISelectable a_selectable, InputButton a_inputButton)
	{
		if(a_selectable != null)
		{
			// A selectable neighbour is hovered, and `OnChangeSelection` fires only if `TryHover`
			// succeeds. An unselectable neighbour is skipped by asking it to navigate further in
			// the same direction.
			if(a_selectable.IsSelectable)
			{
				if(UISelection.TryHover(a_selectable) && OnChangeSelection != null)
				{
					OnChangeSelection(this, a_selectable);
				}
			}
			else if(m_navigatingOnward == false)
			{
				m_navigatingOnward = true;
				try
				{
					a_selectable.Navigate(a_inputButton);
				}
				finally
				{
					m_navigatingOnward = false;
				}
			}
		}
		else
		{
			// With no neighbour in that direction, the group decides where the move goes.
			if(Group != null)
			{
				Group.Navigate(a_inputButton);
			}
		}
	}

	#endregion
}
