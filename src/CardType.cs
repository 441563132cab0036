// The kind of a card. Generic is what a card that names no kind answers.
public enum CardType
{
    /// <summary>
    /// First member, so it is the zero value every unset CardType field starts with.
    /// </summary>
    Generic,
    Encounter,
    Monster,
    Equipment,
    Gain,
    Pain,
    Blessing,
    Curse,
    Trial,
    Adventure,
    Companion,
    Utility,
    Customisation,
    Chance,
    Challenge,
    Stat,
    Upgrade,
}
