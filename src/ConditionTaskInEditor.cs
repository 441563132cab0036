using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("In Editor")]
public class ConditionTaskInEditor : ConditionTask
{
    protected override bool OnCheck()
    {
#if UNITY_EDITOR
        return true;
#else
		return false;
#endif
    }
}
