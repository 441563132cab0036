using System;

namespace Fentera {
	/// <summary>
	/// Marks a static method that supplies the debug methods of a category at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class DynamicDebugMethodSupplierAttribute : Attribute {
		/// <summary>
		/// The debug menu category whose methods the marked static method supplies.
		/// </summary>
		public string Category { get; private set; }

		public DynamicDebugMethodSupplierAttribute(string a_category) {
			Category = a_category;
		}
	}
}
