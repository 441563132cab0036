using UnityEngine;

namespace Fentera.EnvironmentalStates
{
    /// <summary>
    /// This class does not subscribe itself; OnStateChanged must be called from elsewhere for it to
    /// react.
    /// </summary>
    public class EnvironmentStateTypeDependency : MonoBehaviour
    {
        #region Exposed Fields

        /// <summary>
        /// This is the required Environment State
        /// </summary>
        [SerializeField]
        private EnvironmentStateType m_requiredType;

        #endregion // Exposed Fields

        #region Properties

        /// <summary>
        /// The required type
        /// </summary>
        public EnvironmentStateType RequiredType
        {
            get { return m_requiredType; }
            // Setting this does not re-evaluate; the object keeps its state until OnStateChanged
            // is next called.
            set { m_requiredType = value; }
        }

        #endregion // Properties

        #region Event Handlers


        /// <summary>
        /// THis is called when the state changes. If it's the correct one, we make sure the game object is active, otherwise we make sure the game object is not active.
        /// </summary>
        /// <param name="a_newState">New state.</param>
        public void OnStateChanged(EnvironmentState a_newState)
        {
            // Any shared flag bit activates the object. A null state or a zero RequiredType
            // deactivates it.
            if(a_newState != null && (RequiredType & a_newState.Type) != 0)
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
                    gameObject.SetActive(false);
                }
            }
        }

        #endregion // Event Handlers
    }
}
