// A bookmark of a card browser: a title, where it sits, and which cards it marks.
public interface ICardBookmark
{
    IStringLibraryReader Title { get; }

    int Index { get; }

    bool Evaluate(Card a_card);
}
