/*
 * Plain data record of one light's position, radius, exponent and strength.
 */
using UnityEngine;

namespace Fentera.PostProcess
{
	public class WorldDarkenLightSource
	{
		public Vector3 Position;
		public float Radius;
		public float Exponent;
		public float Strength;
	}
}
