// A player stat that fortunes change (gold, food, fame, health, max health): its name, and the title of a fortune
// that gains or loses it.
public interface IFortuneStat
{
	IStringLibraryReader GetName();

	IStringLibraryReader GetFortuneTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_fortuneStringLib);
}
