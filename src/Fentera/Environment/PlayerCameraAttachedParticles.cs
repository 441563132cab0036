using UnityEngine;

using Fentera.Cameras;

namespace Fentera.Environment
{
    /// <summary>
    /// Aligns all particle systems in the parent to the player camera at a calculated position
    /// </summary>
    public class PlayerCameraAttachedParticles : MonoBehaviour
    {
        #region Editor
        /// <summary>
        /// The offset applied to the emitter's position
        /// </summary>
        [SerializeField] private Vector3 m_offset = new Vector3(0, 0, 0);
        #endregion

        #region Unity Functions
        private void Start ()
        {
            ParticleSystem particleSystem = GetComponent<ParticleSystem> ();

            // Set the particle system's simulation space to world so that it doesn't move
            if (particleSystem)
            {
                ParticleSystem.MainModule mainModule = particleSystem.main;
                // World space leaves emitted particles where they were born while the emitter
                // follows the camera each frame.
                mainModule.simulationSpace = ParticleSystemSimulationSpace.World;

                ParticleSystem.ForceOverLifetimeModule forceOverTime = particleSystem.forceOverLifetime;
                forceOverTime.space = ParticleSystemSimulationSpace.World;
            }
            
        }

        private void Update ()
        {
            // Snap the particle emitter to the camera's position each frame, to match a calculated offset
            PlayerCamera playerCamera = PlayerCamera.Instance;
            if (playerCamera)
            {
                var playerTransform = playerCamera.transform;
                // Only the camera's yaw is used, so the offset stays level when the camera
                // pitches. For example, an offset of (0, 0, 5) always lands 5 units ahead of the
                // camera on the horizontal plane.
                Quaternion rotation = Quaternion.Euler(new Vector3(0, playerTransform.rotation.eulerAngles.y, 0));
                Vector3 cameraPosition = playerTransform.position + rotation * m_offset;
                
                transform.SetPositionAndRotation (cameraPosition, rotation);
            }
        }

        private void OnDrawGizmosSelected ()
        {
            ParticleSystem particleSystem = GetComponent<ParticleSystem> ();
            if (particleSystem)
            {
                Gizmos.color = Color.green;
                // Subtracting the rotated offset from the emitter position gives back the camera
                // position, so the sphere marks the camera and the line runs from it to the
                // emitter.
                Gizmos.DrawSphere (transform.position - transform.rotation * m_offset, 1);
                Gizmos.DrawLine(transform.position, transform.position - transform.rotation * m_offset);

                Gizmos.color = Color.blue;
                DrawArrow (transform.position - transform.rotation * m_offset, transform.forward * 4, 1, 20);
            }
        }
        #endregion

        #region Gizmos Functions
        /// <summary>
        /// Draws directional arrow (in the editor only)
        /// </summary>
        public static void DrawArrow (Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
        {
            Gizmos.DrawRay (pos, direction);

            // The two head rays point backwards from the tip, turned arrowHeadAngle degrees to
            // either side of the shaft.
            Vector3 right = Quaternion.LookRotation (direction) * Quaternion.Euler (0, 180 + arrowHeadAngle, 0) * new Vector3 (0, 0, 1);
            Vector3 left = Quaternion.LookRotation (direction) * Quaternion.Euler (0, 180 - arrowHeadAngle, 0) * new Vector3 (0, 0, 1);
            Gizmos.DrawRay (pos + direction, right * arrowHeadLength);
            Gizmos.DrawRay (pos + direction, left * arrowHeadLength);
        }
        #endregion
    }
}
