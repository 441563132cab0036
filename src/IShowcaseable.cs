/// <summary>
/// Something that the showcase can present: title, description and their string libraries, and theme.
/// </summary>
public interface IShowcaseable
{
    IStringLibraryReader ShowcaseTitle { get; }
    /// <summary>
    /// Each text comes with the library it is read from.
    /// </summary>
    StringLibrary ShowcaseTitleStringLibrary { get; }
    IStringLibraryReader ShowcaseDescription { get; }
    StringLibrary ShowcaseDescriptionStringLibrary { get; }
    ShowcaseTheme ShowcaseTheme { get; }
}
