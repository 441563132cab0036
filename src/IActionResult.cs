/// <summary>
/// An action that ends with a result that conditions can read.
/// </summary>
public interface IActionResult
{
    bool Result { get; }
}
