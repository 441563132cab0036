/// <summary>
/// Parameterless Fentera.SimpleEvent subtype that adds no members of its own.
/// </summary>
public class SimpleEventOnSpiceApplied : Fentera.SimpleEvent {}
