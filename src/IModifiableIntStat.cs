using NodeCanvas.Framework;

// A stat made of a base value, an offset and a multiplier, seen as whole numbers.
public interface IModifiableIntStat : IStat<int>
{
	int GetOffset();
	/// <summary>
	/// The multiplier is an int here, so it scales only by whole numbers.
	/// </summary>
	int GetMultiplier();

	void SetOffset(int a_value, System.Action<Agent> a_callback, IStatModSource a_source);
	void SetMultiplier(int a_value, System.Action<Agent> a_callback, IStatModSource a_source);
}
