using System;

namespace Fentera {
	/// <summary>
	/// The debug menu category a debug method or value is listed under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
	public class DebugCategoryAttribute : Attribute {
		public string Category { get; private set; }

		/// <summary>
		/// Without this attribute the member is listed under "No Category".
		/// </summary>
		public DebugCategoryAttribute(string a_category) {
			Category = a_category;
		}
	}
}
