using System;

namespace Fentera {
	/// <summary>
	/// Makes a class a window of the debug menu, with its title and its place among the windows.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DebugWindowAttribute : Attribute {
		public string Name { get; private set; }
		/// <summary>
		/// Position of this window among the debug windows. When no order is given it is 0, shared
		/// by every such window.
		/// </summary>
		public int Order { get; private set; }

		public DebugWindowAttribute(string a_name, int a_order = 0) {
			Name = a_name;
			Order = a_order;
		}
	}
}
