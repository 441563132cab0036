/*
 * Blackboard action that copies one StringLink parameter's value into another and finishes
 * immediately. A Validate check reports either parameter when it is left empty.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// Set the value of a StringLink (Blackboard Variables Only)
/// </summary>
[Category("✫ Blackboard")]
[Name("Set String Link")]
public class SetStringLinkTask : ActionTask
{
    [BlackboardOnly]
    public BBParameter<StringLink> m_target = new BBParameter<StringLink>();
    public BBParameter<StringLink> m_value = new BBParameter<StringLink>();

    protected override string info
    {
        get { return m_target + " = " + m_value; }
    }

    protected override void OnExecute()
    {
        m_target.value = m_value.value;
        EndAction();
    }

    /// <summary>
    /// Appends one message per bad parameter to the base result, separated by a newline and tab. A
    /// parameter counts as bad when it is null, when it holds a direct value that is null, or when
    /// it is bound to the blackboard but set to none.
    /// </summary>
    public override string Validate()
    {
        string result = base.Validate();
        if (m_target == null || (!m_target.useBlackboard && m_target.value == null) ||
            (m_target.useBlackboard && m_target.isNone))
            result += (!string.IsNullOrEmpty(result) ? "\n\t" : string.Empty) + name +
                      (node != null ? "Node " + node.ID : string.Empty) +
                      " SetStringLinkTask m_target is null or isNone!";
        if (m_value == null || (!m_value.useBlackboard && m_value.value == null) ||
            (m_value.useBlackboard && m_value.isNone))
            result += (!string.IsNullOrEmpty(result) ? "\n\t" : string.Empty) + name +
                      (node != null ? "Node " + node.ID : string.Empty) +
                      " SetStringLinkTask m_value is null or isNone!";

        return result;
    }
}
