// The companions, as a mask: a companion card may hold several (CompanionCard.CompanionTypeMask), None for none.
[System.Flags]
public enum CompanionType
{
	None = 0,
	/// <summary>
	/// Each value is a distinct bit so values can be ORed. A new companion needs the next unused
	/// bit.
	/// </summary>
	Ariadne = 1 << 0,
	Colbjorn = 1 << 1,
	Estrella = 1 << 2,
	Malaclypse = 1 << 3,
	Thrall = 1 << 4,
}
