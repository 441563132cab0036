// Whatever a stat change comes from (a card, a trial, a score category): stat modifications carry it.
public interface IStatModSource
{
	/// <summary>
	/// The source to record, which may be this object or one it stands for.
	/// </summary>
	IStatModSource StatModSource { get; }
}
