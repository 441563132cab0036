/*
 * Returns the Result of the referenced action when it implements IActionResult, and false when it
 * is unset or does not.
 */
using UnityEngine;

[TaxonomyDescription("Checks Result From Completed Action Instance")]
public class ConditionResult : Condition
{
    [SerializeField] private Fentera.Action m_from;

    public override bool Check()
    {
        IActionResult actionResult = m_from as IActionResult;
        if (actionResult == null)
        {
            return false;
        }

        return actionResult.Result;
    }
}
