/// <summary>
/// Float specialisation of the generic agent value getter, named for the editor.
/// </summary>
[ParadoxNotion.Design.Name("Get FloatAgent Value")]
public class GetFloatAgentValueTask : GetValueTypeAgentValueTask<float>
{
}
