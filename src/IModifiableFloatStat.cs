using NodeCanvas.Framework;

// A stat made of a base value, an offset and a multiplier, seen as floats.
public interface IModifiableFloatStat : IStat<float>
{
	float GetOffset();
	float GetMultiplier();

	/// <summary>
	/// Each setter takes the same callback and source as IStat.Set.
	/// </summary>
	void SetOffset(float a_value, System.Action<Agent> a_callback, IStatModSource a_source);
	void SetMultiplier(float a_value, System.Action<Agent> a_callback, IStatModSource a_source);
}
