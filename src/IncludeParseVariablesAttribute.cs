using System;

/// <summary>
/// Marks a field whose value holds variables that the variable parsing must look into.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class IncludeParseVariablesAttribute : Attribute
{
}
