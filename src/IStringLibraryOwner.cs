/// <summary>
/// Something that holds the string library its texts are read from.
/// </summary>
public interface IStringLibraryOwner
{
    /// <summary>
    /// The library this owner's readers pass to GetValue.
    /// </summary>
    StringLibrary StringLibrary { get; }
}
