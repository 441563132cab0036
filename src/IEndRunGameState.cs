/// <summary>
/// A game state that ends a run: the end of run menu it shows, or the menu shown when it has none.
/// </summary>
public interface IEndRunGameState
{
    EndRunMenu GetEndRunMenu();
    /// <summary>
    /// The menu to show instead when GetEndRunMenu gives none.
    /// </summary>
    Menu DefaultMenu { get; }
}
