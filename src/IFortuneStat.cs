// A player stat that fortunes can change (gold, food, fame, health, max health).
public interface IFortuneStat
{
}
