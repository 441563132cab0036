using UnityEngine;

namespace Fentera.EnvironmentalStates
{
    // Shows its game object only while the environment state is one of the caravan types it requires
    // (the caravan's counterpart of EnvironmentStateTypeDependency).
    public class EnvironmentStateCaravanTypeDependency : MonoBehaviour
    {
        [SerializeField]
        private EnvironmentStateCaravanType m_requiredType;

        public EnvironmentStateCaravanType RequiredType
        {
            get { return m_requiredType; }
            set { m_requiredType = value; }
        }

        public void OnStateChanged(EnvironmentState a_newState)
        {
            // The object is shown when any required flag matches. A null state hides it, and a
            // required type of None never shows it.
            bool show = a_newState != null && (RequiredType & a_newState.CaravanType) != 0;
            if (gameObject.activeSelf != show)
            {
                gameObject.SetActive(show);
            }
        }
    }
}
