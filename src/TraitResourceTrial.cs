/// <summary>
/// Trait resource with no requirement string or parameters, using the shared trait string library.
/// </summary>
public class TraitResourceTrial : TraitResource
{
	//------------------------------------
	public override IStringLibraryReader Requirement => null;
	public override object[] RequirementParams => null;

	public override StringLibrary StringLibrary => TraitStringLibrary.Instance;
}
