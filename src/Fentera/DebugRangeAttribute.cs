using System;

namespace Fentera {
	/// <summary>
	/// The range a numeric debug value is clamped to, and the step it moves by.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class DebugRangeAttribute : Attribute {
		public float Min { get; private set; }
		public float Max { get; private set; }
		public float Step { get; private set; }

		/// <summary>
		/// Stored as given, as floats even for int debug values.
		/// </summary>
		public DebugRangeAttribute(float a_min, float a_max, float a_step) {
			Min = a_min;
			Max = a_max;
			Step = a_step;
		}
	}
}
