using System;
using UnityEngine;

namespace Fentera {
	/// <summary>
	/// The keys that, held together, trigger a debug method or value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
	public class DebugHotkeyAttribute : Attribute {
		public KeyCode[] Key { get; private set; }

		/// <summary>
		/// Every key must be held and at least one pressed this frame. An empty list never
		/// triggers.
		/// </summary>
		public DebugHotkeyAttribute(params KeyCode[] a_keys) {
			Key = a_keys;
		}
	}
}
