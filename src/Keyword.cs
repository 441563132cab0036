/// <summary>
/// Keywords tag cards, tasks and encounters so that rules can find them (see Keywords and IKeywordOwner).
/// </summary>
public enum Keyword
{
	/// <summary>
	/// Values are implicit ints, so inserting a member renumbers every member after it.
	/// </summary>
	Gold,
	Food,
	Health,
	MaxHealth,
	Equipment,
	Weapon,
	Armour,
	Helmet,
	Shield,
	Ring,
	Artifact,
	Monster,
	Gain,
	Pain,
	Blessing,
	Curse,
	Combat,
	Chance,
	Dice,
	Wheel,
	Pendulum,
	MapReveal,
	MapShuffle,
	Peek,
	Exit,
}
