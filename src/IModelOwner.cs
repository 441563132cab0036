/// <summary>
/// Something that owns a Model (a controller, an animated prop); model attachments read the model through it.
/// </summary>
public interface IModelOwner
{
    /// <summary>
    /// Attachments read the model here rather than holding their own reference.
    /// </summary>
    Model Model { get; }
}
