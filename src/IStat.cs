using NodeCanvas.Framework;

// A stat seen as a value of type T: read it, or set it (the callback is called with the source of the change
// once every event about it is done).
public interface IStat<T>
{
	bool Active { get; }

	T Get();

	/// <summary>
	/// a_source is carried on the modification; see IStatModSource.
	/// </summary>
	void Set(T a_value, System.Action<Agent> a_callback, IStatModSource a_source);
}
