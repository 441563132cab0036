using UnityEngine;

namespace Fentera.EnvironmentalStates
{
    /// <summary>
    /// Keeps its game object active only while the current environment state's region shares a flag
    /// with RequiredRegion.
    /// </summary>
    public class EnvironmentStateRegionDependency : MonoBehaviour
    {
        #region Exposed Fields

        /// <summary>
        /// This is the required Environment State
        /// </summary>
        [SerializeField]
        private EnvironmentStateRegion m_requiredRegion;

        #endregion // Exposed Fields

        #region Properties

        /// <summary>
        /// The required region
        /// </summary>
        public EnvironmentStateRegion RequiredRegion
        {
            get { return m_requiredRegion; }
            // Setting this does not re-evaluate; the new region applies from the next state
            // change.
            set { m_requiredRegion = value; }
        }

        #endregion // Properties

        #region Event Handlers

        /// <summary>
        /// Start is called on the frame when a script is enabled just before any of the Update methods are called the first time.
        /// </summary>
        private void Start()
        {
            // The handler is only hooked up if the manager exists by Start; otherwise this object
            // never reacts to later changes.
            if (EnvironmentStateManager.Instance != null)
            {
                EnvironmentStateManager.Instance.OnCurrentStateChanged += OnStateChanged;
            }

            // We wait until start as the EnvironmentStateManager might not have been created when this object is spawned. Do the check directly here.
            if (EnvironmentStateManager.Instance != null && EnvironmentStateManager.Instance.CurrentState != null)
            {
                // The current state is applied at once rather than waiting for the next change.
                // With no manager or no state, the object is deactivated.
                OnStateChanged(EnvironmentStateManager.Instance.CurrentState);
            }
            else
            {
                OnStateChanged(null);
            }
        }

        /// <summary>
        /// This function is called once just before this MonoBehaviour is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (EnvironmentStateManager.Instance != null)
            {
                // Unhooks the handler so the manager no longer calls into a destroyed component.
                EnvironmentStateManager.Instance.OnCurrentStateChanged -= OnStateChanged;
            }
        }

        /// <summary>
        /// THis is called when the state changes. If it's the correct one, we make sure the game object is active, otherwise we make sure the game object is not active.
        /// </summary>
        /// <param name="a_newState">New state.</param>
        private void OnStateChanged(EnvironmentState a_newState)
        {
            // Any shared flag bit counts as a match: required A|B against region B activates. A
            // required value of zero never matches, so the object stays inactive.
            if(a_newState != null && (RequiredRegion & a_newState.Region) != 0)
            {
                if(!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if(gameObject.activeSelf)
                {
                    // Deactivating does not unsubscribe, so the handler keeps running and can
                    // reactivate the object later.
                    gameObject.SetActive(false);
                }
            }
        }

        #endregion // Event Handlers
    }
}
