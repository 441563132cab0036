using System;

namespace Fentera {
	/// <summary>
	/// Shows a static method, field or property in the debug menu under a name, with a description.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
	public class DebugAttribute : Attribute {
		public string Name { get; private set; }
		public string Description { get; private set; }

		/// <summary>
		/// An empty or null name makes DebugManager fall back to the member's own name.
		/// </summary>
		public DebugAttribute(string a_name, string a_description) {
			Name = a_name;
			Description = a_description;
		}
	}
}
