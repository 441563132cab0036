/// <summary>
/// A component of a prefab that Game instantiates once and keeps across scenes.
/// </summary>
public interface IGlobalSingleton
{
	// True while an instance of the singleton exists
	bool HasInstance { get; }
}
