/// <summary>
/// A scene an encounter loads ahead of its use.
/// </summary>
public interface IPreloadScene
{
}
