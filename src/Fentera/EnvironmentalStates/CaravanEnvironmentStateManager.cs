/*
 * Picks and applies the caravan scene's environment state, keeping the last applied and pending
 * states in static fields so they outlive the manager instance and can be restored from the player
 * profile. The static entry points ResetEnvironmentState, NextEnvironmentState and SetPendingState
 * narrow a flag set to one random value and store it as pending. If an instance exists and that
 * value differs from the last applied state, it is applied at once; otherwise Start or Show
 * applies it later. SetState only drives the EnvironmentStateManager on this GameObject while it
 * is the global EnvironmentStateManager.Instance, and it saves each applied state to the profile.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fentera.EnvironmentalStates
{
    public class CaravanEnvironmentStateManager : MonoBehaviour
    {
        public static CaravanEnvironmentStateManager Instance;

        [EnumFlags]
        private static EnvironmentStateCaravanType[] EnvironmentCycle;

        private static EnvironmentStateCaravanType RandomStates;
        private static int FirstState;

        /// <summary>
        /// The last state actually handed to the state manager, never Twitch, and compared against
        /// m_pendingEnvironmentState to decide whether a switch is still owed; both are static, so
        /// they survive while the scene's instance is replaced.
        /// </summary>
        private static EnvironmentStateCaravanType m_lastEnvironmentState;
        private static EnvironmentStateCaravanType m_pendingEnvironmentState;

        [SerializeField]
        [Tooltip ("Emergency flag to disable switching in case this needs to be integrated")]
        private bool m_disableSwitching = false;
        
        [SerializeField]
        private int m_firstState = 0;
        
        [SerializeField, EnumFlags]
        private EnvironmentStateCaravanType[] m_environmentCycle;

        public static EnvironmentStateCaravanType CurrentEnvironmentState => m_lastEnvironmentState;

        private EnvironmentStateManager m_stateManager;
        /// <summary>
        /// Looked up lazily from this GameObject and cached; OnDestroy drops the cache so a later
        /// access runs GetComponent again.
        /// </summary>
        public EnvironmentStateManager StateManager
        {
            get
            {
                if (m_stateManager == null)
                {
                    m_stateManager = GetComponent<EnvironmentStateManager> ();
                }
                return m_stateManager;
            }
        }

        // ========================================================================== // 
        // UNITY FUNCTIONS
        // ========================================================================== // 

        private void Start ()
        {
            Instance = this; // Override instance in case an old Caravan scene is open

            // Copied into statics so the static NextEnvironmentState can read the inspector values
            // of the most recently started instance.
            EnvironmentCycle = m_environmentCycle;
            FirstState = m_firstState;

            if (m_disableSwitching)
            {
                StateManager.SetFirstState ();
            }
            else
            {
                // A pending state that was set while no instance existed, or while the state
                // manager wasn't the active one, gets applied here.
                if (m_lastEnvironmentState != m_pendingEnvironmentState)
                {
                    SetState (m_pendingEnvironmentState);
                }
            }
        }

        private void OnDestroy ()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            m_stateManager = null;
        }

        #region Show/Hide

        public void Show ()
        {
            Instance.gameObject.SetActive (true);

            if (m_disableSwitching)
            {
                StateManager.SetFirstState ();
            }
            else
            {
                // If we have something we want to switch to, switch to that, ignoring the last environment state, otherwise, go back to the last state
                if (m_lastEnvironmentState != m_pendingEnvironmentState)
                {
                    Debug.Log ("[CARAVANSTATE] Current state is " + m_lastEnvironmentState + " pending state is " + m_pendingEnvironmentState + " switching to pending");
                    SetState (m_pendingEnvironmentState);
                }
                else
                {
                    // Reapplies the last state directly, bypassing SelectNewState, so showing
                    // again doesn't reroll; None means nothing has been applied since the last
                    // reset.
                    if (m_lastEnvironmentState != EnvironmentStateCaravanType.None)
                    {
                        Debug.Log ("[CARAVANSTATE] Setting to last environment state " + m_lastEnvironmentState);
                        StateManager.ChangeState (m_lastEnvironmentState);
                    }
                    else
                    {
                        Debug.Log ("[CARAVANSTATE] No valid state, setting to first");
                        StateManager.SetFirstState ();
                    }
                }
            }
        }

        public void Hide ()
        {
            Instance.gameObject.SetActive (false);
        }

        #endregion

        // ========================================================================== // 

        public static void ResetEnvironmentState ()
        {
            // Reset our Last State, but as we wont know what state we rolled in save we force or pending state to be a valid state
            // once we roll, overriding the current last state and also updating the profile
            m_lastEnvironmentState = EnvironmentStateCaravanType.None;
            if (ProfileManager.Instance != null && ProfileManager.Instance.Profile != null)
            {
                int savedState = ProfileManager.Instance.Profile.CaravanEnvironmentState;
                // A saved None is treated as Default. Because m_lastEnvironmentState was just
                // cleared to None, any non-None pending value differs from it, so SetPendingState
                // applies it at once when an instance exists.
                if (savedState == (int)EnvironmentStateCaravanType.None)
                {
                    savedState = (int)EnvironmentStateCaravanType.Default;
                }
                SetPendingState ((EnvironmentStateCaravanType)savedState);
            }
        }

        public static void NextEnvironmentState ()
        {
            if (EnvironmentCycle != null && ProfileManager.Instance.Profile != null)
            {
                int nextEnvironmentState = ProfileManager.Instance.Profile.CaravanEnvironmentIndex;

                // The stored index is the last cycle position used, and -1 means none yet, so
                // counting starts from FirstState. Example with a three-entry cycle and FirstState
                // 2: -1 becomes 2, the increment makes it 3, which wraps to 0, so
                // EnvironmentCycle[0] is chosen and 0 is saved.
                if (nextEnvironmentState == -1)
                {
                    nextEnvironmentState = FirstState;
                }

                nextEnvironmentState++;
                if (nextEnvironmentState >= EnvironmentCycle.Length)
                {
                    nextEnvironmentState = 0;
                }

                SetPendingState (EnvironmentCycle[nextEnvironmentState]);
                ProfileManager.Instance.Profile.CaravanEnvironmentIndex = nextEnvironmentState;
            }
        }

        public static void SetPendingState (EnvironmentStateCaravanType a_state)
        {
            if (a_state != EnvironmentStateCaravanType.None)
            {
                // find the list of possible states and pick one at random
                var allStates = Enum.GetValues (typeof (EnvironmentStateCaravanType)).Cast<EnvironmentStateCaravanType> ()
                    .Where (c => c != EnvironmentStateCaravanType.None && (a_state & c) == c)
                    .ToArray ();
                // Candidates are every defined enum value other than None whose bits are all set
                // in a_state; for a value holding two single-bit flags, each flag (and any defined
                // combination of only those bits) has an equal chance.
                var newState = allStates[Random.Range (0, allStates.Length)];
                m_pendingEnvironmentState = newState;
                Debug.Log ("[CARAVANSTATE] Setting pending state to " + m_pendingEnvironmentState);

                // Without an instance the choice just waits in m_pendingEnvironmentState; with
                // one, SetState receives it and may narrow it again through SelectNewState.
                if (Instance != null)
                {
                    if (m_lastEnvironmentState != m_pendingEnvironmentState)
                    {
                        Instance.SetState (m_pendingEnvironmentState);
                    }
                }
            }
        }

        private static EnvironmentStateCaravanType SelectNewState (EnvironmentStateCaravanType a_state)
        {
            // first try to choose something different
            // this will take out any flags that are the same as the last state
            a_state = a_state & ~m_lastEnvironmentState;

            // Example: if a_state has the last state's flag plus one other flag, only the other
            // flag survives the mask and is returned; if a_state holds nothing but the last
            // state's flags, the mask leaves None and the last state is returned unchanged.
            if (a_state != EnvironmentStateCaravanType.None)
            {
                // find the list of possible states and pick one at random
                var allStates = Enum.GetValues (typeof (EnvironmentStateCaravanType)).Cast<EnvironmentStateCaravanType> ()
                    .Where (c => c != EnvironmentStateCaravanType.None && (a_state & c) == c)
                    .ToArray ();
                return allStates[Random.Range (0, allStates.Length)];
            }
            else
            {
                // otherwise return our last state as we dont have a new state to change to
                return m_lastEnvironmentState;
            }
        }

        public void SetState (EnvironmentStateCaravanType a_state)
        {
            if (m_disableSwitching)
            {
                // With switching disabled, the argument is ignored and the first state is applied
                // only when this GameObject's state manager is the active global one.
                if (StateManager != null && StateManager == EnvironmentStateManager.Instance)
                {
                    StateManager.SetFirstState ();
                }
                return;
            }

            EnvironmentStateCaravanType newState = SelectNewState (a_state);

            if (StateManager != null && StateManager == EnvironmentStateManager.Instance)
            {
                Debug.Log ("[CARAVANSTATE] Setting caravan state to " + newState);
                if (newState != EnvironmentStateCaravanType.Twitch)
                {
                    StateManager.ChangeState (newState);
                    // Recording it here is what makes Show and later pending comparisons treat
                    // this state as current.
                    m_lastEnvironmentState = newState;
                }
                else
                {
                    // Twitch's effect overrides this, so we need to reset the environment, but not change the last environment state
                    StateManager.ChangeState (m_lastEnvironmentState);
                }
                // Twitch is never saved, so the profile keeps the last real state, which
                // ResetEnvironmentState later restores.
                if (ProfileManager.Instance != null && ProfileManager.Instance.Profile != null && newState != EnvironmentStateCaravanType.Twitch)
                {
                    ProfileManager.Instance.Profile.CaravanEnvironmentState = (int)newState;
                }
            }
            else
            {
                // Reached when the state manager is missing or isn't the global
                // EnvironmentStateManager.Instance; nothing changes in the scene, and the choice
                // waits for Start or Show.
                Debug.Log ("[CARAVANSTATE] Setting pending state to " + newState);
                m_pendingEnvironmentState = newState;
            }
        }
    }
}
