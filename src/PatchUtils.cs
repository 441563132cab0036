/*
 * Restores the combat control bindings to their defaults and saves them, but only when every
 * binding currently held by the listed combat actions is one of the expected keyboard, mouse or
 * gamepad bindings for that action. Standalone_42659_ControlUpgrade builds the expected table as a
 * list of private ActionSet pairs. It then asks HasChanged about each action in turn and stops at
 * the first action that holds a binding outside its expected list. The input manager singleton
 * must exist before the call; when it is null the method logs and returns without touching any
 * binding.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentera;
using InControl;

/// <summary>
/// This is a place to put some patches 
/// </summary>
public static class PatchUtils 
{
    /// <summary>
    /// Reverts the control bindings to the defaults if none of them differ from the expected setup
    /// </summary>
    public static void Standalone_42659_ControlUpgrade()
    {
        Debug.Log("Attempting to patch controls");
        // Everything below depends on the manager: the combat action set, the default reset and
        // the save all come from it.
        var inputManager = Fentera.InputManager.Instance;
        if(inputManager == null)
        {
            Debug.Log("InputManager.Instance is null, failing upgrade");
            return;
        }

        //setup desired binding so we can determine if any of the existing controls have changed
        CombatActionSet actionSet = inputManager.CombatActionSet;
        // Each entry pairs one combat action with the only bindings it may hold for the setup to
        // count as unchanged. For example, Up may hold key W and the left stick up, in any order,
        // or just one of them.
        List<ActionSet> keySetup = new List<ActionSet>()
        {
            new ActionSet()
            {
                Action = actionSet.Up,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.W),
                    new DeviceBindingSource(InputControlType.LeftStickUp),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Down,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.S),
                    new DeviceBindingSource(InputControlType.LeftStickDown),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Left,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.A),
                    new DeviceBindingSource(InputControlType.LeftStickLeft),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Right,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.D),
                    new DeviceBindingSource(InputControlType.LeftStickRight),
                }
            },
            new ActionSet()
            {
                Action = actionSet.OrbitUp,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.I),
                    new DeviceBindingSource(InputControlType.RightStickUp),
                }
            },
            new ActionSet()
            {
                Action = actionSet.OrbitDown,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.K),
                    new DeviceBindingSource(InputControlType.RightStickDown),
                }
            },
            new ActionSet()
            {
                Action = actionSet.OrbitLeft,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.J),
                    new DeviceBindingSource(InputControlType.RightStickLeft),
                }
            },
            new ActionSet()
            {
                Action = actionSet.OrbitRight,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.L),
                    new DeviceBindingSource(InputControlType.RightStickRight),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Attack,
                Types = new List<BindingSource>()
                {
                    new MouseBindingSource(Mouse.LeftButton),
                    new DeviceBindingSource(InputControlType.Action3),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Stun,
                Types = new List<BindingSource>()
                {
                    new MouseBindingSource(Mouse.RightButton),
                    new DeviceBindingSource(InputControlType.Action2),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Weapon,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.R),
                    new DeviceBindingSource(InputControlType.RightTrigger),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Artifact,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.Q),
                    new DeviceBindingSource(InputControlType.RightBumper),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Companion,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.LeftShift),
                    new DeviceBindingSource(InputControlType.LeftBumper),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Counter,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.E),
                    new DeviceBindingSource(InputControlType.Action4),
                }
            },
            new ActionSet()
            {
                Action = actionSet.Dodge,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.Space),
                    new DeviceBindingSource(InputControlType.Action1),
                }
            },
            new ActionSet()
            {
                Action = actionSet.ProneFinisher,
                Types = new List<BindingSource>()
                {
                    new KeyBindingSource(Key.F),
                    new DeviceBindingSource(InputControlType.LeftTrigger),
                }
            },
        };

        //evaluate changes
        bool changesFound = false;
        // Actions left out of this list are never checked. Example: Up still on W and the left
        // stick passes, but if Dodge now holds another key, the loop sets changesFound at the
        // Dodge entry and breaks, so the entries after it are not checked.
        for(int i = 0; i < keySetup.Count; i++)
        {
            ActionSet set = keySetup[i];
            if(HasChanged(set.Action, set.Types))
            {
                changesFound = true;
                break;
            }

        }

        //if no changes - we are safe to revert to defaults
        if(changesFound == false)
        {
            Debug.Log("No Changes - safe to revert to defaults");
            // Defaults are built first and then written out, so the saved bindings are the fresh
            // defaults rather than the old ones.
            inputManager.InitDefaultBindings();
            inputManager.SaveBindings();
        }
        else
        {
            Debug.Log("Changes - Not safe to revert");
        }
    }

    /// <summary>
    /// Reports a change when any binding the action currently holds is missing from the expected
    /// list, logging the action's name before returning. The test only goes one way: an action with
    /// fewer bindings than expected, or with none, returns false. Matching relies on List.Contains,
    /// so it depends on how BindingSource compares for equality.
    /// </summary>
    private static bool HasChanged(PlayerAction a_currentBinds, List<BindingSource> a_types)
    {
        foreach (BindingSource binding in a_currentBinds.Bindings)
        {
            
            if(a_types.Contains(binding) == false)
            {
                Debug.Log(a_currentBinds.Name + " CHANGED");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Pairs an action with its expected bindings and is used only to drive the comparison loop.
    /// </summary>
    private struct ActionSet
    {
        public PlayerAction Action;
        public List<BindingSource> Types;
    }
}
