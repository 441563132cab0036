/*
 * Defines the UI action set: menu navigation, confirm and cancel, paging, pause, scrolling and
 * function buttons, with keyboard, mouse and controller defaults. Each button action is named
 * after its InputButton member, so InputManager can parse the name back to the enum and use it to
 * index its timers. Navigate and Scroll are axes built from the directional and scroll buttons, so
 * they take their values from those buttons' bindings.
 */
using InControl;


/// <summary>
/// Public fields are read directly by InputManager each frame.
/// </summary>
public class UIActionSet : PlayerActionSet
{
    public PlayerAction NavUp;
    public PlayerAction NavDown;
    public PlayerAction NavLeft;
    public PlayerAction NavRight;
    public PlayerTwoAxisAction Navigate;
    public PlayerAction Select;
    public PlayerAction Cancel;
    public PlayerAction Next;
    public PlayerAction Prev;
    public PlayerAction Pause;
    public PlayerAction PendulumLeft;
    public PlayerAction PendulumRight;
    public PlayerAction Next2;
    public PlayerAction Prev2;
    public PlayerAction ScrollUp;
    public PlayerAction ScrollDown;
    public PlayerOneAxisAction Scroll;
	public PlayerAction F1;
	public PlayerAction F2;
	public PlayerAction F3;
	public PlayerAction Inspect;
    

    public UIActionSet()
    {
        // Name strings must stay equal to InputButton members, because InputManager parses them
        // with Enum.Parse.
        this.NavUp = CreatePlayerAction(InputButton.NavUp.ToString());
        this.NavDown = CreatePlayerAction(InputButton.NavDown.ToString());
        this.NavLeft = CreatePlayerAction(InputButton.NavLeft.ToString());
        this.NavRight = CreatePlayerAction(InputButton.NavRight.ToString());
        // Argument order is negative X, positive X, negative Y, positive Y, so NavUp gives
        // positive Y.
        this.Navigate = CreateTwoAxisPlayerAction(this.NavLeft, this.NavRight, this.NavDown, this.NavUp);
        this.Select = CreatePlayerAction(InputButton.Select.ToString());
        this.Cancel = CreatePlayerAction(InputButton.Cancel.ToString());
        this.Next = CreatePlayerAction(InputButton.Next.ToString());
        this.Prev = CreatePlayerAction(InputButton.Prev.ToString());
        this.Pause = CreatePlayerAction(InputButton.Pause.ToString());
        this.PendulumLeft = CreatePlayerAction(InputButton.PendulumLeft.ToString());
        this.PendulumRight = CreatePlayerAction(InputButton.PendulumRight.ToString());
        this.Next2 = CreatePlayerAction(InputButton.Next2.ToString());
        this.Prev2 = CreatePlayerAction(InputButton.Prev2.ToString());
        this.ScrollUp = CreatePlayerAction(InputButton.ScrollUp.ToString());
        this.ScrollDown = CreatePlayerAction(InputButton.ScrollDown.ToString());
        // ScrollDown drives the negative side of the axis and ScrollUp the positive side.
        this.Scroll = CreateOneAxisPlayerAction(this.ScrollDown, this.ScrollUp);



        this.F1 = CreatePlayerAction(InputButton.F1.ToString());
        this.F2 = CreatePlayerAction(InputButton.F2.ToString());
        this.F3 = CreatePlayerAction(InputButton.F3.ToString());
		this.Inspect = CreatePlayerAction(InputButton.Inspect.ToString());
	}

    public static UIActionSet CreateWithDefaultBindings()
    {
        UIActionSet actionSet = new UIActionSet();

        actionSet.NavUp.AddDefaultBinding(Key.UpArrow);
        actionSet.NavUp.AddDefaultBinding(InputControlType.DPadUp);

        actionSet.NavDown.AddDefaultBinding(Key.DownArrow);
        actionSet.NavDown.AddDefaultBinding(InputControlType.DPadDown);

        actionSet.NavLeft.AddDefaultBinding(Key.LeftArrow);
        actionSet.NavLeft.AddDefaultBinding(InputControlType.DPadLeft);

        actionSet.NavRight.AddDefaultBinding(Key.RightArrow);
        actionSet.NavRight.AddDefaultBinding(InputControlType.DPadRight);

		// Fixed at true, so Select gets Action1 and Cancel gets Action2.
		bool swapCancelSelect = true;

        // Select and Cancel each get mouse, key and controller defaults.
        actionSet.Select.AddDefaultBinding(Mouse.LeftButton);
		actionSet.Select.AddDefaultBinding(Key.Return);
		actionSet.Select.AddDefaultBinding(swapCancelSelect ? InputControlType.Action1 : InputControlType.Action2);
		actionSet.Select.AddDefaultBinding(Key.Space);
        
        actionSet.Cancel.AddDefaultBinding(Mouse.RightButton);
		actionSet.Cancel.AddDefaultBinding(Key.Tab);
		actionSet.Cancel.AddDefaultBinding(swapCancelSelect ? InputControlType.Action2 : InputControlType.Action1);

        actionSet.F1.AddDefaultBinding(Key.F1);
        // Several controller controls are bound, so a device triggers F1 through whichever of them
        // it reports.
        actionSet.F1.AddDefaultBinding(InputControlType.Back);
        actionSet.F1.AddDefaultBinding(InputControlType.TouchPadButton);
        actionSet.F1.AddDefaultBinding(InputControlType.View);
		actionSet.F1.AddDefaultBinding(InputControlType.Minus);

        actionSet.F2.AddDefaultBinding(Key.F2);
        actionSet.F2.AddDefaultBinding(InputControlType.Action4);

        actionSet.F3.AddDefaultBinding(Key.F3);
        actionSet.F3.AddDefaultBinding(InputControlType.Action3);

		actionSet.Inspect.AddDefaultBinding(Key.I);
		actionSet.Inspect.AddDefaultBinding(Mouse.MiddleButton);

        actionSet.Next.AddDefaultBinding(Key.RightBracket);
        actionSet.Next.AddDefaultBinding(InputControlType.RightBumper);

        actionSet.Prev.AddDefaultBinding(Key.LeftBracket);
        actionSet.Prev.AddDefaultBinding(InputControlType.LeftBumper);

        actionSet.Pause.AddDefaultBinding(Key.Escape);
        // As with F1, several controller controls are bound, so a device triggers Pause through
        // whichever of them it reports.
        actionSet.Pause.AddDefaultBinding(InputControlType.Start);
        actionSet.Pause.AddDefaultBinding(InputControlType.Options);
        actionSet.Pause.AddDefaultBinding(InputControlType.Menu);
        actionSet.Pause.AddDefaultBinding(InputControlType.Plus);

        // These apply when rebinding: controllers InControl does not recognise can be used, and
        // each binding type keeps at most one binding.
        actionSet.ListenOptions.IncludeUnknownControllers = true;
        actionSet.ListenOptions.MaxAllowedBindingsPerType = 1;

        // Triggers page the second Next/Prev pair; on the keyboard, Equals and Minus do the same.
        actionSet.Next2.AddDefaultBinding(Key.Equals);
        actionSet.Next2.AddDefaultBinding(InputControlType.RightTrigger);
        actionSet.Prev2.AddDefaultBinding(Key.Minus);
        actionSet.Prev2.AddDefaultBinding(InputControlType.LeftTrigger);

        // Wheel directions reach the Scroll axis through ScrollUp and ScrollDown.
        actionSet.ScrollUp.AddDefaultBinding(Mouse.PositiveScrollWheel);
        actionSet.ScrollDown.AddDefaultBinding(Mouse.NegativeScrollWheel);

        return actionSet;
    }

    /// <summary>
    /// Builds a set with its actions created but adds no bindings to it.
    /// </summary>
    public static UIActionSet CreateWithBindingsFromSettings()
    {
        UIActionSet actionSet = new UIActionSet();

        return actionSet;
    }

}
