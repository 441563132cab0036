/*
 * A data-free marker attribute allowed on fields and properties.
 */
using System;

namespace ParadoxNotion.Serialization
{
	[AttributeUsage(AttributeTargets.Property |
					AttributeTargets.Field)]
	public sealed class fsEquatableIgnoreSequenceAttribute : Attribute
	{
	}
}
