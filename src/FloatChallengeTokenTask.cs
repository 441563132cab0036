/*
 * Tells the token manager to either float or land the challenge tokens, depending on the selected
 * mode, and then ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Float Challenge Tokens")]
[Category("Challenge")]
public class FloatChallengeTokenTask : ActionTask
{
    public enum InternalFloatType
    {
        FloatTokens,
        LandTokens
    }

    [SerializeField, HideInInspector]
    public InternalFloatType m_floatType;

    protected override string info
    {
        get
        {
            if (m_floatType == InternalFloatType.FloatTokens)
            {
                return "Float challenge tokens";
            }

            return "Land challenge tokens";
        }
    }

    protected override void OnExecute()
    {
        // Passes true for FloatTokens and false for LandTokens.
        TokenManager.Instance.FloatChallengeTokens(m_floatType == InternalFloatType.FloatTokens);
        EndAction();
    }
}
