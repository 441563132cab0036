/// <summary>
/// Int specialisation of the generic agent value getter.
/// </summary>
[ParadoxNotion.Design.Name("Get IntAgent Value")]
public class GetIntAgentValueTask : GetValueTypeAgentValueTask<int>
{
}
