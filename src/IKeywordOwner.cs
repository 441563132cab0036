using System.Collections.Generic;

/// <summary>
/// Anything that carries keywords (cards, tasks, encounters).
/// </summary>
public interface IKeywordOwner
{
	/// <summary>
	/// Enumerated on each read; no count or index is offered.
	/// </summary>
	IEnumerable<Keyword> Keywords { get; }
}
