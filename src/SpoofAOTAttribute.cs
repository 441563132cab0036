using System;

/// <summary>
/// Marks a generic class whose closed forms must be spoofed for ahead-of-time compilation.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SpoofAOTAttribute : Attribute
{
}
