using System.Collections.Generic;
using UnityEngine;

namespace Fentera.Environment
{
    /// <summary>
    /// Tracks every instance so they can all be shown or hidden together.
    /// </summary>
    public class TransitionOnlyGeometry : MonoBehaviour
    {
        #region Private Static Fields

        /// <summary>
        /// A list of all the transition geometries that exist in the scene.
        /// </summary>
        private static readonly List<TransitionOnlyGeometry> m_transitionOnlyGeometries = new List<TransitionOnlyGeometry> (2);
        #endregion
        
        #region Public Properties

        /// <summary>
        /// A singleton instance of this object.
        /// </summary>
        public static TransitionOnlyGeometry Instance { get; private set; }
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Sets all the transition geometries to all be active or inactive.
        /// </summary>
        /// <param name="a_active">Whether or not the objects are active</param>
        public static void SetActive(bool a_active)
        {
            // Instances register in Awake and leave only in OnDestroy, so deactivated ones stay in
            // the list and can be reactivated here.
            for (var i = 0; i < m_transitionOnlyGeometries.Count; ++i)
            {
                m_transitionOnlyGeometries[i].gameObject.SetActive(a_active);
            }
        }
        #endregion

        #region Unity Callbacks

        private void Awake()
        {
            // Store this instance.
            m_transitionOnlyGeometries.Add(this);
        }
        
        /// <summary>
        /// Remove this from the list.
        /// </summary>
        private void OnDestroy()
        {
            // The static list outlives scenes, so destroyed objects must be removed.
            m_transitionOnlyGeometries.Remove(this);
        }
        #endregion
    }
}
