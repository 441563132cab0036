/// <summary>
/// Detailed data about a keyword: the keyword itself and the keyword it belongs under.
/// </summary>
public class KeywordData
{
	public Keyword Keyword;
	public KeywordData Parent;
}
