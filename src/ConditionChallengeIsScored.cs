/*
 * A condition that passes when the challenge singleton reports it is scored, and its info label
 * shows that same text.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Challenge Scored")]
[Category("Challenge")]
public class ConditionChallengeIsScored : ConditionTask
{
    protected override string info
    {
        get
        {
            return "Is Challenge Scored";
        }
    }
    protected override bool OnCheck()
    {
        return Challenge.Instance.IsScored;
    }
}
