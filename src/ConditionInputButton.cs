/*
 * Reports whether a button was pressed or released within the last m_timeToConsider seconds. It is
 * gated on a level-play game state with input unblocked and on an existing PlayerController
 * instance. On a match it can register this condition's action as the consumer of that press or
 * release. On a miss it retries with the easy-mode remapping of the button. Selecting either
 * obsolete state makes Check throw.
 */
using System;
using UnityEngine;

public class ConditionInputButton : Condition
{
    public enum ButtonState
    {
        /// <summary>
        /// Removing these two would shift the integer values Unity stores for Pressed and Released
        /// in existing serialized assets.
        /// </summary>
        Up_OBSOLETE,
        Down_OBSOLETE,
        Pressed,
        Released
    }
    
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private InputButton m_button;
    [SerializeField] private ButtonState m_state;
    /// <summary>
    /// The window is inclusive: with 0.5, a press 0.3 seconds ago passes and one 0.6 seconds ago
    /// fails.
    /// </summary>
    [SerializeField] private float m_timeToConsider = 0.5f;
    /// <summary>
    /// When true, a matched press or release is handed to the input manager's button consumer along
    /// with this condition's action.
    /// </summary>
    [SerializeField] private bool m_consumeEvents = true;

    public InputButton Button
    {
        get { return m_button; }
    }

    public bool ConsumeEvents
    {
        get { return m_consumeEvents; }
        set { m_consumeEvents = value; }
    }

    public override bool Check()
    {
        GameState_Level_Play GameState = Game.Instance.ActiveGameState as GameState_Level_Play;
        
        if (ReferenceEquals(GameState, null) || GameState.BlockInput)
        {
            return false;
        }
        
        // The gate uses the global PlayerController instance rather than a context lookup.
        PlayerController player = PlayerController.Instance;

        if (ReferenceEquals(player, null))
        {
            return false;
        }

        Fentera.InputManager inputManager = Fentera.InputManager.Instance;

        switch (m_state)
        {
            case ButtonState.Up_OBSOLETE:
                throw new NotSupportedException();
            case ButtonState.Down_OBSOLETE:
                throw new NotSupportedException();
            case ButtonState.Pressed:
                return CheckPressed(m_button);
            case ButtonState.Released:
                return CheckReleased(m_button);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The retry recurses on the remapped button, so a press of the easy-mode equivalent also
    /// passes. If consumption is on, it registers the remapped button instead of the original.
    /// </summary>
    private bool CheckPressed(InputButton a_button)
    {
        Fentera.InputManager inputManager = Fentera.InputManager.Instance;
        bool result = (inputManager.GetTimeSinceButtonPressed(a_button) <= m_timeToConsider);
        if (result)
        {
            if (m_consumeEvents)
            {
                // Registers the owning action, found via BehaviourUtils.GetAction, as the object
                // that consumes this press.
                inputManager.ButtonConsumer.SetObjectToConsumeButtonPress(a_button, BehaviourUtils.GetAction(this));
            }
        }
        else
        {
            InputButton remappedButton = Fentera.InputManager.RemapForEasyMode(a_button);
            if (remappedButton != a_button)
            {
                result = CheckPressed(remappedButton);
            }
        }
        return result;
    }

    /// <summary>
    /// Mirrors CheckPressed using release times and release consumption, including the easy-mode
    /// retry.
    /// </summary>
    private bool CheckReleased(InputButton a_button)
    {
        Fentera.InputManager inputManager = Fentera.InputManager.Instance;
        bool result = (inputManager.GetTimeSinceButtonReleased(a_button) <= m_timeToConsider);
        if (result)
        {
            if (m_consumeEvents)
            {
                inputManager.ButtonConsumer.SetObjectToConsumeButtonRelease(a_button, BehaviourUtils.GetAction(this));
            }
        }
        else
        {
            InputButton remappedButton = Fentera.InputManager.RemapForEasyMode(a_button);
            if (remappedButton != a_button)
            {
                result = CheckReleased(remappedButton);
            }
        }
        return result;
    }
}
