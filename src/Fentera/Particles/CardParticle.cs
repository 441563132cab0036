/*
 * Plain value type holding one card's position, velocity and rotation; Reset zeroes both vectors
 * and restores the identity rotation.
 */
using UnityEngine;

namespace Fentera.Particles
{
    public struct CardParticle
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Quaternion Rotation;

        public void Reset()
        {
            Position = Vector3.zero;
            Velocity = Vector3.zero;
            Rotation = Quaternion.identity;
        }
    }
}
