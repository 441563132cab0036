using UnityEngine;

namespace Fentera
{
	/// <summary>
	/// Used to configure a StatEvent
	/// </summary>
	public class StatEventConfig : EventConfig
	{
		/// <summary>
		/// Node and Layout both start null until something assigns them.
		/// </summary>
		public Transform Node = null;
		public CardContainerLayout Layout = null;
		public bool Silent = false;
		/// <summary>
		/// Defaults: add 1.0, reposition 0.5, minimum 0.5.
		/// </summary>
		public float AddDuration = 1.0f;
		public float RepositionDuration = 0.5f;
		public float MinDuration = 0.5f;
	}
}
