/*
 * Holds one light's position, radius and strength as plain public fields.
 */
using UnityEngine;

namespace Fentera.PostProcess
{
    public class WraithVoidLightSource
    {
        public Vector3 Position;
        public float Radius;
        public float Strength;
    }
}
