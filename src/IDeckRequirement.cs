// A rule a card breaks when it cannot go in a deck (PlayerDeckUtils.CheckRequirements), and the text that says why.
public interface IDeckRequirement
{
    IStringLibraryReader FailureText { get; }

    object[] FailureTextParams { get; }
}
