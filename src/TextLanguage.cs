// The languages the game's text is shown in (the order of the language setting's options)
public enum TextLanguage
{
	/// <summary>
	/// Values count up from 0 in the order of the setting's options, so inserting an entry shifts
	/// every later value.
	/// </summary>
	English,
	French,
	German,
	Spanish,
	Russian,
	Japanese,
	Korean,
	Italian,
	PortugueseBrazil,
	ChineseSimplified,
	Polish,
	SpanishLatinAmerica
}
