using System;

namespace Fentera {
	/// <summary>
	/// A debug value that is not saved nor loaded with the other debug values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class DebugDontSaveOrLoadAttribute : Attribute {
	}
}
