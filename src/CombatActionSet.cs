/*
 * Defines the combat controls as an InControl action set. The constructor creates one named action
 * per control and combines the directional actions into two-axis Move and Orbit actions.
 * CreateWithDefaultBindings builds a set and attaches the stock keyboard, mouse and gamepad
 * bindings. Action names come from InputButton member names, while Init also gives each action a
 * display name from GlobalStrings, so that instance must exist before any set is constructed.
 */
using InControl;

public class CombatActionSet : PlayerActionSet
{

    /// <summary>
    /// Single-direction actions stay public so each can be bound on its own while Move reads them
    /// together.
    /// </summary>
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction Left;
    public PlayerAction Right;
    /// <summary>
    /// Left and Right form its X axis and Down and Up its Y axis, as built in Init.
    /// </summary>
    public PlayerTwoAxisAction Move;

    /// <summary>
    /// Camera counterpart of Move, built from the four Orbit actions.
    /// </summary>
    public PlayerTwoAxisAction Orbit;

    public PlayerAction OrbitUp;
    public PlayerAction OrbitDown;
    public PlayerAction OrbitLeft;
    public PlayerAction OrbitRight;

    public PlayerAction Attack;
    public PlayerAction Stun;
    public PlayerAction Weapon;
    public PlayerAction Artifact;
    public PlayerAction Counter;
    public PlayerAction Dodge;
    public PlayerAction Run;
    public PlayerAction ProneFinisher;
    public PlayerAction Companion;

    public CombatActionSet()
    {
        Init();
    }

    void InitDevRun()
    {
        Attack = CreatePlayerAction(InputButton.Attack.ToString());
        Stun = CreatePlayerAction(InputButton.Stun.ToString());
        Weapon = CreatePlayerAction(InputButton.Weapon.ToString());
        Artifact = CreatePlayerAction(InputButton.Artifact.ToString());
        Companion = CreatePlayerAction(InputButton.Companion.ToString());
        Counter = CreatePlayerAction(InputButton.Counter.ToString());
        Dodge = CreatePlayerAction(InputButton.Dodge.ToString());
        ProneFinisher = CreatePlayerAction(InputButton.Prone.ToString());
        Up = CreatePlayerAction(InputButton.Up.ToString());
        Down = CreatePlayerAction(InputButton.Down.ToString());
        Left = CreatePlayerAction(InputButton.Left.ToString());
        Right = CreatePlayerAction(InputButton.Right.ToString());
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);

        Run = CreatePlayerAction(InputButton.KBMRun.ToString());

        OrbitUp = CreatePlayerAction(InputButton.OrbitUp.ToString());
        OrbitDown = CreatePlayerAction(InputButton.OrbitDown.ToString());
        OrbitLeft = CreatePlayerAction(InputButton.OrbitLeft.ToString());
        OrbitRight = CreatePlayerAction(InputButton.OrbitRight.ToString());
        Orbit = CreateTwoAxisPlayerAction(OrbitLeft, OrbitRight, OrbitDown, OrbitUp);
    }

    /// <summary>
    /// Each action's name is the ToString result of an InputButton member. ProneFinisher uses
    /// InputButton.Prone and Run uses InputButton.KBMRun, so those names differ from the field
    /// names.
    /// </summary>
    void Init()
    {
        Attack = CreatePlayerAction(InputButton.Attack.ToString(), GlobalStrings.Instance.ControlAttack);
        Stun = CreatePlayerAction(InputButton.Stun.ToString(), GlobalStrings.Instance.ControlStun);
        Weapon = CreatePlayerAction(InputButton.Weapon.ToString(), GlobalStrings.Instance.ControlWeaponAbility);
        Artifact = CreatePlayerAction(InputButton.Artifact.ToString(), GlobalStrings.Instance.ControlArtifact);
        Companion = CreatePlayerAction(InputButton.Companion.ToString(), GlobalStrings.Instance.ControlCompanion);
        Counter = CreatePlayerAction(InputButton.Counter.ToString(), GlobalStrings.Instance.ControlCounter);
        Dodge = CreatePlayerAction(InputButton.Dodge.ToString(), GlobalStrings.Instance.ControlDodge);
        ProneFinisher = CreatePlayerAction(InputButton.Prone.ToString(), GlobalStrings.Instance.ControlProneFinisher);

        Run = CreatePlayerAction(InputButton.KBMRun.ToString(), GlobalStrings.Instance.ControlRun);

        Up = CreatePlayerAction(InputButton.Up.ToString(), GlobalStrings.Instance.ControlUp);
        Down = CreatePlayerAction(InputButton.Down.ToString(), GlobalStrings.Instance.ControlDown);
        Left = CreatePlayerAction(InputButton.Left.ToString(), GlobalStrings.Instance.ControlLeft);
        Right = CreatePlayerAction(InputButton.Right.ToString(), GlobalStrings.Instance.ControlRight);
        // The four directional actions must exist before this call. The arguments are negative X,
        // positive X, negative Y and positive Y, so holding Left and Up fully gives Move a value
        // of (-1, 1).
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);

        OrbitUp = CreatePlayerAction(InputButton.OrbitUp.ToString(), GlobalStrings.Instance.ControlCameraUp);
        OrbitDown = CreatePlayerAction(InputButton.OrbitDown.ToString(), GlobalStrings.Instance.ControlCameraDown);
        OrbitLeft = CreatePlayerAction(InputButton.OrbitLeft.ToString(), GlobalStrings.Instance.ControlCameraLeft);
        OrbitRight = CreatePlayerAction(InputButton.OrbitRight.ToString(), GlobalStrings.Instance.ControlCameraRight);
        // Same axis order as Move: OrbitLeft and OrbitRight drive X, and OrbitDown and OrbitUp
        // drive Y.
        Orbit = CreateTwoAxisPlayerAction(OrbitLeft, OrbitRight, OrbitDown, OrbitUp);
    }

    /// <summary>
    /// Every action except Run gets a keyboard or mouse binding plus a controller binding. Stun
    /// gets three bindings (middle mouse, E and Action2), and Run is bound to the keyboard only.
    /// These are added as default bindings, the ones a reset of the set's bindings returns to.
    /// </summary>
    public static CombatActionSet CreateWithDefaultBindings()
    {
        CombatActionSet actions = new CombatActionSet();

        actions.Up.AddDefaultBinding(Key.W);
        actions.Up.AddDefaultBinding(InputControlType.LeftStickUp);

        actions.Down.AddDefaultBinding(Key.S);
        actions.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        actions.Left.AddDefaultBinding(Key.A);
        actions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);

        actions.Right.AddDefaultBinding(Key.D);
        actions.Right.AddDefaultBinding(InputControlType.LeftStickRight);

        actions.OrbitUp.AddDefaultBinding(Key.I);
        actions.OrbitUp.AddDefaultBinding(InputControlType.RightStickUp);

        actions.OrbitDown.AddDefaultBinding(Key.K);
        actions.OrbitDown.AddDefaultBinding(InputControlType.RightStickDown);

        actions.OrbitLeft.AddDefaultBinding(Key.J);
        actions.OrbitLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            
        actions.OrbitRight.AddDefaultBinding(Key.L);
        actions.OrbitRight.AddDefaultBinding(InputControlType.RightStickRight);

        actions.Attack.AddDefaultBinding(Mouse.LeftButton);
        actions.Attack.AddDefaultBinding(InputControlType.Action3);

        actions.Stun.AddDefaultBinding(Mouse.MiddleButton);
        actions.Stun.AddDefaultBinding(Key.E);
        actions.Stun.AddDefaultBinding(InputControlType.Action2);

        actions.Weapon.AddDefaultBinding(Key.LeftShift);
        actions.Weapon.AddDefaultBinding(InputControlType.RightTrigger);

        actions.Artifact.AddDefaultBinding(Key.Q);
        actions.Artifact.AddDefaultBinding(InputControlType.RightBumper);

        actions.Companion.AddDefaultBinding(Key.R);
        actions.Companion.AddDefaultBinding(InputControlType.LeftBumper);

        actions.Counter.AddDefaultBinding(Mouse.RightButton);
        actions.Counter.AddDefaultBinding(InputControlType.Action4);

        actions.Dodge.AddDefaultBinding(Key.Space);
        actions.Dodge.AddDefaultBinding(InputControlType.Action1);

        actions.ProneFinisher.AddDefaultBinding(Key.F);
        actions.ProneFinisher.AddDefaultBinding(InputControlType.LeftTrigger);

        actions.Run.AddDefaultBinding(Key.LeftControl);

        // These options govern rebinding by listening for input. Controllers without a known
        // InControl profile may supply bindings, and each action is allowed one binding of each
        // binding type.
        actions.ListenOptions.IncludeUnknownControllers = true;
        actions.ListenOptions.MaxAllowedBindingsPerType = 1;

        return actions;
    }
}
